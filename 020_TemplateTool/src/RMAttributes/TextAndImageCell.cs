/*
 * Draws a grid cell's text as usual, and its image over the left margin that the Image setter
 * reserves by padding the cell's style.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TemplateTool.RMAttributes
{
	/// <summary>
	/// Text cell that draws an image at its left and its text after it.
	/// </summary>
	public class TextAndImageCell : DataGridViewTextBoxCell
	{
		private Image image;

		public Image Image
		{
			get { return image; }
			set
			{
				image = value;
				if (image != null)
				{
					// The two pixels beyond the image's width keep the text clear of it.
					Style.Padding = new Padding(image.Width + 2, 0, 0, 0);
				}
			}
		}

		protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
			DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
			DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
		{
			base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
			if (image != null)
			{
				// Centred vertically: in a 22-pixel-high cell, a 16-pixel image starts at Top + 3.
				graphics.DrawImage(image, cellBounds.Left + 1, cellBounds.Top + (cellBounds.Height - image.Height) / 2, image.Width, image.Height);
			}
		}

		public override object Clone()
		{
			// The grid clones its template cell for new rows, and the private image field is set
			// here so each copy keeps it.
			TextAndImageCell copy = (TextAndImageCell)base.Clone();
			copy.image = image;
			return copy;
		}
	}
}
