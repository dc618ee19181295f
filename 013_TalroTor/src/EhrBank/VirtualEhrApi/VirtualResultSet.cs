using System.Collections.Generic;

namespace TalroTor.EhrBank.VirtualEhrApi {
	/// <summary>
	/// Encapsulates a result set from an EHR query and allows safe cross
	/// domain serialization.
	/// </summary>
	public class VirtualResultSet : IResultSet {
		private IResultSet resultSet;
		/// <summary>
		/// Rows are converted once, at construction. Name, TotalResults and Columns are read from
		/// the wrapped set on every call.
		/// </summary>
		private List<IResultRow> rows = new List<IResultRow>();

		public VirtualResultSet(IResultSet resultSet) {
			this.resultSet = resultSet;
			Convert convert = new Convert();
			// One converted row per source row, in the same order. An empty source gives an empty
			// Rows.
			foreach (IResultRow row in resultSet.Rows) {
				List<object> results = convert.ConvertResult(row.Items)
					as List<object>;
				VirtualResultRow virtualRow = new VirtualResultRow(results);
				rows.Add(virtualRow);
			}
		}

		/// <summary>
		/// The title of the result set
		/// </summary>
		public string Name {
			get { return resultSet.Name; }
		}

		/// <summary>
		/// The total number of results in the result set, not including
		/// the ORDER BY element and not including the limit, start etc
		/// </summary>
		public int TotalResults {
			get { return resultSet.TotalResults; }
		}

		/// <summary>
		/// The columns that were part of the select element, the order
		/// of the columns returned is the same order they appear in the
		/// result columns
		/// </summary>
		public IResultColumn[] Columns {
			get { return resultSet.Columns; }
		}

		/// <summary>
		/// The results from the query.
		/// </summary>
		public IResultRow[] Rows {
			// Returns a new array each call, so callers cannot change the internal list.
			get { return rows.ToArray(); }
		}
	}
}
