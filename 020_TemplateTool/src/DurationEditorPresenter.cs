using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;

using DesignByContract;

namespace TemplateTool
{
	/// <summary>
	/// Drop-down property editor for ISO 8601 durations.
	/// </summary>
	public class DurationEditorPresenter : UITypeEditor
	{
		/// <summary>
		/// DropDown makes the property grid show an arrow that opens the view below the property.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// look inside value for the object that is being editted and get the editor service		
			IWindowsFormsEditorService editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			Check.Require(editorService != null,"Editor service must not be null.");
			
			// create an instance of the drop down	
			IDurationEditorView durationEditorView = new DurationEditorView();
			// The value must be a string or null; any other type throws here.
			durationEditorView.IsoDuration = (string)value;
			// DropDownControl blocks until the drop-down closes, so the returned IsoDuration is
			// whatever the view holds then.
			durationEditorView.EditorService = editorService;

			// pass the value to be edited (if any) to the drop down and show it.		
			editorService.DropDownControl(durationEditorView as System.Windows.Forms.Control);

			// if the control returned has a value set it to be the return value		
			return durationEditorView.IsoDuration;
		}
	}
}
