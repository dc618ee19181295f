/*
 * Serializable name and value pair for a query. Both strings are stored as given, null included,
 * and stay mutable.
 */
using System;

namespace TalroTor.EhrGate.Query
{
	[Serializable]
	public class QueryParameter
	{
		private string name;
		private string value;

		public QueryParameter(string name, string value)
		{
			this.name = name;
			this.value = value;
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}
	}
}
