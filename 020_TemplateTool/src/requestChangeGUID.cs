using System.Windows.Forms;

namespace TemplateTool
{
	/// <summary>
	/// Asks, before a template already saved is saved under another name, whether the copy gets a
	/// new id (Yes) or keeps the original's (No); Cancel gives up the Save As.
	/// </summary>
	public class requestChangeGUID : Form
	{
		private readonly CheckBox checkBoxNewID = new CheckBox();

		public requestChangeGUID()
		{
			Text = InternationalisationText.OceanTemplateDesigner;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Width = 420;
			Height = 130;
			checkBoxNewID.Text = "Give the saved copy a new template id";
			checkBoxNewID.Checked = true;
			checkBoxNewID.Dock = DockStyle.Top;
			checkBoxNewID.Height = 40;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(checkBoxNewID);
			Controls.Add(buttons);
		}

		/// <summary>Whether the copy is to have a new id.</summary>
		public bool NewID
		{
			get { return checkBoxNewID.Checked; }
		}
	}
}
