using System;
using System.Collections.Generic;
using System.ComponentModel;
using EhrClasses;
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_types.Constraints;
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
		/// Shows the properties of a template node through NodeProperties, the template's own
		/// (name, purpose, description …) for its metadata nodes, of anything else as they are.
		/// </summary>
		public void DisplayObjectProperties(object propertyObject)
		{
			TreeEhrNode node = propertyObject as TreeEhrNode;
			if (node != null && node.EhrObject != null)
			{
				NodeProperties nodeProperties = new NodeProperties();
				nodeProperties.NodePropertyGrid = this;
				nodeProperties.CurrentNode = node;
				nodeProperties.Node_Class = openEhrClass.GetClassType(node.EhrTypeAsString()).ToString();
				// An archetype's root shows its archetype id, any other node its path.
				nodeProperties.Path = node.EhrObject.IsArchetyped ? "[" + node.EhrObject.ArchetypeID + "]" : node.ArchetypePath();
				propertyGrid.SelectedObject = new npCustomTypeDescriptor(nodeProperties, NodePropertiesFor(node, nodeProperties));
			}
			else if (node != null && node.EhrNodeType == TreeEhrNode.EhrType.MetaData)
			{
				propertyGrid.SelectedObject = new TemplateMetaData(((templateDisplay)node.TreeView.Parent).Template, node);
			}
			else
			{
				propertyGrid.SelectedObject = propertyObject;
			}
		}

		/// <summary>
		/// The rows a node shows: what every node has, and what its class has (the value of an
		/// element, by its data type; the timing of an event; the subject of an entry).
		/// </summary>
		private static PropertyDescriptorCollection NodePropertiesFor(TreeEhrNode node, NodeProperties nodeProperties)
		{
			List<string> names = new List<string> { "IsArchetyped", "Node_Class", "Path", "Description", "Annotation", "Cardinality", "ItemName", "ConditionalStatement", "NameValueSet", "NameTerminologyValueSet" };
			if (node.EhrObject is ELEMENT)
			{
				names.AddRange(new[] { "DataType", "Value", "NullFlavor" });
				switch (node.TemplateDataValueTyped.DataConstraint.DataConstraintType)
				{
					case CONSTRAINT.ConstraintType.TEXT:
					case CONSTRAINT.ConstraintType.CODED_TEXT:
						names.AddRange(new[] { "ListValueSet", "ValueFromList", "LimitToList", "AllowTerminologyLookUp", "TerminologyValueSet" });
						break;
					case CONSTRAINT.ConstraintType.ORDINAL:
						names.AddRange(new[] { "ListValueSet", "ValueFromList" });
						break;
					// a quantity's or duration's range is its unit's, edited with the units
					case CONSTRAINT.ConstraintType.QUANTITY:
					case CONSTRAINT.ConstraintType.DURATION:
						names.Add("ValueUnits");
						break;
					// NumericRange builds a range for a count, not for a proportion
					case CONSTRAINT.ConstraintType.COUNT:
						names.Add("NumericRange");
						break;
					case CONSTRAINT.ConstraintType.PARSABLE:
						names.Add("Formalism");
						break;
					case CONSTRAINT.ConstraintType.MULTIPLE:
						names.Add("MultipleValue");
						break;
				}
			}
			else if (node.EhrObject is EVENT)
			{
				names.AddRange(new[] { "EventType", "Offset", "Width", "MathFunctions" });
			}
			else if (node.EhrObject is ENTRY)
			{
				names.Add("DataSubjects");
			}
			PropertyDescriptorCollection all = TypeDescriptor.GetProperties(nodeProperties);
			PropertyDescriptorCollection shown = new PropertyDescriptorCollection(null);
			foreach (string name in names)
			{
				// Mono's grid files a row under any row labelled as its category (the name of a
				// node under "Name"), losing both: such a row is labelled by its property's name.
				PropertyDescriptor property = all[name];
				shown.Add(property.DisplayName == property.Category ? TypeDescriptor.CreateProperty(typeof(NodeProperties), property, new DisplayNameAttribute(property.Name)) : property);
			}
			return shown;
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
