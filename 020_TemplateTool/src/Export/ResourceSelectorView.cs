/*
 * Shows the given transforms as a list inside a property grid drop-down. Clicking an item asks the
 * editor service to close the drop-down, and CurrentResource carries the selection in and out.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace TemplateTool.Export
{
	/// <summary>
	/// Drop-down list of the XSL transforms an export can use; choosing one closes the list.
	/// </summary>
	public class ResourceSelectorView : UserControl
	{
		private readonly ListBox resources = new ListBox();

		public ResourceSelectorView(List<XslTransformInfo> resourceNames, ResourceSelectorPresenter presenter)
		{
			resources.Dock = DockStyle.Fill;
			resources.Items.AddRange(resourceNames.ToArray());
			resources.Click += delegate
			{
				// The editor service is set from outside; while it is null, a click only selects
				// an item.
				if (EditorService != null)
				{
					EditorService.CloseDropDown();
				}
			};
			Controls.Add(resources);
			Height = 120;
		}

		public IWindowsFormsEditorService EditorService { get; set; }

		public XslTransformInfo CurrentResource
		{
			get { return (XslTransformInfo)resources.SelectedItem; }
			set { resources.SelectedItem = value; }
		}
	}
}
