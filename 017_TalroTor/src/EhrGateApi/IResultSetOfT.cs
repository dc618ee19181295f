namespace TalroTor.EhrGateApi
{
	/// <summary>
	/// A result set whose rows are each one item of type T.
	/// </summary>
	public interface IResultSet<T> : IResultSet
	{
	}
}
