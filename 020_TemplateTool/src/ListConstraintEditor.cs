/*
 * Lets a property grid edit a ListValueItem array through a drop-down check list: EditValue hands
 * the current array to the form, waits while the drop-down is open, and returns the array the form
 * then holds.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TemplateTool
{
    public class ListConstraintEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
          return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
          // Without this service, as outside a property grid, the value comes back unchanged.
          IWindowsFormsEditorService edSvc = provider.GetService(typeof (IWindowsFormsEditorService)) as IWindowsFormsEditorService;
          if (edSvc != null )
          {
            CheckListConstraint3 form = new CheckListConstraint3 ();
            // an entry may be about no data subject, as it is before one is ticked
            form.ZeroSelectionAllowed = context != null && context.PropertyDescriptor != null && context.PropertyDescriptor.Name == "DataSubjects";
            form.ListValueSet  = (ListValueItem[]) value;
            // Blocks until the drop-down closes, so the next line reads the finished edits.
            edSvc.DropDownControl ((Control) form);
            value = form.ListValueSet;
          }
          return value;
        }
    }
}
