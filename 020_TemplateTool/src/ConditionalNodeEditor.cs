/*
 * Edits a node's condition in a modal dialog that shows a property grid over a copy of the
 * condition. The copy is returned only when OK closes the dialog, so Cancel or closing the window
 * leaves the original untouched.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using EhrReaders.Template;

namespace TemplateTool
{
	/// <summary>
	/// Property editor of the condition under which a node applies (gender, age range, value of an
	/// archetype node), in a dialog; Cancel keeps the condition as it was.
	/// </summary>
	public class ConditionalNodeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (edSvc != null)
			{
				condition old = value as condition;
				// The grid edits a fresh copy filled field by field, so changes made before Cancel
				// never reach the old condition. With no old condition, the copy starts empty.
				condition edited = new condition();
				if (old != null)
				{
					edited.gender = old.gender;
					edited.minimumAgeYears = old.minimumAgeYears;
					edited.maximumAgeYears = old.maximumAgeYears;
					edited.archetypeValue = old.archetypeValue;
				}
				using (Form form = new Form())
				{
					PropertyGrid grid = new PropertyGrid();
					grid.Dock = DockStyle.Fill;
					grid.SelectedObject = edited;
					Button ok = new Button();
					ok.Text = "OK";
					ok.DialogResult = DialogResult.OK;
					ok.Dock = DockStyle.Bottom;
					// The title is the property's display name when the grid supplies a
					// descriptor, and empty otherwise.
					form.Text = context.PropertyDescriptor == null ? "" : context.PropertyDescriptor.DisplayName;
					form.Controls.Add(grid);
					form.Controls.Add(ok);
					form.AcceptButton = ok;
					form.StartPosition = FormStartPosition.CenterParent;
					// Only the OK button sets DialogResult.OK; any other way of closing returns
					// the value unchanged.
					if (edSvc.ShowDialog(form) == DialogResult.OK)
						value = edited;
				}
			}
			return value;
		}
	}
}
