/*
 * Drops down a PropertyConstraint control under the grid cell, filled with the node's occurrences
 * pair, and returns whatever constraint the control holds once it closes.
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
    public class CardinalityEditor : UITypeEditor 
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
          return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
          // Without the editor service, the original value is returned unchanged.
          IWindowsFormsEditorService edSvc = provider.GetService(typeof (IWindowsFormsEditorService)) as IWindowsFormsEditorService;
          if (edSvc != null )
          {
            PropertyConstraint form = new PropertyConstraint ();
            form.Constraint = CardinalityConstraint.RealConstraint(context);
            edSvc.DropDownControl ((Control) form);
            value = form.Constraint;
          }
          return value;
        }
    }
}
