/*
 * Returns a new table, sorted by TermText, of the terminology rows a browsing mode should show.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace TalroTor.ComposEhr.WinControls
{
	internal class SnomedTermFilter : TermFilterInterface
	{
		public DataTable FilterTerms(string mode, DataTable dataTable)
		{
			string filter;
			switch (mode)
			{
				case "TextSearch":
					filter = "FullySpecifiedName = false";
					break;
				// Open lists preferred terms only, whereas text search keeps every row not flagged
				// as a fully specified name.
				case "Open":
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
