/*
 * Lists every RM attribute in a grid, grouped under a header row per class name, with a checkbox
 * that adds or removes each attribute from the supplied exclude list. The constructor builds the
 * columns, then DisplayList fills the rows. The hidden first cell of each row holds either an
 * RMAttribute or an AttributeType, and both event handlers use that value's type to tell attribute
 * rows from group rows. Checkbox clicks change the exclude list at once, and group rows are drawn
 * by hand in RowPrePaint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TemplateTool.Annotations;
using System.Linq;

namespace TemplateTool.RMAttributes
{
	public class ExcludeListDropDown : UserControl
	{
		private readonly ExcludeList excludeList;

		private const string ObjectColumn = "ObjectColumn";
		private const string ExcludeColumn = "ExcludeColumn";
		private const string NameColumn = "NameColumn";

		private DataGridView excludeListGridView;
		private IContainer components;

		private IList<AttributeType> groups = new List<AttributeType>();

		public ExcludeListDropDown(ExcludeList excludeList)
		{
			InitializeComponent();

			this.excludeList = excludeList;

			excludeListGridView.AutoGenerateColumns = false;

			// Added first so it has index 0, which RowPrePaint relies on when it reads Cells[0].
			excludeListGridView.AddColumn(ObjectColumn, "object").Visible = false;

			DataGridViewCheckBoxColumn excludeCheckBoxColumn = new DataGridViewCheckBoxColumn(false);
			excludeCheckBoxColumn.Name = ExcludeColumn;
			excludeCheckBoxColumn.HeaderText = "";
			excludeCheckBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			excludeCheckBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			excludeListGridView.Columns.Add(excludeCheckBoxColumn);

			DataGridViewColumn nameColumn = excludeListGridView.AddColumn(NameColumn, "Attribute Name");
			nameColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			nameColumn.ReadOnly = true;
			nameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			nameColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.False;

			DisplayList();
		}

		private void DisplayList()
		{
			IDictionary<string, RMAttribute> rmAttributes = OpenEHR.GetAllAttributes();
			excludeListGridView.Rows.Clear();
			groups.Clear();

			// First throws InvalidOperationException if GetAllAttributes returns an empty
			// dictionary.
			AttributeType currentType = new AttributeType() { Name = rmAttributes.Values.First().ClassName };
			groups.Add(currentType);
			excludeListGridView.Rows.Add(new object[] { currentType });

			foreach (RMAttribute attrib in rmAttributes.Values)
			{
				// A new group starts only when the class name differs from the previous
				// attribute's, so grouping assumes input ordered by class. Class names A, A, B, A
				// give three groups: A, B, A.
				if (currentType.Name != attrib.ClassName)
				{
					currentType = new AttributeType() { Name = attrib.ClassName };
					groups.Add(currentType);
					excludeListGridView.Rows.Add(new object[] { currentType });
				}

				DataGridViewRow row = excludeListGridView.AddRow();

				row.Cells[ObjectColumn].Value = attrib;
				// The checkbox starts from the list's current membership.
				row.Cells[ExcludeColumn].Value = excludeList.Contains(attrib);
				row.Cells[NameColumn].Value = attrib.Name;

				currentType.Rows.Add(row);
			}
		}

		private void excludeListGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			// Clicks on the column header (RowIndex -1) or outside the checkbox column are
			// ignored.
			if (e.RowIndex < 0 || e.ColumnIndex != excludeListGridView.Columns[ExcludeColumn].Index)
			{
				return;
			}

			DataGridViewRow row = excludeListGridView.Rows[e.RowIndex];
			RMAttribute attrib = row.Cells[ObjectColumn].Value as RMAttribute;

			// Group rows hold an AttributeType here, so the cast yields null and clicks on them
			// change nothing.
			if (attrib == null)
			{
				return;
			}

			// The list's own membership decides the toggle, because a checkbox cell's new value is
			// not yet committed when CellContentClick fires.
			if (excludeList.Contains(attrib))
			{
				excludeList.Remove(attrib);
			}
			else
			{
				excludeList.Add(attrib);
			}
		}

		private void excludeListGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
		{
			if (e.RowIndex < 0)
			{
				return;
			}

			AttributeType group = excludeListGridView.Rows[e.RowIndex].Cells[0].Value as AttributeType;

			if (group == null)
			{
				return;
			}

			// Suppresses default painting, so a group row shows only the custom drawing below.
			e.Handled = true;

			PaintGroupRow(e, group);
		}

		private void PaintGroupRow(DataGridViewRowPrePaintEventArgs e, AttributeType group)
		{
			Rectangle cellRect = e.RowBounds;
			cellRect.X = 1;
			// Shrinking by one pixel keeps the separator line drawn at Bottom inside this row's
			// bounds.
			cellRect.Height -= 1;

			using (SolidBrush backBrush = new SolidBrush(excludeListGridView.BackgroundColor))
			{
				e.Graphics.FillRectangle(backBrush, cellRect);
			}

            e.Graphics.DrawLine(Pens.Black, cellRect.Left, cellRect.Bottom, cellRect.Right, cellRect.Bottom);

			// The name is indented by the row header width plus 6 pixels and vertically centred in
			// the row.
			cellRect.X = excludeListGridView.RowHeadersWidth + 6;
			using (SolidBrush b = new SolidBrush(excludeListGridView.DefaultCellStyle.ForeColor))
			{
				StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center };
				SizeF size = e.Graphics.MeasureString(group.Name, excludeListGridView.DefaultCellStyle.Font);
				e.Graphics.DrawString(group.Name, excludeListGridView.DefaultCellStyle.Font, b, cellRect, format);

				cellRect.Offset((int)size.Width + 10, 0);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only on an explicit Dispose, not from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.excludeListGridView = new System.Windows.Forms.DataGridView();
			((System.ComponentModel.ISupportInitialize) (this.excludeListGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// excludeListGridView
			// 
			this.excludeListGridView.AllowUserToAddRows = false;
			this.excludeListGridView.AllowUserToDeleteRows = false;
			this.excludeListGridView.AllowUserToOrderColumns = true;
			this.excludeListGridView.AllowUserToResizeColumns = false;
			this.excludeListGridView.AllowUserToResizeRows = false;
			this.excludeListGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.excludeListGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.excludeListGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.excludeListGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.excludeListGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.excludeListGridView.Location = new System.Drawing.Point(0, 0);
			this.excludeListGridView.MultiSelect = false;
			this.excludeListGridView.Name = "excludeListGridView";
			this.excludeListGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
			this.excludeListGridView.RowHeadersVisible = false;
			this.excludeListGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.excludeListGridView.ShowEditingIcon = false;
			this.excludeListGridView.Size = new System.Drawing.Size(188, 271);
			this.excludeListGridView.TabIndex = 0;
			this.excludeListGridView.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.excludeListGridView_RowPrePaint);
			this.excludeListGridView.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.excludeListGridView_CellContentClick);
			// 
			// ExcludeListDropDown
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.excludeListGridView);
			this.Name = "ExcludeListDropDown";
			this.Size = new System.Drawing.Size(188, 271);
			((System.ComponentModel.ISupportInitialize) (this.excludeListGridView)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
