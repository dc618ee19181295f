using System.Windows.Forms;

namespace TemplateTool.KnowledgeRepository
{
	/// <summary>
	/// The settings' list of repositories with the folders of each.
	/// </summary>
	public class RepositoriesDialog : Form
	{
		public RepositoriesDialog()
		{
			Text = InternationalisationText.ArchetypeRepository;
			ListView list = new ListView();
			list.View = View.Details;
			list.Dock = DockStyle.Fill;
			list.Columns.Add(InternationalisationText.Name, 150);
			list.Columns.Add(InternationalisationText.Archetype, 250);
			list.Columns.Add(InternationalisationText.Template, 250);
			if (Properties.Settings.Default.RepositoryList != null)
			{
				foreach (RepositoryData data in Properties.Settings.Default.RepositoryList)
				{
					list.Items.Add(new ListViewItem(new string[] { data.RepositoryName, data.ArchetypesPath, data.TemplatesPath }));
				}
			}
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;
			Controls.Add(list);
			Controls.Add(ok);
			AcceptButton = ok;
			Width = 680;
			Height = 300;
		}
	}
}
