using System.ComponentModel;

namespace TalroTor.EhrGateApi
{
	/// <summary>
	/// A result set that is itself the list its rows are bound through.
	/// </summary>
	public interface IBindingResultSet : IResultSet, IBindingList
	{
	}
}
