using System;
using WeifenLuo.WinFormsUI.Docking;

namespace TemplateTool
{
	/// <summary>
	/// Document window that shows a text (a template's XML, a form's code) in the XML editor.
	/// </summary>
	public class DockedViewer : DockContent, ITemplateToolWindow
	{
		private readonly XmlEditor editor = new XmlEditor();

		public DockedViewer()
		{
			editor.Dock = System.Windows.Forms.DockStyle.Fill;
			Controls.Add(editor);
			TabText = Text = "XML";
		}

		public void SetText(string text)
		{
			editor.Text = text;
		}

		#region ITemplateToolWindow

		public event ErrorsToDisplay DisplayErrors;
		public event WindowEdited IsDirtyChanged;

		public dockedFormType WindowType
		{
			get { return dockedFormType.Viewer; }
		}

		public WindowsManager WindowsManager { get; set; }

		/// <summary>
		/// The viewer holds no file: it is never dirty or new, and every file operation reports
		/// false.
		/// </summary>
		public bool IsDirty
		{
			get { return false; }
		}

		public bool IsNew
		{
			get { return false; }
		}

		public bool SingleInstanceOnly
		{
			get { return true; }
		}

		public string FileName
		{
			get { return string.Empty; }
		}

		public bool SaveFile()
		{
			return false;
		}

		public bool SaveFile(bool requestPermission)
		{
			return false;
		}

		public bool SaveFileAs()
		{
			return false;
		}

		public bool OpenFile()
		{
			return false;
		}

		public bool OpenFile(string fileName)
		{
			return false;
		}

		public void ShowDefault(DockPanel dockPanelTemplateTool)
		{
			Show(dockPanelTemplateTool, DockState.Document);
		}

		#endregion
	}
}
