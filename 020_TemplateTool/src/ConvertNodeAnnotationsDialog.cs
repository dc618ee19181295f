using System.Windows.Forms;

namespace TemplateTool
{
	/// <summary>
	/// Asks whether the annotations kept on the template's nodes are to become resource
	/// annotations (OK) or stay as they are (Cancel), and whether to ask again for this template.
	/// </summary>
	public class ConvertNodeAnnotationsDialog : Form
	{
		public CheckBox checkBoxDontAskAgain = new CheckBox();

		public ConvertNodeAnnotationsDialog()
		{
			Text = InternationalisationText.OceanTemplateDesigner;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Width = 440;
			Height = 150;
			Label question = new Label();
			question.Text = "This template keeps its annotations on its nodes. Convert them to resource annotations?";
			question.Dock = DockStyle.Top;
			question.Height = 40;
			checkBoxDontAskAgain.Text = "Don't ask again for this template";
			checkBoxDontAskAgain.Dock = DockStyle.Top;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(checkBoxDontAskAgain);
			Controls.Add(question);
			Controls.Add(buttons);
		}
	}
}
