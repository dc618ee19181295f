// Stand-in for ICSharpCode.TextEditor.Document (document, folding, formatting and highlighting
// settings of the SharpDevelop text editor), kept as settings of the text-box editor.
using System;

namespace ICSharpCode.TextEditor.Document
{
	public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

	public class DocumentEventArgs : EventArgs
	{
		public DocumentEventArgs(IDocument document)
		{
			Document = document;
		}

		public IDocument Document { get; private set; }
	}

	public interface IHighlightingStrategy
	{
		string Name { get; }
	}

	public interface IFoldingStrategy
	{
	}

	public interface IFormattingStrategy
	{
	}

	public interface IDocument
	{
		event DocumentEventHandler DocumentChanged;
		IHighlightingStrategy HighlightingStrategy { get; set; }
		FoldingManager FoldingManager { get; }
		IFormattingStrategy FormattingStrategy { get; set; }
	}

	public class DefaultDocument : IDocument
	{
		readonly FoldingManager foldingManager = new FoldingManager();

		public event DocumentEventHandler DocumentChanged;

		public IHighlightingStrategy HighlightingStrategy { get; set; }

		public FoldingManager FoldingManager
		{
			get { return foldingManager; }
		}

		public IFormattingStrategy FormattingStrategy { get; set; }

		internal void OnDocumentChanged()
		{
			if (DocumentChanged != null)
			{
				DocumentChanged(this, new DocumentEventArgs(this));
			}
		}
	}

	public class FoldingManager
	{
		public IFoldingStrategy FoldingStrategy { get; set; }

		/// <summary>
		/// Empty here, so no fold markers are ever built or shown; the library's FoldingManager
		/// asks its folding strategy for markers and updates the folds.
		/// </summary>
		public void UpdateFoldings(string fileName, object parseInformation)
		{
		}
	}

	public class HighlightingStrategyFactory
	{
		class NamedHighlightingStrategy : IHighlightingStrategy
		{
			public string Name { get; set; }
		}

		public static IHighlightingStrategy CreateHighlightingStrategy(string name)
		{
			return new NamedHighlightingStrategy { Name = name };
		}
	}

	public enum IndentStyle { None, Auto, Smart }

	public enum LineViewerStyle { None, FullRow }

	public enum BracketMatchingStyle { Before, After }
}
