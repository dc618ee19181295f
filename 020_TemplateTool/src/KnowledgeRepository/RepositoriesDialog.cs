using System.ComponentModel;
using System.Windows.Forms;

namespace TemplateTool.KnowledgeRepository
{
	/// <summary>
	/// Edits the settings' list of repositories with the folders of each; OK saves the list.
	/// </summary>
	public class RepositoriesDialog : Form
	{
		public RepositoriesDialog()
		{
			Text = InternationalisationText.ArchetypeRepository;
			BindingList<RepositoryData> repositories = new BindingList<RepositoryData>();
			if (Properties.Settings.Default.RepositoryList != null)
			{
				foreach (RepositoryData data in Properties.Settings.Default.RepositoryList)
				{
					repositories.Add(data);
				}
			}
			DataGridView list = new DataGridView();
			list.Dock = DockStyle.Fill;
			list.AllowUserToAddRows = false;
			list.DataSource = repositories;
			Button add = new Button();
			add.Text = InternationalisationText.Add;
			add.Dock = DockStyle.Bottom;
			add.Click += delegate { repositories.Add(new RepositoryData(string.Empty)); };
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;
			Controls.Add(list);
			Controls.Add(add);
			Controls.Add(ok);
			AcceptButton = ok;
			Width = 680;
			Height = 300;
			FormClosing += delegate
			{
				if (DialogResult == DialogResult.OK)
				{
					Repositories saved = new Repositories();
					foreach (RepositoryData data in repositories)
					{
						if (!string.IsNullOrEmpty(data.RepositoryName))
						{
							saved.Add(data);
						}
					}
					Properties.Settings.Default.RepositoryList = saved;
					Properties.Settings.Default.Save();
				}
			};
		}
	}
}
