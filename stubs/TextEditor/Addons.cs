// Stand-in for the XML folding and formatting strategies that go with ICSharpCode.TextEditor,
// accepted as settings of the text-box editor.
using ICSharpCode.TextEditor.Document;

namespace ICSharpCode.TextEditor.Addons
{
	public class XmlFoldingStrategy : IFoldingStrategy
	{
	}

	public class XmlFormattingStrategy : IFormattingStrategy
	{
	}
}
