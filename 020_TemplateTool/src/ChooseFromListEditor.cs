using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TemplateTool
{
	/// <summary>
	/// Drop-down property editor that picks the default value of a node from the values its list
	/// allows (the template's list where it has one).
	/// </summary>
	public class ChooseFromListEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			if (edSvc != null)
			{
				ListBox list = new ListBox();
				list.BorderStyle = BorderStyle.None;
				foreach (ListValueItem item in ((NodeProperties)context.Instance).CurrentNode.TemplateListValues)
				{
					if (item.StateOfValue != ListValueItem.ValueState.Removed)
						list.Items.Add(item);
				}
				list.Click += delegate { edSvc.CloseDropDown(); };
				edSvc.DropDownControl(list);
				if (list.SelectedItem != null)
					value = list.SelectedItem;
			}
			return value;
		}
	}
}
