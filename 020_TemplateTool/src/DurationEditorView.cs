/*
 * Gives a one-line text box for typing an ISO 8601 duration in a property-grid drop-down.
 * IsoDuration carries the text in and out, and the EditorService that is set lets Enter close the
 * drop-down.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TemplateTool
{
	/// <summary>
	/// Drop-down editor of an ISO 8601 duration (for example P1Y2M or PT30M); Enter closes it.
	/// </summary>
	public class DurationEditorView : UserControl, IDurationEditorView
	{
		private readonly TextBox duration = new TextBox();
		private IWindowsFormsEditorService editorService;

		public DurationEditorView()
		{
			duration.Dock = DockStyle.Fill;
			duration.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				// If no service is set, Enter does nothing.
				if (e.KeyCode == Keys.Enter && editorService != null)
				{
					editorService.CloseDropDown();
				}
			};
			Controls.Add(duration);
			// Sizes the control to one text line.
			Height = duration.PreferredHeight;
		}

		public string IsoDuration
		{
			get { return duration.Text; }
			set { duration.Text = value; }
		}

		public IWindowsFormsEditorService EditorService
		{
			set { editorService = value; }
		}
	}
}
