using System;
using System.Collections.Generic;

namespace TalroTor.EhrBank.VirtualEhrApi {
	/// <summary>
	/// Represents a single result row from a query.  Each element in the
	/// array should contain a value appropriate for its result column
	/// as part of the result set, but can be null if one of the sub-values
	/// had a null in it.
	/// </summary>
	public class VirtualResultRow : IResultRow {
		private List<Object> items;

		/// <summary>
		/// Keeps the caller's list itself, not a copy.
		/// </summary>
		internal VirtualResultRow(List<object> items) {
			this.items = items;
		}

		public object[] Items {
			// Returns a new array on each call.
			get { return items.ToArray(); }
		}
	}
}
