/*
 * A dockable panel lists the annotations of the template tree node selected in the active template
 * document and lets the user edit their values. DisplayAnnotations(node) fetches annotations for
 * the node's template path from the owning AnnotatedTemplateTree. The private overload sorts them
 * by key and fills the grid, inserting a header row whenever the set name changes, and RowPrePaint
 * draws those header rows itself. Edits come back through CellEndEdit or the edit dialog, which
 * write into the Annotation held in each row's hidden column and mark the hosting template display
 * dirty. The next and previous buttons move the tree selection through the current node.
 */
using System;
using System.Xml;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using WeifenLuo.WinFormsUI.Docking;
using System.Collections.Generic;
using TalroTor.Common.Extensions;
using TalroTor.EhrBank.VirtualEhrApi;

namespace TemplateTool.Annotations
{
	public class AnnotationsDock : DockContent, ITemplateToolWindow
	{
		/// <summary>
		/// Hidden first column, holding the Annotation for data rows and the AnnotationGroup for
		/// header rows; handlers use it to tell the two apart.
		/// </summary>
		private const string ObjectColumn = "ObjectColumn";
		private const string NameColumn = "NameColumn";
		private const string ValueColumn = "ValueColumn";
		private const string SetNameColumn = "SetNameColumn";
		/// <summary>
		/// Extra combo item added when editing starts; choosing it sets the annotation value to
		/// null.
		/// </summary>
		private const string AllowedValueNone = "- none -";

		private PathTextBox pathTextBox;
		private DataGridView annotationsGrid;
		private Panel panel1;
		private Button buttonPrevious;
		private Button buttonNext;
		private Button editButton;
		private IContainer components;

		/// <summary>
		/// Last node passed to DisplayAnnotations; navigation and dirty marking both go through it.
		/// </summary>
		private TreeEhrNode node;

		/// <summary>
		/// One entry per header row in the grid, rebuilt on each display.
		/// </summary>
		private readonly IList<AnnotationGroup> annotationGroups = new List<AnnotationGroup>();

		public AnnotationsDock()
		{
			InitializeComponent();

			annotationsGrid.AutoGenerateColumns = false;
			annotationsGrid.AddColumn(ObjectColumn, "object").Visible = false;
			annotationsGrid.AddColumn(SetNameColumn, "group").Visible = false;
			DataGridViewColumn nameColumn = annotationsGrid.AddColumn(NameColumn, "Name");
			nameColumn.ReadOnly = true;
			nameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			DataGridViewColumn valueColumn = annotationsGrid.AddColumn(ValueColumn, "Value");
			valueColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			valueColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			valueColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
			annotationsGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;

			// When the panel opens while a template document is active, it shows that document's
			// current selection at once.
			DockedTemplateDisplay dock = Program.templateDesigner.dockPanelTemplate.ActiveDocument as DockedTemplateDisplay;
			if (dock != null)
			{
				TreeEhrNode node = dock.TemplateDisplay.tvTemplate.SelectedNode as TreeEhrNode;
				if (node != null)
				{
					DisplayAnnotations(node);
				}
			}
		}

		public dockedFormType WindowType
		{
			get { return dockedFormType.Annotations; }
		}

		private WindowsManager windowsManager;
		public WindowsManager WindowsManager
		{
			get { return windowsManager; }
			set { windowsManager = value; }
		}

		public event ErrorsToDisplay DisplayErrors;

		public event WindowEdited IsDirtyChanged;

		/// <summary>
		/// Edits mark the template display dirty instead, so this panel never reports itself dirty,
		/// and its file members do nothing.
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
			get { return ""; }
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

		/// <summary>
		/// Tabs in with the Properties pane if present, otherwise splits 35% below the archetype
		/// repository pane, otherwise docks on the right.
		/// </summary>
		public void ShowDefault(WeifenLuo.WinFormsUI.Docking.DockPanel dockPanelTemplateTool)
		{
			foreach (DockContent content in dockPanelTemplateTool.Contents)
			{
				if (((ITemplateToolWindow) content).WindowType == dockedFormType.Properties)
				{
					Show(content.Pane, content);
					return;
				}
			}
			foreach (DockContent content in dockPanelTemplateTool.Contents)
			{
				if (((ITemplateToolWindow) content).WindowType == dockedFormType.ArchetypeRepository)
				{
					Show(content.Pane, DockAlignment.Bottom, 0.35);
					return;
				}
			}

			Show(dockPanelTemplateTool, DockState.DockRight);
		}

		private void InitializeComponent()
		{
			DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AnnotationsDock));
			DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
			this.annotationsGrid = new DataGridView();
			this.panel1 = new Panel();
			this.editButton = new Button();
			this.buttonNext = new Button();
			this.buttonPrevious = new Button();
			this.pathTextBox = new PathTextBox();
			((ISupportInitialize)(this.annotationsGrid)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// annotationsGrid
			// 
			this.annotationsGrid.AllowUserToAddRows = false;
			this.annotationsGrid.AllowUserToDeleteRows = false;
			this.annotationsGrid.AllowUserToResizeColumns = false;
			this.annotationsGrid.AllowUserToResizeRows = false;
			this.annotationsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			this.annotationsGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			columnHeadersStyle.BackColor = SystemColors.Control;
			columnHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			columnHeadersStyle.ForeColor = SystemColors.WindowText;
			columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
			columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
			columnHeadersStyle.WrapMode = DataGridViewTriState.False;
			this.annotationsGrid.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
			this.annotationsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			defaultCellStyle.BackColor = SystemColors.Window;
			defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			defaultCellStyle.ForeColor = SystemColors.ControlText;
			defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
			defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
			defaultCellStyle.WrapMode = DataGridViewTriState.False;
			this.annotationsGrid.DefaultCellStyle = defaultCellStyle;
			resources.ApplyResources(this.annotationsGrid, "annotationsGrid");
			this.annotationsGrid.EditMode = DataGridViewEditMode.EditOnEnter;
			this.annotationsGrid.MultiSelect = false;
			this.annotationsGrid.Name = "annotationsGrid";
			this.annotationsGrid.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
			rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			rowHeadersStyle.BackColor = SystemColors.Control;
			rowHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			rowHeadersStyle.ForeColor = SystemColors.WindowText;
			rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
			rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
			rowHeadersStyle.WrapMode = DataGridViewTriState.False;
			this.annotationsGrid.RowHeadersDefaultCellStyle = rowHeadersStyle;
			this.annotationsGrid.RowHeadersVisible = false;
			this.annotationsGrid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.annotationsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.annotationsGrid.ShowEditingIcon = false;
			this.annotationsGrid.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.annotationsGrid_CellBeginEdit);
			this.annotationsGrid.RowEnter += new DataGridViewCellEventHandler(this.annotationsGrid_RowEnter);
			this.annotationsGrid.RowPrePaint += new DataGridViewRowPrePaintEventHandler(this.annotationsGrid_RowPrePaint);
			this.annotationsGrid.CellEndEdit += new DataGridViewCellEventHandler(this.annotationsGrid_CellEndEdit);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.editButton);
			this.panel1.Controls.Add(this.buttonNext);
			this.panel1.Controls.Add(this.buttonPrevious);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// editButton
			// 
			resources.ApplyResources(this.editButton, "editButton");
			this.editButton.Name = "editButton";
			this.editButton.UseVisualStyleBackColor = true;
			this.editButton.Click += new EventHandler(this.editButton_Click);
			// 
			// buttonNext
			// 
			resources.ApplyResources(this.buttonNext, "buttonNext");
			this.buttonNext.Name = "buttonNext";
			this.buttonNext.UseVisualStyleBackColor = true;
			this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
			// 
			// buttonPrevious
			// 
			resources.ApplyResources(this.buttonPrevious, "buttonPrevious");
			this.buttonPrevious.Name = "buttonPrevious";
			this.buttonPrevious.UseVisualStyleBackColor = true;
			this.buttonPrevious.Click += new EventHandler(this.buttonPrevious_Click);
			// 
			// pathTextBox
			// 
			this.pathTextBox.AutoEllipsis = true;
			resources.ApplyResources(this.pathTextBox, "pathTextBox");
			this.pathTextBox.FlatStyle = FlatStyle.Popup;
			this.pathTextBox.Name = "pathTextBox";
			this.pathTextBox.UseMnemonic = false;
			// 
			// AnnotationsDock
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.annotationsGrid);
			this.Controls.Add(this.pathTextBox);
			this.Controls.Add(this.panel1);
			this.Name = "AnnotationsDock";
			this.ShowInTaskbar = false;
			this.Tag = "Annotations";
			((ISupportInitialize)(this.annotationsGrid)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// A null node clears the grid and resets the tab title. The grid and path are also cleared
		/// for a node with an empty path, for one with no EHR object that is not an RM attribute,
		/// or when the tree uses node annotations; such a node still becomes the current node for
		/// navigation.
		/// </summary>
		internal void DisplayAnnotations(TreeEhrNode node)
		{
			string title = "";
			IEnumerable<Annotation> annotations = null;
			string tabText = FindResource.GetString("Annotations");
			if (node != null)
			{
				this.node = node;
				AnnotatedTemplateTree tree = this.node.TreeView as AnnotatedTemplateTree;
				DesignByContract.Check.Require(tree != null, "tree must not be null");
				string path = node.TemplatePath;
				if (!string.IsNullOrEmpty(path)
					&& (node.EhrObject != null || node.EhrNodeType == TreeEhrNode.EhrType.RMAttribute)
					&& !tree.UsingNodeAnnotations)
				{
					// The lookup key is the template path plus the runtime type name of the EHR
					// object, or null for an attribute node without one.
					annotations = tree.ResourceAnnotations.GetAnnotations(path, node.EhrObject != null ? node.EhrObject.GetType().Name : null);
					title = node.Text;
					pathTextBox.Text = path;
				}
				else
					pathTextBox.Text = "";
			}
			else
			{
				TabText = tabText;
				pathTextBox.Text = "";
			}
			// The tab shows the resource text alone, or that text, a dash and the node text once
			// the node has passed the checks above.
			TabText = string.IsNullOrEmpty(title) ? tabText : string.Format("{0} - {1}", tabText, title);

			DisplayAnnotations(annotations);
			CheckButtonEnabledState();
		}

		private void DisplayAnnotations(IEnumerable<Annotation> annotations)
		{
			// Both lists are cleared first, so a null or empty result leaves an empty grid.
			annotationGroups.Clear();
			annotationsGrid.Rows.Clear();
			if (annotations == null || annotations.Count() == 0)
			{
				return;
			}

			// Sorting is by key alone and ignores case, and a header is emitted whenever SetName
			// differs from the previous row's. Keys a (set X), b (set Y) and c (set X) therefore
			// give the headers X, Y, X.
			annotations = annotations.OrderBy(a => a.Key, StringComparer.InvariantCultureIgnoreCase);
			AnnotationGroup group = new AnnotationGroup {Name = annotations.ElementAt(0).SetName};
			annotationGroups.Add(group);
			// Rows.Add with one object puts the group into the first cell, the hidden object
			// column, which RowPrePaint and CellBeginEdit test for.
			annotationsGrid.Rows.Add(group);
			foreach (Annotation annotation in annotations)
			{
				if (group.Name != annotation.SetName)
				{
					group = new AnnotationGroup {Name = annotation.SetName};
					annotationGroups.Add(group);
					annotationsGrid.Rows.Add(group);
				}

				DataGridViewRow row = annotationsGrid.AddRow();
				row.Cells[ObjectColumn].Value = annotation;
				row.Cells[SetNameColumn].Value = annotation.SetName;
				row.Cells[NameColumn] = new DataGridViewTextBoxCell {Value = annotation.DisplayName };
				// Annotations with allowed values get a drop-down preset to the current value; all
				// others get a text cell.
				if (annotation.AllowedValues != null && annotation.AllowedValues.Count() > 0)
				{
					DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell { Value = annotation.Value };
					cell.Items.AddRange(annotation.AllowedValues.ToArray());
					cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
					row.Cells[ValueColumn] = cell;
				}
				else
				{
					string value = string.Empty;
					// An XML element value is shown as its outer XML, and any other value that is
					// not a string becomes null.
					XmlElement xml = annotation.Value as XmlElement;
					if (xml != null)
					{
						value = xml.OuterXml;
					}
					else
					{
						value = annotation.Value as string;
					}
					row.Cells[ValueColumn] = new DataGridViewTextBoxCell {Value = value };
					row.Cells[ValueColumn].Style.WrapMode = DataGridViewTriState.False;
				}

				// Rows are read-only when the node's state is FromTemplate.
				row.ReadOnly = this.node.State == TreeEhrNode.NodeState.FromTemplate;
				group.Rows.Add(row);
			}
		}

		private void buttonNext_Click(object sender, EventArgs e)
		{
			node.SelectNextNode();
		}

		private void CheckButtonEnabledState()
		{
			// This only ever disables the edit button; RowEnter and CellBeginEdit are what turn it
			// on.
			if (annotationsGrid.CurrentRow == null || !(annotationsGrid.CurrentRow.Cells[ObjectColumn].Value is Annotation))
			{
				editButton.Enabled = false;
			}

			buttonNext.Enabled = node != null && node.HasNextNode();
			buttonPrevious.Enabled = node != null && node.HasPreviousNode();
		}

		private void buttonPrevious_Click(object sender, EventArgs e)
		{
			node.SelectPreviousNode();
		}

		private void annotationsGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// Only edits to the value column matter, and header rows carry no Annotation, so they
			// are skipped below.
			if (e.RowIndex < 0 || e.ColumnIndex != annotationsGrid.Columns[ValueColumn].Index)
			{
				return;
			}
			DataGridViewRow row = annotationsGrid.Rows[e.RowIndex];
			Annotation annotation = row.Cells[ObjectColumn].Value as Annotation;
			if (annotation == null)
			{
				return;
			}

			string cellText = row.Cells[ValueColumn].Value as string;
			XmlValidator validator = new XmlValidator();
			// Text accepted by the validator is parsed and stored as its root element. If
			// '<a>1</a>' is accepted, the stored value is an XmlElement named a; otherwise the
			// value stays a string.
			if (validator.Validate(cellText))
			{
				// XML value.
				XmlDocument doc = new XmlDocument { XmlResolver = null };
				doc.LoadXml(cellText);
				annotation.Value = doc.DocumentElement;
			}
			else
			{
				// Choosing the none item clears the value, and any other text, including an empty
				// one, is stored as it is.
				annotation.Value =
					(!string.IsNullOrEmpty(cellText) && cellText == AllowedValueNone) ? null : cellText;
			}

			// Only a tree parented directly by a templateDisplay gets its display marked dirty.
			templateDisplay templateDisplay = node.TreeView.Parent as templateDisplay;
			if (templateDisplay != null)
			{
				templateDisplay.IsDirty = true;
			}
		}

		private void annotationsGrid_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
		{
			if (e.RowIndex < 0)
			{
				return;
			}
			AnnotationGroup group = annotationsGrid.Rows[e.RowIndex].Cells[0].Value as AnnotationGroup;
			if (group == null)
			{
				return;
			}

			// Setting Handled stops the grid's own row painting, so only the custom header is
			// drawn.
			e.Handled = true;
			PaintGroupRow(e, group);
		}

		private void PaintGroupRow(DataGridViewRowPrePaintEventArgs e, AnnotationGroup group)
		{
			// Fills the row with the grid background and draws a black rule along its bottom. The
			// group name is then drawn vertically centred, indented by the row header width plus 6
			// pixels.
			Rectangle r = e.RowBounds;
			r.X = 1; r.Height -= 1;
			using (SolidBrush b = new SolidBrush(annotationsGrid.BackgroundColor))
			{
				e.Graphics.FillRectangle(b, r);
			}
			e.Graphics.DrawLine(Pens.Black, r.Left, r.Bottom, r.Right, r.Bottom);

			r.X = annotationsGrid.RowHeadersWidth + 6;
			using (SolidBrush b = new SolidBrush(annotationsGrid.DefaultCellStyle.ForeColor))
			{
				StringFormat sf = new StringFormat
				                  	{
				                  		LineAlignment = StringAlignment.Center
				                  	};
				SizeF size = e.Graphics.MeasureString(group.Name, annotationsGrid.DefaultCellStyle.Font);
				e.Graphics.DrawString(group.Name, annotationsGrid.DefaultCellStyle.Font, b, r, sf);
				r.Offset((int)size.Width + 10, 0);
			}
		}

		private void annotationsGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			editButton.Enabled = false;
			if (e.RowIndex < 0)
			{
				return;
			}

			// Header rows cannot be edited.
			AnnotationGroup group = annotationsGrid.Rows[e.RowIndex].Cells[0].Value as AnnotationGroup;
			if (group != null)
			{
				e.Cancel = true;
				return;
			}

			DataGridViewComboBoxCell cell =
				annotationsGrid.Rows[e.RowIndex].Cells[ValueColumn] as DataGridViewComboBoxCell;
			// The none item is added only once, and only when a value is already set, so a combo
			// with no value offers just the allowed values.
			if (cell != null && cell.Value != null && !cell.Items.Contains(AllowedValueNone))
			{
				cell.Items.Add(AllowedValueNone);
			}
			else if (cell == null)
			{
				// Text cells enable the dialog button; combo cells leave it disabled.
				editButton.Enabled = true;
			}
		}

		private void editButton_Click(object sender, EventArgs e)
		{
			if (annotationsGrid.CurrentRow == null)
			{
				return;
			}

			Annotation annotation = annotationsGrid.CurrentRow.Cells[ObjectColumn].Value as Annotation;
			if (annotation == null)
			{
				return;
			}

			Annotation clone = null;
			DialogResult result;
			// The dialog works on the object returned by Clone, and only its Value is copied back,
			// so cancelling leaves the row's annotation untouched.
			using (AnnotationEdit dlg = new AnnotationEdit { Annotation = annotation.Clone<Annotation>() })
			{
				result = dlg.ShowDialog(this);
				clone = dlg.Annotation;
			}
			// Any result other than Cancel counts as acceptance.
			if (result == DialogResult.Cancel)
			{
				return;
			}

			annotation.Value = clone.Value;
			string value;
			XmlElement xml = clone.Value as XmlElement;
			if (xml != null)
			{
				value = xml.OuterXml;
			}
			else
			{
				value = clone.Value as string;
			}
			// Setting the cell in code does not raise CellEndEdit, so the display is marked dirty
			// explicitly below.
			annotationsGrid.CurrentRow.Cells[ValueColumn].Value = value;

			// Marks the owning template display dirty, as CellEndEdit does.
			templateDisplay templateDisplay = node.TreeView.Parent as templateDisplay;
			if (templateDisplay != null)
			{
				templateDisplay.IsDirty = true;
			}
		}

		private void annotationsGrid_RowEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0)
			{
				return;
			}

			DataGridViewRow row = annotationsGrid.Rows[e.RowIndex];
			bool hasComboValue = annotationsGrid.Rows[e.RowIndex].Cells[ValueColumn] is DataGridViewComboBoxCell;
			// The dialog is offered only for editable rows whose value cell is not a drop-down.
			editButton.Enabled = !row.ReadOnly && !hasComboValue;
		}
	}
}
