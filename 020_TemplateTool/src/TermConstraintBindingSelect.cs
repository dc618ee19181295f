/*
 * A dialog with three labelled text boxes for a value set's binding: the query, the terminology
 * and the language. Callers set QueryID, TermID and TermLanguage before showing it, then read them
 * back afterwards. After OK the properties return what is in the boxes, and after any other result
 * they return the values last set, so edits are dropped.
 */
using System.Windows.Forms;

namespace TemplateTool
{
	/// <summary>
	/// Asks the terminology query a value set is bound to (such as
	/// terminology:SNOMED-CT?subset=cuff_sizes), the terminology and the language of its terms.
	/// Cancel keeps what was given.
	/// </summary>
	public class TermConstraintBindingSelect : Form
	{
		private readonly TextBox queryTextBox = new TextBox();
		private readonly TextBox termTextBox = new TextBox();
		private readonly TextBox languageTextBox = new TextBox();

		public TermConstraintBindingSelect()
		{
			Text = InternationalisationText.OceanTemplateDesigner;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Width = 460;
			Height = 190;
			TableLayoutPanel fields = new TableLayoutPanel();
			fields.Dock = DockStyle.Fill;
			// AddField adds a label and then its box, so with two columns each field gets its own
			// row, with the label on the left.
			fields.ColumnCount = 2;
			AddField(fields, "Query", queryTextBox);
			AddField(fields, "Terminology", termTextBox);
			AddField(fields, "Language", languageTextBox);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(fields);
			Controls.Add(buttons);
		}

		private static void AddField(TableLayoutPanel fields, string label, TextBox box)
		{
			box.Dock = DockStyle.Fill;
			fields.Controls.Add(new Label { Text = label, AutoSize = true });
			fields.Controls.Add(box);
		}

		/// <summary>
		/// The values as last set, returned whenever the dialog did not close with OK.
		/// </summary>
		private string queryID, termID, termLanguage;

		public string QueryID
		{
			// DialogResult is None until the dialog closes, so a read before showing returns the
			// stored value.
			get { return DialogResult == DialogResult.OK ? queryTextBox.Text : queryID; }
			// Storing the value in both places makes the box open with the current value and lets
			// Cancel return it.
			set { queryID = queryTextBox.Text = value; }
		}

		public string TermID
		{
			get { return DialogResult == DialogResult.OK ? termTextBox.Text : termID; }
			set { termID = termTextBox.Text = value; }
		}

		public string TermLanguage
		{
			get { return DialogResult == DialogResult.OK ? languageTextBox.Text : termLanguage; }
			set { termLanguage = languageTextBox.Text = value; }
		}
	}
}
