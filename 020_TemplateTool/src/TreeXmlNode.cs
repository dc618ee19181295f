using System.Windows.Forms;

namespace TemplateTool
{
	/// <summary>
	/// A node of a mapping input file's element tree, which a drag carries onto a map.
	/// </summary>
	public class TreeXmlNode : TreeNode
	{
		private readonly string inputFileName;

		public TreeXmlNode(string text, string inputFileName)
			: base(text)
		{
			this.inputFileName = inputFileName;
		}

		/// <summary>
		/// The input file the node belongs to.
		/// </summary>
		public string InputFileName()
		{
			return inputFileName;
		}
	}
}
