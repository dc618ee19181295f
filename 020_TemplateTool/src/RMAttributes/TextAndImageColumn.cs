using System.Windows.Forms;

namespace TemplateTool.RMAttributes
{
	/// <summary>
	/// Grid column of text cells that show an image before their text.
	/// </summary>
	public class TextAndImageColumn : DataGridViewTextBoxColumn
	{
		public TextAndImageColumn()
		{
			CellTemplate = new TextAndImageCell();
		}
	}
}
