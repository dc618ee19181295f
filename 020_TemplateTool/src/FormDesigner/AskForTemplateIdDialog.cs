/*
 * Shows a fixed-size dialog with a text box at the top and OK and Cancel at the bottom. After the
 * dialog returns OK, the caller reads the id from the public text box.
 */
using System.Windows.Forms;

namespace TemplateTool.FormDesigner
{
	/// <summary>
	/// Asks for the id of the template a composition is made with.
	/// </summary>
	public class AskForTemplateIdDialog : Form
	{
		public TextBox templateIdTextBox = new TextBox();

		public AskForTemplateIdDialog()
		{
			Text = InternationalisationText.Template;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Width = 420;
			Height = 120;
			templateIdTextBox.Dock = DockStyle.Top;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);
			// Enter and Escape act as OK and Cancel, each closing the dialog with its result.
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(templateIdTextBox);
			Controls.Add(buttons);
		}
	}
}
