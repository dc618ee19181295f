/*
 * Returns a new table, sorted by TermText, holding the rows of a terminology DataTable that a
 * browsing mode should show.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace TalroTor.ComposEhr.WinControls
{
	internal class InMemoryTermFilter : TermFilterInterface
	{
		public DataTable FilterTerms(string mode, DataTable dataTable)
		{
			string filter;
			switch (mode)
			{
				// Open and text search hide fully specified names, while Up and Down keep
				// preferred terms only.
				case "Open":
				case "TextSearch":
					filter = "FullySpecifiedName = false";
					break;
				case "Up":
				case "Down":
					filter = "PreferredTerm = true";
					break;
				default:
					throw new Exception(string.Format("Unknown mode in FilterTerms: {0}", mode));
			}
			DataView dataView = new DataView(dataTable, filter, "TermText", DataViewRowState.CurrentRows);
			return dataView.ToTable();
		}
	}
}
