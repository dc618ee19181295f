using System;
using System.Windows.Forms;

namespace TemplateTool.KnowledgeRepository
{
	/// <summary>
	/// Menu item of one repository of the settings' list, checked when it is the selected one;
	/// choosing it makes it the selected repository.
	/// </summary>
	public class RepositoryMenuItem : ToolStripMenuItem
	{
		private readonly RepositoryData repositoryData;

		public RepositoryMenuItem(RepositoryData data, EventHandler onClick)
			: base(data.RepositoryName)
		{
			repositoryData = data;
			ToolTipText = data.Description;
			Checked = data.RepositoryName == Properties.Settings.Default.SelectedRepository;
			Click += delegate
			{
				Properties.Settings.Default.SelectedRepository = repositoryData.RepositoryName;
				Properties.Settings.Default.Save();
			};
			Click += onClick;
		}

		public RepositoryData RepositoryData
		{
			get { return repositoryData; }
		}
	}
}
