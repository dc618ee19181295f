using System;
using WeifenLuo.WinFormsUI.Docking;

namespace TemplateTool
{
	/// <summary>
	/// Tool window with the properties of the node, archetype or object chosen in another window.
	/// </summary>
	public class dockedTemplateNodeProperties : DockContent, ITemplateToolWindow
	{
		private readonly System.Windows.Forms.PropertyGrid propertyGrid = new System.Windows.Forms.PropertyGrid();

		public dockedTemplateNodeProperties()
		{
			propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			Controls.Add(propertyGrid);
			TabText = Text = InternationalisationText.TemplateNodeProperties;
		}

		public System.Windows.Forms.PropertyGrid PropertyGrid
		{
			get { return propertyGrid; }
		}

		/// <summary>
		/// Shows the properties of a template node through NodeProperties, of anything else as
		/// they are.
		/// </summary>
		public void DisplayObjectProperties(object propertyObject)
		{
			TreeEhrNode node = propertyObject as TreeEhrNode;
			if (node != null && node.EhrObject != null)
			{
				NodeProperties nodeProperties = new NodeProperties();
				nodeProperties.NodePropertyGrid = this;
				nodeProperties.CurrentNode = node;
				propertyGrid.SelectedObject = nodeProperties;
			}
			else
			{
				propertyGrid.SelectedObject = propertyObject;
			}
		}

		public void Reset()
		{
			propertyGrid.SelectedObject = null;
		}

		#region ITemplateToolWindow

		public event ErrorsToDisplay DisplayErrors;
		public event WindowEdited IsDirtyChanged;

		public dockedFormType WindowType
		{
			get { return dockedFormType.Properties; }
		}

		public WindowsManager WindowsManager { get; set; }

		/// <summary>
		/// The window holds no file: it is never dirty or new, and every file operation reports
		/// false.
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
			get { return string.Empty; }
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

		public void ShowDefault(DockPanel dockPanelTemplateTool)
		{
			Show(dockPanelTemplateTool, DockState.DockRight);
		}

		#endregion
	}
}
