using System;
using WeifenLuo.WinFormsUI.Docking;

namespace TemplateTool.Mapping
{
	/// <summary>
	/// Tool window with the tables and columns of a mapping input file (.xml), dragged onto a map.
	/// </summary>
	public class MappingInputForm : DockContent, ITemplateToolWindow
	{
		private readonly System.Windows.Forms.TreeView tvInput = new System.Windows.Forms.TreeView();
		private string fileName = string.Empty;

		public delegate void BeginDragHandler(object sender, EventArgs e);

		public event BeginDragHandler BeginDrag;

		public MappingInputForm()
		{
			tvInput.Dock = System.Windows.Forms.DockStyle.Fill;
			// a dropped node's full path is its XPath
			tvInput.PathSeparator = "/";
			tvInput.ItemDrag += delegate(object sender, System.Windows.Forms.ItemDragEventArgs e)
			{
				if (BeginDrag != null)
				{
					BeginDrag(this, e);
				}
				tvInput.DoDragDrop(e.Item, System.Windows.Forms.DragDropEffects.Copy);
			};
			Controls.Add(tvInput);
			TabText = Text = "[]";
		}

		#region ITemplateToolWindow

		public event ErrorsToDisplay DisplayErrors;
		public event WindowEdited IsDirtyChanged;

		public dockedFormType WindowType
		{
			get { return dockedFormType.MapInput; }
		}

		public WindowsManager WindowsManager { get; set; }

		/// <summary>
		/// The input is only read: it is never dirty and is not saved.
		/// </summary>
		public bool IsDirty
		{
			get { return false; }
		}

		public bool IsNew
		{
			get { return fileName.Length == 0; }
		}

		public bool SingleInstanceOnly
		{
			get { return true; }
		}

		public string FileName
		{
			get { return fileName; }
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
			using (System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog())
			{
				dialog.Filter = InternationalisationText.MappingInputFileFilter;
				return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && OpenFile(dialog.FileName);
			}
		}

		/// <summary>
		/// Shows the elements and attributes of the input file as a tree, whose nodes are dragged onto a map.
		/// </summary>
		public bool OpenFile(string fileName)
		{
			System.Xml.XmlDocument document = new System.Xml.XmlDocument();
			document.Load(fileName);
			tvInput.Nodes.Clear();
			AddElement(tvInput.Nodes, document.DocumentElement, fileName);
			tvInput.ExpandAll();
			this.fileName = fileName;
			TabText = string.Format("[{0}]", System.IO.Path.GetFileName(fileName));
			return true;
		}

		/// <summary>
		/// A node holding a value (an element's text, an attribute) reads "name = value": a drop
		/// onto the map's Input column keeps its path up to the " =".
		/// </summary>
		private static void AddElement(System.Windows.Forms.TreeNodeCollection nodes, System.Xml.XmlElement element, string fileName)
		{
			bool holdsValue = element.SelectSingleNode("*") == null && element.InnerText.Length > 0;
			TreeXmlNode node = new TreeXmlNode(holdsValue ? string.Format("{0} = {1}", element.LocalName, element.InnerText) : element.LocalName, fileName);
			nodes.Add(node);
			foreach (System.Xml.XmlAttribute attribute in element.Attributes)
			{
				node.Nodes.Add(new TreeXmlNode(string.Format("@{0} = {1}", attribute.LocalName, attribute.Value), fileName));
			}
			foreach (System.Xml.XmlNode child in element.ChildNodes)
			{
				System.Xml.XmlElement childElement = child as System.Xml.XmlElement;
				if (childElement != null)
				{
					AddElement(node.Nodes, childElement, fileName);
				}
			}
		}

		public void ShowDefault(DockPanel dockPanelTemplateTool)
		{
			Show(dockPanelTemplateTool, DockState.DockLeft);
		}

		#endregion
	}
}
