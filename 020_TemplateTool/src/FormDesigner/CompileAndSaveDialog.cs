using System.Windows.Forms;

namespace TemplateTool.FormDesigner
{
	/// <summary>
	/// Asks for the file and the namespace the form's C# code is saved with.
	/// </summary>
	public class CompileAndSaveDialog : Form
	{
		public TextBox filenameTextBox = new TextBox();
		public TextBox namespaceTextBox = new TextBox();

		public CompileAndSaveDialog(string folder)
		{
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Width = 460;
			Height = 160;
			filenameTextBox.Text = System.IO.Path.Combine(folder ?? string.Empty, "TemplateForm.cs");
			// the menu text's access key marker is no part of a title
			Text = string.Format(InternationalisationText.SaveAs, System.IO.Path.GetFileName(filenameTextBox.Text)).Replace("&", "");
			namespaceTextBox.Text = "TemplateForms";
			TableLayoutPanel layout = new TableLayoutPanel();
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 2;
			layout.Controls.Add(new Label { Text = InternationalisationText.Name, AutoSize = true });
			layout.Controls.Add(filenameTextBox);
			layout.Controls.Add(new Label { Text = "Namespace", AutoSize = true });
			layout.Controls.Add(namespaceTextBox);
			filenameTextBox.Width = namespaceTextBox.Width = 320;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			layout.Controls.Add(ok);
			layout.Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(layout);
		}
	}
}
