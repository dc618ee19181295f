using System.Drawing;
using System.Windows.Forms;

namespace TalroTor.ComposEhr.WinControls {
    /// <summary>
    /// Base of the grid's display-only columns: a derived column paints its cells itself, through
    /// the full Paint overload; cells are never edited, so there is nothing to commit or abort.
    /// </summary>
    public abstract class DataGridDerivedColumnStyle : DataGridColumnStyle
    {
        protected override void Abort(int rowNum) {
        }

        protected override bool Commit(CurrencyManager dataSource, int rowNum) {
            return true;
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible) {
        }

        protected override int GetMinimumHeight() {
            return GetPreferredSize(null, null).Height;
        }

        protected override int GetPreferredHeight(Graphics g, object value) {
            return GetPreferredSize(g, value).Height;
        }

        /// <summary>
        /// The size of the value's text, or of the header text when no value is given, in the
        /// default font; it needs no Graphics, so a column can size itself before it is shown.
        /// </summary>
        protected override Size GetPreferredSize(Graphics g, object value) {
            string text = value == null ? HeaderText : value.ToString();
            return TextRenderer.MeasureText(text, Control.DefaultFont);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum) {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight) {
            Paint(g, bounds, source, rowNum, new SolidBrush(DataGridTableStyle.BackColor), new SolidBrush(DataGridTableStyle.ForeColor), alignToRight);
        }
    }
}
