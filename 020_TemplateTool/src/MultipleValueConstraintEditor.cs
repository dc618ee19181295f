/*
 * Lets the property grid open a node's value constraint as a drop-down holding a second property
 * grid; edits go straight to the constraint object that inner grid shows, so EditValue hands back
 * the same value it received.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TemplateTool
{
	/// <summary>
	/// Drop-down property editor of a node's value constraint: the template's constraint where the
	/// template has one, otherwise the archetype's, shown read-only.
	/// </summary>
	public class MultipleValueConstraintEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			ValueConstraintProperty property = value as ValueConstraintProperty;
			// Without the editor service, or with a value that is no ValueConstraintProperty,
			// nothing is shown and the value passes through unchanged.
			if (edSvc != null && property != null)
			{
				PropertyGrid grid = new PropertyGrid();
				grid.ToolbarVisible = false;
				grid.HelpVisible = false;
				if (property.TemplateConstraint != null)
				{
					grid.SelectedObject = property.TemplateConstraint;
				}
				else
				{
					grid.SelectedObject = property.ArchetypeConstraint;
					grid.Enabled = false;
				}
				edSvc.DropDownControl(grid);
			}
			return value;
		}
	}
}
