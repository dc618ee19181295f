/*
 * Shows one annotation in a fixed-size dialog, with its key as a label and its value in an
 * editable combo box listing the annotation's allowed values. Setting Annotation fills the
 * controls, and closing with OK writes the box's text back into that annotation, so the property
 * must be set before the dialog is shown.
 */
using System.Linq;
using System.Windows.Forms;

namespace TemplateTool.Annotations
{
	/// <summary>
	/// Edits the value of one annotation, offering its allowed values where it has them.
	/// </summary>
	public class AnnotationEdit : Form
	{
		private readonly Label key = new Label();
		private readonly ComboBox value = new ComboBox();
		private Annotation annotation;

		public AnnotationEdit()
		{
			Width = 420;
			Height = 150;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			key.Dock = DockStyle.Top;
			value.Dock = DockStyle.Top;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			// Docked controls are laid out from the last one added, so adding the value box before
			// the key places the label above the box.
			Controls.Add(value);
			Controls.Add(key);
			Controls.Add(buttons);
			FormClosing += delegate
			{
				if (DialogResult == DialogResult.OK && annotation != null)
				{
					// The text is stored as a string, and because the box is editable it need not
					// be one of the allowed values.
					annotation.Value = value.Text;
				}
			};
		}

		/// <summary>
		/// The annotation edited; OK writes the value into it.
		/// </summary>
		public Annotation Annotation
		{
			get { return annotation; }
			set
			{
				annotation = value;
				Text = annotation.DisplayName;
				key.Text = annotation.Key;
				this.value.Items.Clear();
				if (annotation.AllowedValues != null)
				{
					this.value.Items.AddRange(annotation.AllowedValues.Cast<object>().ToArray());
				}
				// A null value shows as an empty box rather than failing on ToString.
				this.value.Text = annotation.Value == null ? string.Empty : annotation.Value.ToString();
			}
		}
	}
}
