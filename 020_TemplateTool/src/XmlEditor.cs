/*
 * A text editor control set up for XML: it has XML syntax highlighting, folding and formatting
 * strategies, and a fixed set of display and editing options. Folding regions are rebuilt and the
 * fold margin redrawn after every document change, so folds follow the text as it is edited.
 */
using System;
using System.Drawing;
using System.Text;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Addons;
using ICSharpCode.TextEditor.Document;

namespace TemplateTool
{
    public class XmlEditor : TextEditorControl
    {
        public XmlEditor()
            : base()
        {

            // The change handler is attached before the strategies are set, and it rebuilds the
            // folds from the whole document on each edit.
            Document.DocumentChanged += new DocumentEventHandler(Document_DocumentChanged);
            // xml syntaxhighlighting
            Document.HighlightingStrategy =
                HighlightingStrategyFactory.CreateHighlightingStrategy("XML");

            // xml folding
            Document.FoldingManager.FoldingStrategy = new XmlFoldingStrategy();

            //xml formatting
            Document.FormattingStrategy = new XmlFormattingStrategy();

            // initial update of all foldings
            this.Document.FoldingManager.UpdateFoldings("", null);
            // Builds folds once for the text already present and redraws the fold margin, because
            // no change event has fired yet.
            this.TextArea.Refresh(this.TextArea.FoldMargin);

            // Replaces the editor properties as a whole. This sets a Courier New 9 pt font,
            // 2-column tabs kept as tab characters, folding enabled, whole-line cut and copy when
            // nothing is selected, and Unicode encoding.
            TextEditorProperties = new DefaultTextEditorProperties
            {
                //TEXT PROPERTIES
                //options
                Font = new Font("Courier new", 9, FontStyle.Regular),
                IndentStyle = ICSharpCode.TextEditor.Document.IndentStyle.Smart,
                ShowSpaces = false,
                LineTerminator = Environment.NewLine,
                ShowInvalidLines = true,
                ShowEOLMarker = false,

                //tab
                ShowTabs = false,
                TabIndent = 2,
                CutCopyWholeLine = true,

                //line viewer
                LineViewerStyle = LineViewerStyle.FullRow,
                MouseWheelScrollDown = true,
                MouseWheelTextZoom = true,

                //caret
                AllowCaretBeyondEOL = false,

                //EDITOR PROPERTIES
                AutoInsertCurlyBracket = true,
                BracketMatchingStyle = BracketMatchingStyle.After,
                ConvertTabsToSpaces = false,
                ShowMatchingBracket = true,
                EnableFolding = true,

                //gutter marker
                ShowVerticalRuler = false,
                IsIconBarVisible = true,
                Encoding = Encoding.Unicode,
                UseAntiAliasedFont = false
            };
        }

        /// <summary>
        /// Recomputes every fold for the current text and then redraws only the fold margin.
        /// </summary>
        void Document_DocumentChanged(object sender, DocumentEventArgs e)
        {
            Document.FoldingManager.UpdateFoldings("", null);
            TextArea.Refresh(TextArea.FoldMargin);
        }

    }
}
