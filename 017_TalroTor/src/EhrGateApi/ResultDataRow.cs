using System.Data;
using System.Collections;

namespace TalroTor.EhrGateApi
{
	/// <summary>
	/// Simple wrapper for a row in a result data set.
	/// </summary>	
	public class ResultDataRow: IResultRow, IEnumerable
	{
		private DataRow row;

		internal ResultDataRow(DataRow row)
		{
			this.row = row;
		}

		#region Public interface
		/// <summary>
		/// Property that returns all values of the row.
		/// </summary>
		public object[] Items
		{
			get
			{
				// DataRow.ItemArray builds a new array on every get, so changes to it do not reach
				// the row.
				return this.row.ItemArray;
			}
		}

		public object this[int index]
		{
			get
			{
				return this.row[index];
			}
		}
		/// <summary>
		/// Indexed property that returns the value of the referenced result table column.
		/// </summary>
		public object this[string columnName]
		{
			get
			{
				// Throws ArgumentException when the table has no column with this name.
				return this.row[columnName];
			}
		}
		#endregion

		#region IEnumerable interface
		IEnumerator IEnumerable.GetEnumerator()
		{
			// Enumerates a copy of the values taken when enumeration starts.
			return this.row.ItemArray.GetEnumerator();
		}
		#endregion 
	}
}
