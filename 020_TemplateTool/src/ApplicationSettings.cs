/*
 * Shows the designer's settings in a property grid. When the window closes, the application
 * settings are saved if OK closed it and reloaded from storage otherwise.
 */
using System.Windows.Forms;

namespace TemplateTool
{
	/// <summary>
	/// Tools > Options: the designer's settings in a property grid, saved on OK.
	/// </summary>
	public class ApplicationSettings : Form
	{
		public ApplicationSettings()
		{
			Text = "Options";
			Width = 520;
			Height = 560;
			PropertyGrid grid = new PropertyGrid();
			grid.Dock = DockStyle.Fill;
			grid.SelectedObject = new TemplateToolSettings();
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(grid);
			Controls.Add(ok);
			AcceptButton = ok;
			FormClosed += delegate
			{
				if (DialogResult == DialogResult.OK)
				{
					Properties.Settings.Default.Save();
				}
				else
				{
					// Any other close rereads the stored values, so edits not saved are dropped
					// from Properties.Settings.Default.
					Properties.Settings.Default.Reload();
				}
			};
		}
	}
}
