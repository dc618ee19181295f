using System.Data;
using System.IO;
using System.Windows.Forms;
using Lanrafen.KnowledgeTools.Common.Utils;

namespace TemplateTool.Metadata
{
	/// <summary>
	/// A named set of the user's own metadata items of templates (key and value), which new
	/// templates take as their other details. The set chosen in the settings is read from the
	/// user's application data folder; OK writes the set under the name given.
	/// </summary>
	public class MetadataForm : Form
	{
		private readonly DataTable properties = new DataTable("Metadata");
		private readonly TextBox setName = new TextBox();

		public MetadataForm()
		{
			DataColumn id = properties.Columns.Add("Id", typeof(int));
			id.AutoIncrement = true;
			properties.Columns.Add("Key", typeof(string));
			properties.Columns.Add("Value", typeof(string));
			setName.Text = TemplateTool.Properties.Settings.Default.MetaDataSet;
			if (File.Exists(SetFile(setName.Text)))
			{
				properties.ReadXml(SetFile(setName.Text));
			}
			DataGridView grid = new DataGridView();
			grid.Dock = DockStyle.Fill;
			grid.DataSource = properties;
			setName.Dock = DockStyle.Top;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(grid);
			Controls.Add(setName);
			Controls.Add(ok);
			AcceptButton = ok;
			Text = InternationalisationText.TemplateProperties;
			Width = 480;
			Height = 320;
			FormClosing += delegate
			{
				if (DialogResult == DialogResult.OK)
				{
					foreach (DataRow row in properties.Select("Key IS NULL OR Key = ''"))
					{
						row.Delete();
					}
					properties.WriteXml(SetFile(setName.Text));
				}
			};
		}

		private static string SetFile(string name)
		{
			return Path.Combine(CsidlPathUtil.GetAppDataPath(Application.CompanyName, Application.ProductName),
				(string.IsNullOrEmpty(name) ? "Metadata" : name) + ".xml");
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
