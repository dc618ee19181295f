using System.IO;
using System.Windows.Forms;

namespace TemplateTool
{
	/// <summary>
	/// Asks the file name a part of a template is saved under as a template of its own, in the
	/// repository's template folder; an existing file is overwritten only when confirmed.
	/// </summary>
	public class SaveAsEmbeddedTemplate : Form
	{
		private readonly string _templatePath;
		private bool _overwriteResult = true;
		public TextBox filenameTextBox = new TextBox();

		public SaveAsEmbeddedTemplate(string templatePath)
		{
			_templatePath = templatePath;
			Text = InternationalisationText.Template;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Width = 420;
			Height = 120;
			filenameTextBox.Dock = DockStyle.Top;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			ok.Click += delegate
			{
				_overwriteResult = !File.Exists(FileNameAndPath) ||
					MessageBox.Show(this, string.Format(InternationalisationText.Overwrite, FileNameAndPath, filenameTextBox.Text), Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
			};
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(filenameTextBox);
			Controls.Add(buttons);
		}

		/// <summary>The template file the part is to be written to.</summary>
		public string FileNameAndPath
		{
			get { return Path.Combine(_templatePath, Path.ChangeExtension(filenameTextBox.Text, ".oet")); }
		}

		/// <summary>Whether the file may be written: it did not exist, or overwriting it was confirmed.</summary>
		public bool OverwriteResult
		{
			get { return _overwriteResult; }
		}
	}
}
