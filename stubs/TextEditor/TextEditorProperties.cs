// Stand-in for the editor options of ICSharpCode.TextEditor (ITextEditorProperties and
// DefaultTextEditorProperties): the options the designer's XmlEditor sets.
using System.Drawing;
using System.Text;
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor
{
	public interface ITextEditorProperties
	{
		Font Font { get; set; }
	}

	public class DefaultTextEditorProperties : ITextEditorProperties
	{
		public DefaultTextEditorProperties()
		{
			Font = new Font(FontFamily.GenericMonospace, 9);
		}

		public Font Font { get; set; }
		/// <summary>
		/// Besides Font, which the control copies onto its text box, these only store what is set;
		/// the library's editor acts on each of these options.
		/// </summary>
		public IndentStyle IndentStyle { get; set; }
		public bool ShowSpaces { get; set; }
		public string LineTerminator { get; set; }
		public bool ShowInvalidLines { get; set; }
		public bool ShowEOLMarker { get; set; }
		public bool ShowTabs { get; set; }
		public int TabIndent { get; set; }
		public bool CutCopyWholeLine { get; set; }
		public LineViewerStyle LineViewerStyle { get; set; }
		public bool MouseWheelScrollDown { get; set; }
		public bool MouseWheelTextZoom { get; set; }
		public bool AllowCaretBeyondEOL { get; set; }
		public bool AutoInsertCurlyBracket { get; set; }
		public BracketMatchingStyle BracketMatchingStyle { get; set; }
		public bool ConvertTabsToSpaces { get; set; }
		public bool ShowMatchingBracket { get; set; }
		public bool EnableFolding { get; set; }
		public bool ShowVerticalRuler { get; set; }
		public bool IsIconBarVisible { get; set; }
		public Encoding Encoding { get; set; }
		public bool UseAntiAliasedFont { get; set; }
	}
}
