/*
 * Describes one result column: its path, name and .NET type.
 */
using System;

namespace TalroTor.EhrGateApi
{
	public interface IResultColumn
	{
		string Path { get; }
		string Name { get; }
		Type DataType { get; }
	}
}
