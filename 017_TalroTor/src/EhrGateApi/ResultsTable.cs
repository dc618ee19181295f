using System.Collections;
using System.ComponentModel;
using System.Data;

namespace TalroTor.EhrGateApi
{
	/// <summary>
	/// A query's result set as a DataTable: one column per result column, one row per result row,
	/// named for the query or result set it holds.
	/// </summary>
	public class ResultsTable : DataTable, IResultSet
	{
		private int totalResults;

		public ResultsTable()
		{
		}

		public ResultsTable(string name, TalroTor.EhrBank.IResultSet resultSet)
			: base(name)
		{
			foreach (TalroTor.EhrBank.IResultColumn column in resultSet.Columns)
				Columns.Add(new ResultDataColumn(column));

			BeginLoadData();
			foreach (TalroTor.EhrBank.IResultRow row in resultSet.Rows)
				Rows.Add(row.Items);
			EndLoadData();

			totalResults = resultSet.TotalResults;
		}

		#region IResultSet Members

		string IResultSet.Name
		{
			get { return TableName; }
		}

		/// <summary>
		/// All the results of the query, which may be more than the rows retrieved.
		/// </summary>
		int IResultSet.TotalResults
		{
			get { return totalResults; }
		}

		IResultColumn[] IResultSet.Columns
		{
			get
			{
				IResultColumn[] columns = new IResultColumn[Columns.Count];
				for (int i = 0; i < columns.Length; i++)
					columns[i] = Columns[i] as IResultColumn ?? new ResultDataColumn(Columns[i].ColumnName, Columns[i].ColumnName);
				return columns;
			}
		}

		IResultRow[] IResultSet.Rows
		{
			get
			{
				IResultRow[] rows = new IResultRow[Rows.Count];
				for (int i = 0; i < rows.Length; i++)
					rows[i] = new ResultDataRow(Rows[i]);
				return rows;
			}
		}

		IResultRow IResultSet.this[int index]
		{
			get { return new ResultDataRow(Rows[index]); }
		}

		#endregion

		#region ICollection Members

		int ICollection.Count
		{
			get { return Rows.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			((ICollection)Rows).CopyTo(array, index);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Rows.GetEnumerator();
		}

		#endregion

		#region IListSource Members

		bool IListSource.ContainsListCollection
		{
			get { return false; }
		}

		IList IListSource.GetList()
		{
			return DefaultView;
		}

		#endregion
	}
}
