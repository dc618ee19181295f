/*
 * A result row readable by column position or name, and enumerable.
 */
using System.Collections;

namespace TalroTor.EhrGateApi
{
	public interface IResultRow : IEnumerable
	{
		object this[int index] { get; }
		object this[string columnName] { get; }
	}
}
