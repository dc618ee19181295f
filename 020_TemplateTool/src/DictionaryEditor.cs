using System.Collections.Generic;
using System.Windows.Forms;
using EhrReaders.Template;

namespace TemplateTool
{
	/// <summary>
	/// Drop-down editor of a template's key/value dictionary (such as the other details of its
	/// description): one row per item; rows without a key are dropped.
	/// </summary>
	public class DictionaryEditor : UserControl
	{
		private readonly DataGridView grid = new DataGridView();

		public DictionaryEditor()
		{
			grid.Dock = DockStyle.Fill;
			grid.Columns.Add("key", "Key");
			grid.Columns.Add("value", "Value");
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			Controls.Add(grid);
			Height = 200;
		}

		/// <summary>The template the dictionary belongs to.</summary>
		public TEMPLATE CurrentTemplate { get; set; }

		public dictionaryItem[] Dictionary
		{
			get
			{
				List<dictionaryItem> items = new List<dictionaryItem>();
				foreach (DataGridViewRow row in grid.Rows)
				{
					string key = row.Cells[0].Value as string;
					if (!row.IsNewRow && !string.IsNullOrEmpty(key))
						items.Add(new dictionaryItem { key = key, value = row.Cells[1].Value as string });
				}
				return items.ToArray();
			}
			set
			{
				grid.Rows.Clear();
				if (value != null)
				{
					foreach (dictionaryItem item in value)
						grid.Rows.Add(item.key, item.value);
				}
			}
		}
	}
}
