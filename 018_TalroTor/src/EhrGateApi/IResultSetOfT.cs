namespace TalroTor.EhrGateApi
{
	/// <summary>
	/// A result set whose rows are each one item of type T, bound as a list of those items.
	/// </summary>
	public interface IResultSet<T> : IBindingResultSet
	{
	}
}
