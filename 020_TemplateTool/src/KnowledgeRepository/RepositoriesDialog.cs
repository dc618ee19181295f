using System.Windows.Forms;

namespace TemplateTool.KnowledgeRepository
{
	/// <summary>
	/// The settings' list of repositories with the folders of each, one row a repository; rows
	/// are edited, added and deleted in place. OK saves the list, the current row becoming the
	/// selected repository.
	/// </summary>
	public class RepositoriesDialog : Form
	{
		private readonly DataGridView list = new DataGridView();

		public RepositoriesDialog()
		{
			Text = InternationalisationText.ArchetypeRepository;
			list.Dock = DockStyle.Fill;
			list.Columns.Add("RepositoryName", InternationalisationText.Name);
			list.Columns.Add("ArchetypesPath", InternationalisationText.Archetype);
			list.Columns.Add("TemplatesPath", InternationalisationText.Template);
			list.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			if (Properties.Settings.Default.RepositoryList != null)
			{
				foreach (RepositoryData data in Properties.Settings.Default.RepositoryList)
				{
					int row = list.Rows.Add(data.RepositoryName, data.ArchetypesPath, data.TemplatesPath);
					list.Rows[row].Tag = data;
					if (data.RepositoryName == Properties.Settings.Default.SelectedRepository)
					{
						// Mono's grid goes back to the first row when shown, so the row is made current then.
						DataGridViewCell selected = list.Rows[row].Cells[0];
						Shown += delegate { list.CurrentCell = selected; };
					}
				}
			}
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;
			ok.Click += delegate { Save(); };
			Controls.Add(list);
			Controls.Add(ok);
			Width = 680;
			Height = 300;
		}

		/// <summary>
		/// Rows without a name are left out; a row keeps the description and working folder of
		/// the entry it shows.
		/// </summary>
		private void Save()
		{
			list.EndEdit();
			Repositories repositories = new Repositories();
			foreach (DataGridViewRow row in list.Rows)
			{
				string name = row.Cells[0].Value as string;
				if (string.IsNullOrEmpty(name))
				{
					continue;
				}
				RepositoryData data = row.Tag as RepositoryData ?? new RepositoryData();
				data.RepositoryName = name;
				data.ArchetypesPath = row.Cells[1].Value as string;
				data.TemplatesPath = row.Cells[2].Value as string;
				repositories.Add(data);
			}
			Properties.Settings.Default.RepositoryList = repositories;
			if (list.CurrentRow != null && !string.IsNullOrEmpty(list.CurrentRow.Cells[0].Value as string))
			{
				Properties.Settings.Default.SelectedRepository = (string)list.CurrentRow.Cells[0].Value;
			}
			Properties.Settings.Default.Save();
		}
	}
}
