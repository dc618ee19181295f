/*
 * Draws the label cells of a data grid of terms. Each cell gets an icon strip on the left, then
 * the term text, which is bold when the row can be selected and prefixed with "*" for preferred
 * terms when highlighting is on. Per-row flags come from the CanSelect, HasChildren and
 * PreferredTerm columns of the grid's DataTable source. The selected row number, and whether this
 * grid holds the current term list, come from a TermListStatus stored in the grid's Tag, and
 * GetColor turns those flags into the selected row's background.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Data;

using EhrClasses.openEHR.Data_types.Constraints;

namespace TalroTor.ComposEhr.WinControls {
    /// <summary>
    /// 
    /// </summary>
    internal class DataGridLabelColumn : DataGridDerivedColumnStyle
    {

        #region Properties

        /// <summary>
        /// The icon's width is reserved at the left of every cell, whether or not the row has
        /// children.
        /// </summary>
        Image _expandor_icon;
        bool _highlight_preferred_terms;

        public bool HighlightPreferredTerms {
            set { this._highlight_preferred_terms = value; }
            get { return _highlight_preferred_terms; }
        }

        public Image ExpandorIcon {
            set { this._expandor_icon = value; }
            get { return _expandor_icon; }
        }

        #endregion

        #region Constructor
        public DataGridLabelColumn(Image inExpandorIcon, bool inHighlistPreferredTerms) {
            // Set cell size dynamically
            this.Width = this.GetPreferredSize(null, null).Width;
            this.ExpandorIcon = inExpandorIcon;
            this.HighlightPreferredTerms = inHighlistPreferredTerms;
        }
        #endregion

        //Paint a Cell content.
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) {
            try {
                int selectedRowNumber;
                bool isCurrentTermList, hasChildren, canSelect, preferredTerm;
                // Reads this row's flags, together with the selected row and the term list state,
                // before anything is drawn.
                GetRowDetails(rowNum, out selectedRowNumber, out isCurrentTermList, out hasChildren, out canSelect, out preferredTerm);

                //Format cell content.
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Far;
                // The text is vertically centred, and LineLimit lays out only whole lines inside
                // the cell.
                sf.LineAlignment = StringAlignment.Center;
                sf.FormatFlags = StringFormatFlags.DirectionRightToLeft | StringFormatFlags.LineLimit;

                g.FillRectangle(backBrush, bounds);

                string term = GetColumnValueAtRow(source, rowNum).ToString();
                if (this.HighlightPreferredTerms) {
                    if (preferredTerm) {
                        // "Fever" becomes "*Fever" only when highlighting is on and the row's
                        // PreferredTerm is true.
                        term = "*" + term;
                    }
                }

                Font displayFont = DataGridTableStyle.DataGrid.Font;
                if (canSelect) {
                    // A bold font marks rows that can be selected.
                    displayFont = new Font(displayFont, FontStyle.Bold);
                }

                // The icon strip is cleared to the background first. When the row has children,
                // the icon is drawn at its own height and centred vertically, so a 16-pixel icon
                // in a 20-pixel cell is drawn at Y - (16 - 20) / 2 = Y + 2.
                Rectangle iconBoundary = new Rectangle(bounds.X, bounds.Y, this.ExpandorIcon.Size.Width, bounds.Height);
                g.FillRectangle(backBrush, iconBoundary);
                if (hasChildren) {
                    iconBoundary = new Rectangle(bounds.X, bounds.Y - (this.ExpandorIcon.Size.Height - bounds.Height)/2, this.ExpandorIcon.Size.Width, this.ExpandorIcon.Size.Height);
                    g.DrawImage(this.ExpandorIcon, iconBoundary);
                }

                // The text area starts after the icon width, which is the same whether or not the
                // icon was drawn.
                bounds.X = bounds.X + iconBoundary.Width;
                bounds.Width = bounds.Width - iconBoundary.Width;


                // Only the selected row gets a coloured background from GetColor, and its text is
                // drawn in the selection fore colour, inset 2 pixels on each side.
                if (rowNum == selectedRowNumber) {
                    Color backColor = GetColor(canSelect, isCurrentTermList);
                    //Draw hightlighted background.
                    g.FillRectangle(new SolidBrush(backColor), bounds);
                    //Draw cell content.
                    g.DrawString(term, displayFont, new SolidBrush(DataGridTableStyle.SelectionForeColor), new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - 4, bounds.Height - 4), sf);
                } else {
                    //Draw cell content.
                    g.DrawString(term, displayFont, foreBrush, bounds, sf);
                }
            } catch {
            }
        }

        /// <summary>
        /// The DataSource is cast to a DataTable, and rowNum indexes its Rows directly. Each flag
        /// is parsed from its string form with bool.Parse, and the grid's Tag is cast to a
        /// TermListStatus.
        /// </summary>
        private void GetRowDetails(int rowNum, out int selectedRowNumber, out bool isCurrentTermList, out bool hasChildren, out bool canSelect, out bool preferredTerm) {

            System.Windows.Forms.DataGrid dataGrid = DataGridTableStyle.DataGrid;
            DataTable itemDataTable = (DataTable)dataGrid.DataSource;
            DataRow itemDataRow = itemDataTable.Rows[rowNum];

            canSelect = bool.Parse(itemDataRow["CanSelect"].ToString());
            hasChildren = bool.Parse(itemDataRow["HasChildren"].ToString());
            preferredTerm = bool.Parse(itemDataRow["PreferredTerm"].ToString());

            TermListStatus tl = (TermListStatus)dataGrid.Tag;
            selectedRowNumber = tl.DataRowNumber;
            isCurrentTermList = tl.IsCurrentTermList;
        }

        /// <summary>
        /// In the current term list, selectable rows get the grid's selection colour and other rows
        /// get CornflowerBlue. In any other list, selectable rows get Gray and the rest get
        /// LightGray.
        /// </summary>
        private Color GetColor(bool canSelect, bool isCurrentTermList) {
            Color result;
            if (isCurrentTermList) {
                if (canSelect) {
                    result = DataGridTableStyle.SelectionBackColor;
                } else {
                    result = Color.CornflowerBlue;
                }
            } else if (canSelect) {
                result = Color.Gray;
            } else {
                result = Color.LightGray;
            }
            return result;
        }
    }
}
