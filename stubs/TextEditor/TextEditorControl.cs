// Stand-in for ICSharpCode.TextEditor (the TextEditorControl of the SharpDevelop text editor),
// which no package registry serves: a text box with the document, highlighting, folding,
// formatting and property settings the designer's XmlEditor sets. Highlighting and folding
// are accepted and kept, not drawn.
using System;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
	public class TextEditorControl : UserControl
	{
		readonly TextBox textBox = new TextBox();
		readonly DefaultDocument document = new DefaultDocument();
		readonly TextArea textArea = new TextArea();
		ITextEditorProperties textEditorProperties = new DefaultTextEditorProperties();

		public TextEditorControl()
		{
			textBox.Multiline = true;
			textBox.ScrollBars = ScrollBars.Both;
			textBox.WordWrap = false;
			textBox.Dock = DockStyle.Fill;
			textBox.TextChanged += delegate { document.OnDocumentChanged(); };
			Controls.Add(textBox);
		}

		public IDocument Document
		{
			get { return document; }
		}

		public TextArea TextArea
		{
			get { return textArea; }
		}

		public ITextEditorProperties TextEditorProperties
		{
			get { return textEditorProperties; }
			set
			{
				textEditorProperties = value;
				textBox.Font = value.Font;
			}
		}

		public override string Text
		{
			get { return textBox.Text; }
			set { textBox.Text = value; }
		}
	}

	/// <summary>
	/// The editing area; its margins are drawn by the text box itself.
	/// </summary>
	public class TextArea
	{
		public Control FoldMargin
		{
			get { return null; }
		}

		public void Refresh(Control margin)
		{
			if (margin != null)
			{
				margin.Refresh();
			}
		}
	}
}
