using System.Data;
using System.Windows.Forms;

namespace TemplateTool.Metadata
{
	/// <summary>
	/// The user's own metadata items of templates (key and value), which new templates take as
	/// their other details.
	/// </summary>
	public class MetadataForm : Form
	{
		private readonly DataTable properties = new DataTable("Metadata");

		public MetadataForm()
		{
			properties.Columns.Add("Id", typeof(int));
			properties.Columns.Add("Key", typeof(string));
			properties.Columns.Add("Value", typeof(string));
			DataGridView grid = new DataGridView();
			grid.Dock = DockStyle.Fill;
			grid.DataSource = properties;
			Controls.Add(grid);
			Text = InternationalisationText.TemplateProperties;
			Width = 480;
			Height = 320;
		}

		/// <summary>
		/// The items: column 1 the key, column 2 the value.
		/// </summary>
		public DataRow[] Properties
		{
			get { return properties.Select(); }
		}
	}
}
