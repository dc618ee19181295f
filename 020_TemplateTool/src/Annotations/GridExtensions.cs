/*
 * Grid helpers that add a column or an empty row and return the new object, looked up by the index
 * that Add returned.
 */
using System.Windows.Forms;

namespace TemplateTool.Annotations
{
	internal static class GridExtensions
	{
		public static DataGridViewColumn AddColumn(this DataGridView grid, string name, string header)
		{
			int pos = grid.Columns.Add(name, header);
			return grid.Columns[pos];
		}

		public static DataGridViewRow AddRow(this DataGridView grid)
		{
			int pos = grid.Rows.Add();
			return grid.Rows[pos];
		}
	}
}
