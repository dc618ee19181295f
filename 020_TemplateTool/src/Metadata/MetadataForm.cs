using System.Data;
using System.Windows.Forms;

namespace TemplateTool.Metadata
{
	/// <summary>
	/// A named set of the user's own metadata items of templates (key and value), which new
	/// templates take as their other details.
	/// </summary>
	public class MetadataForm : Form
	{
		private readonly DataTable properties = new DataTable("Metadata");
		private readonly TextBox setName = new TextBox();

		public MetadataForm()
		{
			properties.Columns.Add("Id", typeof(int));
			properties.Columns.Add("Key", typeof(string));
			properties.Columns.Add("Value", typeof(string));
			DataGridView grid = new DataGridView();
			grid.Dock = DockStyle.Fill;
			grid.DataSource = properties;
			setName.Dock = DockStyle.Top;
			setName.Text = TemplateTool.Properties.Settings.Default.MetaDataSet;
			Controls.Add(grid);
			Controls.Add(setName);
			Text = InternationalisationText.TemplateProperties;
			Width = 480;
			Height = 320;
		}

		/// <summary>
		/// The name of the set of items.
		/// </summary>
		public string MetaDataSetName
		{
			get { return setName.Text; }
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
