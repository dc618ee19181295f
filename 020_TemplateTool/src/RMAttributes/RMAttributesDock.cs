/*
 * Shows the reference-model attributes of the tree node selected in the active template display,
 * with a heading row for each run of attributes that share a class name. DisplayAttributes fills
 * the grid: each heading row holds an AttributeType in its first cell, and each attribute row
 * holds its RMAttributeNode in a hidden column, with a visibility checkbox, an icon with name and
 * type, and an editable label. Grid events write changes straight back to the nodes: a checkbox
 * click toggles the node's Visible flag, and ending a label edit sets its Label. RowPrePaint tells
 * heading rows apart by their first cell and paints them itself. The file-related window members
 * return fixed values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using DesignByContract;
using Lanrafen.KnowledgeTools.Common.Utils;
using TemplateTool.Annotations;

namespace TemplateTool.RMAttributes
{
    public partial class RMAttributesDock : DockContent, ITemplateToolWindow
    {
        /// <summary>
        /// Column names are the keys for every Cells[...] lookup. ObjectColumn is added first, so a
        /// value passed to Rows.Add lands in it and RowPrePaint finds it at index 0.
        /// </summary>
        private const string ObjectColumn = "ObjectColumn";
        private const string DisplayColumn = "DisplayColumn";
        private const string ImageColumn = "ImageColumn";
        private const string LabelColumn = "LabelColumn";

        /// <summary>
        /// Set only when the node passed in has attributes, so an empty display leaves the previous
        /// node here.
        /// </summary>
        private TreeEhrNode node;
        /// <summary>
        /// One entry per heading row, each collecting the grid rows of its group; cleared on every
        /// display.
        /// </summary>
        private readonly IList<AttributeType> attributeTypes =new List<AttributeType>();
        private WindowsManager windowsManager = null;

        public RMAttributesDock()
        {
            InitializeComponent();
            rmAttributesGrid.AutoGenerateColumns = false;
            // Hidden column that ties each attribute row back to its RMAttributeNode, or holds the
            // AttributeType on heading rows.
            var c0 = rmAttributesGrid.AddColumn(ObjectColumn, FindResource.GetString("object"));
            c0.Visible = false;
            var c1 = new DataGridViewCheckBoxColumn(false);
            c1.Name =DisplayColumn;
            c1.HeaderText = "";
            c1.SortMode = DataGridViewColumnSortMode.NotSortable;
            c1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            rmAttributesGrid.Columns.Add(c1);

            TextAndImageColumn c2 = new TextAndImageColumn();
            c2.Name = ImageColumn;
            c2.HeaderText = "";
            c2.SortMode = DataGridViewColumnSortMode.NotSortable;
            c2.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            c2.ReadOnly = true;
            rmAttributesGrid.Columns.Add(c2);

            var c3 = rmAttributesGrid.AddColumn(LabelColumn, FindResource.GetString("Label"));
            c3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            c3.SortMode = DataGridViewColumnSortMode.NotSortable;
            c3.DefaultCellStyle.WrapMode = DataGridViewTriState.False;

            rmAttributesGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;

            // If a template document is active when the window is built, the grid starts filled
            // from its selected node.
            DockedTemplateDisplay display = Program.templateDesigner.dockPanelTemplate.ActiveDocument as DockedTemplateDisplay;
            if (display != null)
            {
                TreeEhrNode node = display.TemplateDisplay.tvTemplate.SelectedNode as TreeEhrNode;
                if (node != null)
                {
                    DisplayAttributes(node);
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch. Groups follow runs of equal class names, not distinct
        /// names: classes A, A, B, A give headings A, B, A.
        /// </summary>
        internal void DisplayAttributes(TreeEhrNode node)
        {
            TabText = FindResource.GetString("ReferenceModelAttributes");
            attributeTypes.Clear();
            rmAttributesGrid.Rows.Clear();
            // A null node or one with no attributes leaves the grid empty and the tab text without
            // a suffix.
            if (node != null && node.rmAttributeNodes.Count > 0)
            {
                TabText = TabText + " - " + node.Text;
                this.node = node;
                var tree = this.node.TreeView as AnnotatedTemplateTree;
                // The tree's ImageList supplies the row icons, so the node must be inside an
                // AnnotatedTemplateTree.
                Check.Require(tree != null, "tree must not be null");
                // The first heading is added before the loop, so the first attribute matches it
                // and no duplicate heading is made.
                AttributeType type = new AttributeType { Name = node.rmAttributeNodes[0].RMAttribute.ClassName };
                attributeTypes.Add(type);
                rmAttributesGrid.Rows.Add(type);
                foreach (RMAttributeNode node1 in node.rmAttributeNodes)
                {
                    if (type.Name != node1.RMAttribute.ClassName)
                    {
                        type = new AttributeType { Name = node1.RMAttribute.ClassName };
                        attributeTypes.Add(type);
                        rmAttributesGrid.Rows.Add(type);
                    }

                    var l1 = rmAttributesGrid.AddRow();
                    l1.Cells[ObjectColumn].Value = node1;
                    l1.Cells[DisplayColumn].Value = node1.Visible;
                    l1.Cells[LabelColumn].Value = node1.Label;
                    Image image = tree.ImageList.Images[node1.ImageIndex];
                    var cell = l1.Cells[ImageColumn] as TextAndImageCell;
                    cell.Image = image;
                    cell.Value = String.Format("{0} ({1})", node1.RMAttribute.Name, node1.RMAttribute.Type);
                    // The state of the displayed node, not of each attribute node, decides whether
                    // its rows can be edited.
                    l1.ReadOnly = node.State == TreeEhrNode.NodeState.FromTemplate;
                    type.Rows.Add(l1);
                }
            }
        }


        /// <summary>
        /// ShowDefault in other windows reads this value to recognise each window's kind.
        /// </summary>
        public dockedFormType WindowType
        {
            get {return dockedFormType.RMAttributes;}
        }

        public WindowsManager WindowsManager
        {
            get { return windowsManager ; }
            set
            {
                windowsManager = value;
            }
        }
        public event ErrorsToDisplay DisplayErrors;
        
        public event WindowEdited IsDirtyChanged;

        /// <summary>
        /// Always false, so the window never reports unsaved changes.
        /// </summary>
        public bool IsDirty
        {
            get { return false; }
        }

        public bool IsNew
        {
            get { return false; }
        }

        public bool SingleInstanceOnly
        {
            get { return true; }
        }

        public string FileName
        {
            get { return "";}
        }

        public bool SaveFile()
        {
            return false;
        }

        public bool SaveFile(bool requestPermission)
        {
            return false;
        }

        public bool SaveFileAs()
        {
            return false;
        }
        
        public bool OpenFile()
        {
            return false;
        }

        public bool OpenFile(string fileName)
        {
            return false;
        }

        #region Layout
        /// <summary>
        /// Docks beside the first Properties window as a tab in its pane. Failing that, it splits
        /// the first Archetype Repository window's pane, taking the bottom 35 percent. Failing
        /// both, it docks at the right. Every content in the panel must implement
        /// ITemplateToolWindow, or the cast throws.
        /// </summary>
        public void ShowDefault(DockPanel dockPanelTemplateTool)
        {
            //try to find the properies window
            foreach (DockContent window in dockPanelTemplateTool.Contents)
            {
                if (((ITemplateToolWindow)window).WindowType == dockedFormType.Properties)
                {
                    this.Show(window.Pane, window);
                    return;
                }
            }
            //if no proper window exists, try to find the Archetype Repository
            foreach (DockContent window in dockPanelTemplateTool.Contents)
            {
                if (((ITemplateToolWindow)window).WindowType == dockedFormType.ArchetypeRepository)
                {
                    this.Show(window.Pane, DockAlignment.Bottom, 0.35);
                    return;
                }
            }
            //if non are found, use the default docker 
            Show(dockPanelTemplateTool, DockState.DockRight);
        }

        #endregion

        #region Events
        /// <summary>
        /// Acts only on label edits. Heading rows hold an AttributeType rather than a node in
        /// ObjectColumn, so they stop at the null check.
        /// </summary>
        private void rmAttributesGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != rmAttributesGrid.Columns[LabelColumn].Index)
            {
                return;
            }
            DataGridViewRow l1 = rmAttributesGrid.Rows[e.RowIndex];
            RMAttributeNode node = l1.Cells[ObjectColumn].Value as RMAttributeNode;
            if (node == null)
            {
                return;
            }
            string label = l1.Cells[LabelColumn].Value as string;
            // An empty label falls back to the attribute name. It is written back so the grid and
            // the node's label (which the view constraint keeps) agree.
            if (string.IsNullOrEmpty(label))
            {
                label = node.RMAttribute.Name;
                l1.Cells[LabelColumn].Value = label;
            }
            node.Label = label;
        }

        /// <summary>
        /// Fires when the checkbox is clicked. The node's flag is flipped directly instead of read
        /// from the cell, because the cell's new value is not yet committed when this event fires.
        /// </summary>
        private void rmAttributesGrid_CellContentClick(object sender,
                                                       DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != rmAttributesGrid.Columns[DisplayColumn].Index)
            {
                return;
            }
            DataGridViewRow l1 = rmAttributesGrid.Rows[e.RowIndex];
            // Rows built for a node in FromTemplate state cannot change visibility.
            if (l1.ReadOnly )
            {
                return;

            }
            RMAttributeNode node = l1.Cells[ObjectColumn].Value as RMAttributeNode;
            if (node == null)
            {
                return;
            }
            node.Visible = !node.Visible;
            // When an attribute becomes visible, its owning node is expanded.
            if (node.Visible)
            {
                node.ParentEhrNode.Expand();
            }
        }

        #endregion

        #region Drawing
        /// <summary>
        /// Attribute rows pass through to default painting. Heading rows set Handled so the grid
        /// paints none of their cells and only the group name is drawn.
        /// </summary>
        private void rmAttributesGrid_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            AttributeType type = rmAttributesGrid.Rows[e.RowIndex].Cells[0].Value as AttributeType;
            if (type == null)
            {
                return;
            }
            e.Handled = true;
            PaintAttributeTypeRow(e, type);
        }
        /// <summary>
        /// Fills the row from x = 1 in the grid's background colour, one pixel short in height,
        /// then draws a black separator along the bottom edge.
        /// </summary>
        private void PaintAttributeTypeRow(DataGridViewRowPrePaintEventArgs e, AttributeType type)
        {
            Rectangle rect = e.RowBounds;
            rect.X = 1;
            rect.Height -= 1;
            using (SolidBrush rowHeaderBackgroundBrush = new SolidBrush(this.rmAttributesGrid.BackgroundColor))
            {
                e.Graphics.FillRectangle(rowHeaderBackgroundBrush, rect);
            }
            e.Graphics.DrawLine(Pens.Black, rect.Left, rect.Bottom, rect.Right, rect.Bottom);

            // The name starts 6 pixels past the row-header width. Headers are hidden, but their
            // width still sets the offset.
            rect.X = this.rmAttributesGrid.RowHeadersWidth + 6;

            using (SolidBrush rowHeaderForeBrush = new SolidBrush(rmAttributesGrid.DefaultCellStyle.ForeColor))
            {
                // The name is centred vertically within the row rectangle.
                StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center };
                SizeF textSize = e.Graphics.MeasureString(type.Name, rmAttributesGrid.DefaultCellStyle.Font);
                e.Graphics.DrawString(type.Name,
                                      rmAttributesGrid.DefaultCellStyle.Font, rowHeaderForeBrush, rect,
                                      format);
                rect.Offset((int)textSize.Width + 10, 0);
            }
        }
    
        #endregion
    }
}
