/*
 * Named, countable result rows with column metadata, also bindable as a list source.
 */
using System.Collections;
using System.ComponentModel;

namespace TalroTor.EhrGateApi
{
	public interface IResultSet : ICollection, IListSource
	{
		string Name { get; }
		int TotalResults { get; }
		IResultColumn[] Columns { get;}
		IResultRow[] Rows { get; }
		IResultRow this[int index] { get; }
	}
}
