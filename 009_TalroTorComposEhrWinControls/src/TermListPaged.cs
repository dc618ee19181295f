/*
 * A scrollable list of terms is shown in a virtual-mode DataGridView, with every row read on
 * demand from a DataCache built over a DataRetriever. The current selection is kept as a
 * TermListStatus stored in both the control's Tag and the grid's Tag. SetEventInfo replaces that
 * status when the current row changes, and the painting handler reads it to decide which row to
 * fill. Grid events for current-cell changes, clicks, double clicks and keys are passed on as the
 * TermList_* events, carrying the status or key arguments. Each term cell is drawn by hand: an
 * expander icon for rows with children, italics for non-preferred terms when highlighting is on,
 * and a colored fill for the selected row.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace TalroTor.ComposEhr.WinControls {
    internal class TermListPaged : UserControl {
        /// <summary>
        /// Taken from the image list under the key "ExpandorIcon"; its width reserves a strip at
        /// the left of every term cell, whether or not the row has children.
        /// </summary>
        private Image _expandor_icon;
        private bool _highlight_preferred_terms;
        private int _control_index;
        private String _column_header_text;
        private DataCache _memory_cache;
        /// <summary>
        /// True only while the CurrentCellChanged handler, and any TermList_Click subscriber it
        /// calls, is running; TermListGrid_MouseClick does nothing while it is set.
        /// </summary>
        private bool _current_cell_changing;

        private IContainer components;
        private ImageList imageList;
        public DataGridView termsDataGridView;


        public bool HighlightPreferredTerms {
            get {
                return _highlight_preferred_terms;
            }
            set {
                _highlight_preferred_terms = value;
            }
        }


        public Image ExpandorIcon {
            get {
                return _expandor_icon;
            }
            set {
                _expandor_icon = value;
            }
        }

        public DataCache MemoryCache {
            get {
                return _memory_cache;
            }
            set {
                _memory_cache = value;
            }
        }

        private String ColumnHeaderText {
            get {
                return _column_header_text;
            }
            set {
                _column_header_text = value;
            }
        }


        public int ControlIndex {
            get {
                return _control_index;
            }
            set {
                _control_index = value;
            }
        }


        /// <summary>
        /// Returns null while the grid's DataSource is null, and neither constructor sets one,
        /// because rows come from virtual mode instead.
        /// </summary>
        public DataGridViewRowCollection TermDataRows {
            get {
                return (termsDataGridView.DataSource == null) ? null : termsDataGridView.Rows;
            }
        }


        /// <summary>
        /// Builds nothing: the grid, image list and cache stay null, so members that touch them
        /// throw until the other constructor's setup has been done.
        /// </summary>
        public TermListPaged() {
        }


        /// <summary>
        /// InitializeComponent has to run first, since the icon lookup, the Tag set-up and the grid
        /// settings below all depend on the image list and grid it creates.
        /// </summary>
        public TermListPaged(String headerText, int controlIndex, DataRetriever dataRetriever, int MinWidth, int MaxWidth, bool takeFocus, bool highlightPreferredTerms) {
            InitializeComponent();
            this.ControlIndex = controlIndex;
            this.ExpandorIcon = imageList.Images["ExpandorIcon"];
            this.HighlightPreferredTerms = highlightPreferredTerms;

            termsDataGridView.AutoGenerateColumns = false;
            // the grid is not data-bound; with a binding context of its own it is not rebound (under
            // Mono, which moves its current cell) each time the list is added to or taken from the panel
            termsDataGridView.BindingContext = new BindingContext();
            MemoryCache = new DataCache(dataRetriever, 64);
            // The header shows the term count, for example "Body site" with 37 rows becomes "Body
            // site (37)".
            ColumnHeaderText = String.Format("{0} ({1})", headerText, dataRetriever.RowCount);

            // add the first row of the new result data as the Control.Tag information
            if (takeFocus && dataRetriever.RowCount != 0) {
                // Taking focus with data selects row 0 and marks this as the current list.
                // Otherwise DataRowNumber is -1, so no row paints as selected and the first real
                // row reached counts as new in SetEventInfo.
                Tag = new TermListStatus(controlIndex, MemoryCache.RetrieveRow(0), 0, true);
            } else {
                Tag = new TermListStatus(controlIndex, null, -1, false);
            }

            // add the Control.Tag column information as the Tag for the grid information
            termsDataGridView.Tag = Tag;

            // add the column to the grid
            termsDataGridView.Columns.Add("TermText", ColumnHeaderText);

            // switch off sorting for it
            DataGridViewColumn col = termsDataGridView.Columns[0];
            // Grid row indexes are used directly as cache row numbers by CellValueNeeded and
            // SetEventInfo, so the rows must keep the retriever's order.
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.DefaultCellStyle.ForeColor = col.InheritedStyle.ForeColor;   // set default back
            // under Mono a column's inherited style carries no font; the grid's default cell style does
            col.DefaultCellStyle.Font = new Font(col.InheritedStyle.Font ?? termsDataGridView.DefaultCellStyle.Font, FontStyle.Regular); // set default back

            // add the rows of data - virtual mode
            termsDataGridView.RowCount = dataRetriever.RowCount;

            // Moves keyboard focus into the grid as soon as the list is built.
            termsDataGridView.Select(); // focus transfer
        }


        private void termsDataGridView_CurrentCellChanged(Object sender, EventArgs e) {
            // The flag stays set for the whole click processing, including the TermList_Click
            // subscribers it reaches.
            _current_cell_changing = true;
            DoTermsDataGridViewClickProcessing();
            _current_cell_changing = false;
        }


        /// <summary>
        /// Refreshes the status for the current row and then raises TermList_Click with it, if
        /// anyone has subscribed.
        /// </summary>
        private void DoTermsDataGridViewClickProcessing() {
            TermListStatus status = this.SetEventInfo(); // set the datarow, control,term list pass
            if (TermList_Click != null)
                TermList_Click(this, status);
        }


        private TermListStatus SetEventInfo() {
            TermListStatus status = (TermListStatus)Tag;
            // CurrentRow must be non-null here, or this line throws.
            int dataIndex = termsDataGridView.CurrentRow.Index;
            bool newRow = dataIndex != status.DataRowNumber;

            // get the selected data row, and associate newly selected row and column with this control
            if (dataIndex != -1 & newRow) {
                DataRow dataRow = MemoryCache.RetrieveRow(dataIndex);
                status = new TermListStatus(this.ControlIndex, dataRow, dataIndex, status.IsCurrentTermList);
                Tag = status; // update
                termsDataGridView.Tag = status; // update for coloring
            }
            return status;
        }


        public event TermListPaged_Click_EventHandler TermList_Click;
        public event TermListPaged_Resize_EventHandler TermList_Resize;
        public event TermListPaged_DoubleClick_EventHandler TermList_DoubleClick;
        public event TermListPaged_KeyDown_EventHandler TermList_KeyDown;


        private void termsDataGridView_CellDoubleClick(Object sender, DataGridViewCellEventArgs e) {
            // check for clicking on column header
            if (e.RowIndex == -1) return;
            TermListStatus status = this.SetEventInfo(); // set the datarow, control,term list pass
            TermList_DoubleClick(this, status);
        }


        private void termsDataGridView_CellPainting(Object sender, DataGridViewCellPaintingEventArgs e) {
            try {
                // Only data cells of the TermText column are drawn here. If any step throws, the
                // catch swallows it before Handled is set, so the grid falls back to its own
                // painting of that cell.
                if (termsDataGridView.Columns["TermText"].Index == e.ColumnIndex && e.RowIndex >= 0) {
                    Graphics graphics = e.Graphics;
                    Rectangle cellRect = e.CellBounds;
                    String termText = (String)e.Value;
                    int rowNum = e.RowIndex;
                    Brush foreBrush = new SolidBrush(e.CellStyle.ForeColor);
                    Brush backBrush = new SolidBrush(e.CellStyle.BackColor);

                    int selectedRowNumber;
                    bool isCurrentTermList, hasChildren, canSelect, preferred;
                    this.GetRowDetails(rowNum, out selectedRowNumber, out isCurrentTermList, out hasChildren, out canSelect, out preferred);

                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Center;
                    format.FormatFlags = StringFormatFlags.LineLimit;
                    graphics.FillRectangle(backBrush, cellRect);

                    // fill the control[int] default rect, then overlay the icon and fill the rest in
                    Font font = e.CellStyle.Font;
                    // Selectable terms draw in the regular style; when highlighting is on,
                    // non-preferred terms add italics on top of that style.
                    if (canSelect) {
                        font = new Font(font, FontStyle.Regular);
                    }
                    if (HighlightPreferredTerms && !preferred) {
                        font = new Font(font, (font.Style | FontStyle.Italic));
                    }

                    // The icon strip is filled with the background first, so rows without children
                    // show an empty strip of the same width.
                    Rectangle iconRect = new Rectangle(cellRect.X, cellRect.Y, ExpandorIcon.Size.Width, cellRect.Height);
                    graphics.FillRectangle(backBrush, iconRect);

                    if (hasChildren) {
                        // Centers the icon vertically. For example, with a 22-pixel cell and a
                        // 16-pixel icon, (16 - 22) / 2 = -3, so the icon sits 3 pixels below the
                        // cell top.
                        iconRect = new Rectangle(cellRect.X, cellRect.Y - (ExpandorIcon.Size.Height - cellRect.Height) / 2, ExpandorIcon.Size.Width, ExpandorIcon.Size.Height);
                        graphics.DrawImage(ExpandorIcon, iconRect);
                    }

                    // The text area starts after the icon strip; iconRect's width is the icon
                    // width in both branches, so text lines up on every row.
                    cellRect.X = cellRect.X + iconRect.Width;
                    cellRect.Width = cellRect.Width - iconRect.Width;

                    // if it is the selected term and belongs to the selected term tree, fill it dark
                    if (rowNum == selectedRowNumber) {
                        Color color = GetColor(e, canSelect, isCurrentTermList);
                        graphics.FillRectangle(new SolidBrush(color), cellRect);
                        Brush f = new SolidBrush(e.CellStyle.SelectionForeColor);
                        graphics.DrawString(termText, font, f, new Rectangle(cellRect.X + 2, cellRect.Y + 2, cellRect.Width - 4, cellRect.Height - 4), format);
                    } else {
                        graphics.DrawString(termText, font, foreBrush, cellRect, format);
                    }

                    e.Handled = true;
                }
            } catch {
            }
        }


        /// <summary>
        /// The three flags are parsed from the text of their columns. Boolean.Parse throws on
        /// anything other than true or false, and the painting handler's catch then leaves the cell
        /// to default painting.
        /// </summary>
        private void GetRowDetails(int rowNum, out int selectedRowNumber, out bool isCurrentTermList, out bool hasChildren, out bool canSelect, out bool preferredTerm) {
            DataRow dataRow = MemoryCache.RetrieveRow(rowNum);
            canSelect = Boolean.Parse(dataRow["CanSelect"].ToString());
            hasChildren = Boolean.Parse(dataRow["HasChildren"].ToString());
            preferredTerm = Boolean.Parse(dataRow["PreferredTerm"].ToString());
            TermListStatus status = (TermListStatus)Tag;
            selectedRowNumber = status.DataRowNumber;
            isCurrentTermList = status.IsCurrentTermList;
        }


        private Color GetColor(DataGridViewCellPaintingEventArgs e, bool canSelect, bool isCurrentTermList) {
            Color color;
            // Dark shades mark the selection in the current list and pale shades mark it in other
            // lists; each pair is darker for selectable terms.
            if (isCurrentTermList) {
                if (canSelect) {
                    color = Color.DarkBlue;
                } else {
                    color = Color.CornflowerBlue;
                }
            } else {
                if (canSelect) {
                    color = Color.Gray;
                } else {
                    color = Color.LightGray;
                }
            }
            return color;
        }


        private void termsDataGridView_CellValueNeeded(Object sender, DataGridViewCellValueEventArgs e) {
            // In virtual mode the grid asks for each visible cell's value, and this reads it from
            // the cache by row index.
            e.Value = MemoryCache.RetrieveRow(e.RowIndex)["TermText"];
        }


        private static String StatusText(TermListStatus e) {
            return TermListStatus.GetStringAttribute(e, "TermText");
        }


        private int CurrentRowIndex() {
            return termsDataGridView.CurrentCell.RowIndex;
        }


        private void termsDataGridView_KeyDown(Object sender, KeyEventArgs e) {
            // Key events from the grid go out unchanged, with this control as the sender.
            TermList_KeyDown(this, e);
        }


        // in the case of a leaf clicked, there will be no change of current cell
        // therefore, I will process the related event here.
        private void TermListGrid_MouseClick(Object sender, MouseEventArgs e) {
            if (!_current_cell_changing) {
                TermListStatus status = (TermListStatus)Tag;
                // Clicking the row that is already current raises no CurrentCellChanged event. So
                // TermList_Click is raised here when the list is not current, or when the selected
                // term has children not yet shown, and only if the click hit the current row.
                if (!status.IsCurrentTermList || status.HasChildren() && !status.ChildrenShown) {
                    DataGridView.HitTestInfo hitInfo = termsDataGridView.HitTest(e.X, e.Y);
                    if (termsDataGridView.CurrentRow != null && termsDataGridView.CurrentRow.Index == hitInfo.RowIndex) {
                        if (TermList_Click != null) {
                            TermList_Click(this, status);
                        }
                    }
                }
            }
        }


        protected override void Dispose(bool disposing) {
            // The components container holds the image list. The grid is a child control and is
            // disposed by base.Dispose along with the other child controls.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// The key name is set on image 0 so that the constructor's lookup by "ExpandorIcon" finds
        /// it. The grid is made read-only and single-cell-select in virtual mode, and every grid
        /// event handler in this class is wired here.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TermListPaged));
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            this.imageList = new ImageList(this.components);
            this.termsDataGridView = new DataGridView();
            ((ISupportInitialize)(this.termsDataGridView)).BeginInit();
            this.SuspendLayout();
            //
            // imageList
            //
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "ExpandorIcon");
            //
            // termsDataGridView
            //
            this.termsDataGridView.AllowUserToAddRows = false;
            this.termsDataGridView.AllowUserToDeleteRows = false;
            this.termsDataGridView.AllowUserToOrderColumns = true;
            this.termsDataGridView.AllowUserToResizeRows = false;
            this.termsDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.termsDataGridView.BackgroundColor = SystemColors.Window;
            this.termsDataGridView.BorderStyle = BorderStyle.Fixed3D;
            this.termsDataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = SystemColors.HighlightText;
            headerCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.False;
            this.termsDataGridView.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.termsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.termsDataGridView.Dock = DockStyle.Fill;
            this.termsDataGridView.Location = new Point(0, 0);
            this.termsDataGridView.MultiSelect = false;
            this.termsDataGridView.Name = "termsDataGridView";
            this.termsDataGridView.ReadOnly = true;
            this.termsDataGridView.RowHeadersVisible = false;
            this.termsDataGridView.RowHeadersWidth = 16;
            this.termsDataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.termsDataGridView.Size = new Size(200, 270);
            this.termsDataGridView.TabIndex = 3;
            this.termsDataGridView.VirtualMode = true;
            this.termsDataGridView.KeyDown += new KeyEventHandler(this.termsDataGridView_KeyDown);
            this.termsDataGridView.CellDoubleClick += new DataGridViewCellEventHandler(this.termsDataGridView_CellDoubleClick);
            this.termsDataGridView.CellValueNeeded += new DataGridViewCellValueEventHandler(this.termsDataGridView_CellValueNeeded);
            this.termsDataGridView.CellPainting += new DataGridViewCellPaintingEventHandler(this.termsDataGridView_CellPainting);
            this.termsDataGridView.CurrentCellChanged += new EventHandler(this.termsDataGridView_CurrentCellChanged);
            this.termsDataGridView.MouseClick += new MouseEventHandler(this.TermListGrid_MouseClick);
            //
            // TermListPaged
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.termsDataGridView);
            this.Margin = new Padding(0);
            this.MaximumSize = new Size(1200, 900);
            this.MinimumSize = new Size(200, 0);
            this.Name = "TermListPaged";
            this.Size = new Size(200, 270);
            ((ISupportInitialize)(this.termsDataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
