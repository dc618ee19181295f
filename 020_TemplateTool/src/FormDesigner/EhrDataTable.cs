using System;
using TalroTor.EhrGate;
using System.Data;
using TalroTor.EhrGateApi;
using TalroTor.OpenEhrV1;

namespace TemplateTool.FormDesigner
{
	/// <summary>
	/// A table of the patient's reports for the grid, with columns Date, Composition, Author, UID
	/// and Template in that order.
	/// </summary>
	public class EhrDataTable : DataTable
	{
		#region API
		/// <summary>
		/// Creates and empty EhrDataTable.
		/// </summary>
		/// <returns>A new EhrDataTable</returns>
		public static EhrDataTable GetEhrData()
		{
			return new EhrDataTable();
		}

		/// <summary>
		/// Creates and fills an EhrDataTable from the active session on the ehrGate.
		/// </summary>
		/// <param name="ehrGate">The ehrGate whose active session is used for filling the table.</param>
		/// <returns>A new EhrDataTable</returns>
		public static EhrDataTable GetEhrData(IEhrGate ehrGate)
		{
			return new EhrDataTable(ehrGate);
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		private EhrDataTable()
		{
			CreateTable();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		private EhrDataTable(IEhrGate ehrGate)
		{
			CreateTable(ehrGate);
		}
		#endregion

		#region helper methods
		private void CreateTable(IEhrGate ehrGate)
		{
			CreateTable();

			// The order must match the column order set by CreateTable, because rows are copied by
			// position from the results.
			string[] primaryPropertyNames =
				new string[] {"context/start_time",
					"name/value",
					"composer/name",
					"uid/value",
					"archetype_details/template_id/value",
				};

			// Only compositions whose category code is '433' are listed. A result that is not a
			// ResultsTable leaves the table with columns but no rows.
			object retVal = ehrGate.GetCandidateCompositions("CompositionList", primaryPropertyNames, null, "category/defining_code/code_string='433'");
			ResultsTable table = retVal as ResultsTable;
			if (table != null)
			{
				foreach (DataRow row in table.Rows )
				{
					// Each row is added by item array, so a result with more columns than this
					// table would cause Add to throw.
					this.Rows.Add (row.ItemArray);	
					
				}
			}
		}
		private void CreateTable()
		{
			this.Columns.Add(Constants.DataGridViewColumns.date);
			this.Columns.Add(Constants.DataGridViewColumns.report);
			this.Columns.Add(Constants.DataGridViewColumns.author);
			this.Columns.Add(Constants.DataGridViewColumns.uid);
			this.Columns.Add(Constants.DataGridViewColumns.templateId);
		}

		private string CreateQueryStatement(string ehrUid)
		{
			// ehrUid is inserted directly into the query text between quotes.
			String query = "SELECT c/context/start_time/value, c/name, c/composer/name, v/uid/value, c/archetype_details/template_id/value" +
				" FROM EHR[uid='" + ehrUid + "']" +
				" CONTAINS VERSION v CONTAINS COMPOSITION c" +
				" WHERE c/category/defining_code/code_string = '433'";
			return query;
		}
		#endregion
	}
}
