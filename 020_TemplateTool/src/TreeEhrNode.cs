/*
 * Wraps one item of a template being designed as a Windows Forms tree node. The item can be an
 * openEHR locatable object, a slot, an event context, metadata or an RM attribute. The
 * constructors record the node kind, choose an icon and gather slots. The EhrObject setter copies
 * the archetype's occurrences into the node's own occurrence fields and clones an element's data
 * value, so later template edits can be compared with the archetype. Lazily built ListValueItem
 * lists hold the template's checked, unchecked and added choices: names, values, units, null
 * flavours, subjects, event types and aggregations. TemplateDataValue turns those choices back
 * into a constrained data value, Updated reports whether any differ from the archetype, and the
 * path methods build EHR, archetype and template paths by recursing up the parent chain. Several
 * setters mark the owning templateDisplay dirty, so they need the node to sit in a TreeView whose
 * parent is a templateDisplay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DesignByContract;
using EhrClasses;
using EhrClasses.openEHR;
using EhrClasses.openEHR.Common;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_structures.Constraints;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Data_types.Constraints;
using EhrReaders.Template;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using static TemplateTool.TemplateDesigner;
using TemplateTool.Annotations;
using TemplateTool.Internationalisation;
using TemplateTool.RMAttributes;
using templateEhrTerminology=openEHRTerminologySupport.openEhrTerminology;
using System.Data;
using EVENT_CONTEXT = EhrClasses.openEHR.EVENT_CONTEXT;
using ELEMENT = EhrClasses.ELEMENT;
using COMPOSITION = EhrClasses.COMPOSITION;
using ACTION = EhrClasses.openEHR.ACTION;
using SECTION = EhrClasses.SECTION;
using ITEM = EhrClasses.ITEM;
using ITEM_STRUCTURE = EhrClasses.openEHR.Data_structures.ITEM_STRUCTURE;
using CLUSTER = EhrClasses.CLUSTER;

namespace TemplateTool
{
	public class TreeEhrNode : TreeNode
	{
		/// <summary>
		/// The wrapped archetype object. It is assigned through EhrObject, which reads its
		/// occurrences and name, and it stays null for nodes built from text, slots or an event
		/// context.
		/// </summary>
		private EHR_OBJECT _ehr_object;		
		/// <summary>
		/// Only event-context nodes set this. It supplies the path part in EhrPath and PathPrefix
		/// when there is no wrapped object.
		/// </summary>
		private EVENT_CONTEXT _context;
		protected EhrType _ehr_type = EhrType.Locatable;
		/// <summary>
		/// Only Normal counts as Enabled. SetChildNodesState pushes FromTemplate or Orphan down the
		/// subtree.
		/// </summary>
		private NodeState _nodeState = NodeState.Normal;
		private ValueConstraintProperty valueConstraint = null;
				
		/// <summary>
		/// Set by SetCloned and never cleared. A cloned node always reports Updated.
		/// </summary>
		private bool _cloned = false;

		/// <summary>
		/// The node this one was cloned from. AllowedCloneNames uses its name list and the texts of
		/// its clones.
		/// </summary>
		public TreeEhrNode ClonedParent = null;
		public List<RMAttributeNode> rmAttributeNodes = new List<RMAttributeNode>();
		public List<TreeEhrNode> ClonedChildren = new List<TreeEhrNode>();
		/// <summary>
		/// The image chosen by SetImageIndexAndSlots, kept so the image can be put back after a
		/// temporary change.
		/// </summary>
		private int _base_image_index;
		private bool _hideOnForm = false;

		/// <summary>
		/// Added to ImageIndex to give SelectedImageIndex. For example, image 20 with the default
		/// 27 gives selected image 47, while some node kinds use 0 or 1 instead.
		/// </summary>
		private int _selected_offset = 27;
		/// <summary>
		/// Cache for TemplateDataValueTyped when a single type is picked from a multiple
		/// constraint. It is reused while the picked type stays the same, so edits to it survive
		/// repeated reads.
		/// </summary>
		private DATA_VALUE typedDataValue;
		/// <summary>
		/// The template's own copy of the element's archetype value, made by the EhrObject setter.
		/// For MULTIPLE constraints it is a bare DATA_VALUE around the constraint.
		/// </summary>
		private DATA_VALUE _templateDataValue = null;
		/// <summary>
		/// Holds iSlot objects. Slot nodes use them for capacity and archetype checks, and
		/// container nodes use them to build their slot children.
		/// </summary>
		private ArrayList _slots = new ArrayList();
		
		/// <summary>
		/// The attribute path of a slot node, for example "/items" or "/items[id]". getSlotNode
		/// sets it, and ArchetypePath and PathPrefix read it.
		/// </summary>
		private string _path = "";
		/// <summary>
		/// A template override for the name constraint's query. Null or empty falls back to the
		/// archetype's value in NameConstraintQueryID.
		/// </summary>
		private string _name_constraint_query_id = null;
		private string _name_constraint_terminology_id = null;
		private string nameConstraintLanguageId;

		/// <summary>
		/// True only while DataConstraintQueryID holds a non-empty value set by the template, not
		/// one copied from the archetype.
		/// </summary>
		private bool _data_constraint_in_template = false;
		private string _data_constraint_query_id = null;
		private string _data_constraint_terminology_id = null;
		private string dataConstraintLanguageId = null;
		
		private bool _limitToList = true;
		private bool _allowTerminologyLookUp = true;
		/// <summary>
		/// The archetype's text constraint type, saved by the EhrObject setter so that clearing a
		/// template query can restore it.
		/// </summary>
		private CONSTRAINT_TEXT.TextConstraintType archetypeTextConstraintType;
		/// <summary>
		/// Set when the template copy of the data value raises ValueChanged. The EhrObject setter
		/// resets it.
		/// </summary>
		private bool _data_value_updated = false;
        /// <summary>
        /// True while the unit list comes from the archetype, where each unit starts checked and
        /// unchecking counts as a change. AddQuantityConstraints sets it false when units come from
        /// the terminology table, where each starts unchecked and checking counts as a change.
        /// </summary>
        private bool _unitsExclusive = true;
        /// <summary>
        /// -1 means not set: MaxOccurs then reads 1 and MinOccurs reads 0. These fields start as
        /// the archetype's occurrences and then hold the template's values.
        /// </summary>
        private int _max_occurs = -1;
		private int _min_occurs = -1;
		
		/// <summary>
		/// The template item name. It stays empty while the name equals the archetype meaning, and
		/// a non-empty value makes the node Updated.
		/// </summary>
		private string _name = "";
		
		private string _value = "";
        private string _annotation = "";

		private string _templateID = null;		
        private condition _condition;
        private List<ListValueItem> _listValueItems;
        private List<ListValueItem> _listNameValues;
        private List<ListValueItem> _listNullFlavours;
        private List<ListValueItem> _listSubjects;
		private List<ListValueItem> _listValueTypes;
		private List<ListValueItem> _listUnits;
		/// <summary>
		/// Built lazily by TemplateEventTypes and TemplateEventMathAggregations. Null means not yet
		/// built.
		/// </summary>
		private List<ListValueItem> _eventTypes = null;
		private List<ListValueItem> _eventMathAggregations = null;
		/// <summary>
		/// Event offset and width set by the template. They only count when the archetype does not
		/// already fix them.
		/// </summary>
		private DV_DURATION templateEventOffset = null;
		private DV_DURATION templateEventWidth = null;
		/// <summary>
		/// Built lazily by TemplateNumericConstraint for count elements. It stays null for other
		/// nodes.
		/// </summary>
		private AbstractNumericConstraint _numericRange;

		/// <summary>
		/// False means the template leaves the upper occurrence bound open, which
		/// BuildConstraintString writes as "*".
		/// </summary>
		private bool _has_max_occurs = false;

		public ValueConstraintProperty ValueConstraint
		{
			get { return valueConstraint; }
			set { valueConstraint = value; }
		}

		#region Cloning

		/// <summary>
		/// Only locatable nodes with a parent can be cloned. Under an open upper bound, cloning is
		/// allowed unless the parent is a slot with no free place for this archetype. Under a
		/// bounded template, the archetype's own maximum is compared with the number of siblings
		/// that share this node id. For example, a maximum of 3 with two matching siblings returns
		/// true, and a maximum of 1 returns false.
		/// </summary>
		public bool Cloneable
		{
			get
			{
				if (Parent != null && EhrNodeType == EhrType.Locatable)
				{

					if (HasMaxOccurs == false)
						return (Parent as TreeEhrNode).EhrNodeType != EhrType.Slot || (Parent as TreeEhrNode).HasSlotForArchetype(((Archetyped)EhrObject).ArchetypeID.Value);

					// This reads the archetype object's occurrences, not the template's MaxOccurs.
					// An archetype with no upper bound is therefore cloneable here even when the
					// template sets one.
					if (_ehr_object.Occurrences.HasMaxVal == true)
					{
						if (_ehr_object.Occurrences.MaxVal > 1)
						{
							int maxNoOfNodes = _ehr_object.Occurrences.MaxVal;
							int noOfNodes = 0;

							// The count includes this node itself, since it shares its own node
							// id.
							foreach (TreeEhrNode siblingNode in Parent.Nodes)
							{
								if (siblingNode.EhrObject != null && siblingNode.EhrObject.NodeID == EhrObject.NodeID)
								{
									noOfNodes++;
								}
							}

							if (maxNoOfNodes > noOfNodes) return true;
						}
					}
					else
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// For subclasses. It sets no node kind, image or slots, so the subclass must do that
		/// itself.
		/// </summary>
		protected TreeEhrNode(string text) : base(text)
		{
		}

		/// <summary>
		/// Used for slot, metadata and RM attribute nodes that carry no archetype object. The image
		/// is chosen from the node kind alone.
		/// </summary>
		public TreeEhrNode(string Text, EhrType a_type) : base(Text)
		{
			_ehr_type = a_type;
			SetImageIndexAndSlots();
		}

		public TreeEhrNode(iSlot a_slot, string a_name) : base(a_name)
		{
			_ehr_type = EhrType.Slot;
			AddSlot(a_slot);
			SetImageIndexAndSlots();
		}
		
		/// <summary>
		/// An event context is fixed at 0..1 occurrences, and the node text is always "context".
		/// </summary>
		public TreeEhrNode(EVENT_CONTEXT a_context) : base("context")
		{
			_ehr_type = EhrType.EventContext;
			_context = a_context;
			_max_occurs = 1;
			_min_occurs = 0;
			_has_max_occurs = true;
			SetImageIndexAndSlots();
		}
		
		/// <summary>
		/// EhrObject must be assigned before SetImageIndexAndSlots, because the image and slot
		/// choice read the object's runtime type. An element with a multiple constraint also gets a
		/// MultipleValueConstraintProperty holding the archetype constraint. RM attribute nodes are
		/// added last.
		/// </summary>
		public TreeEhrNode(EHR_OBJECT obj) : base(obj == null || obj.Name == null ? string.Empty : obj.Name.Text)
		{
			_ehr_type = EhrType.Locatable;
			EhrObject = obj;
			SetImageIndexAndSlots();
			ELEMENT e = obj as ELEMENT;
			if(e != null && e.DataValue.DataConstraint is CONSTRAINT_MULTIPLE)
			{
				ValueConstraint = new MultipleValueConstraintProperty();
				valueConstraint.ArchetypeConstraint = e.DataValue.DataConstraint;
			}


			AddRMAttributes();
		}

        /// <summary>
        /// Collects the RM attributes of the object's runtime class, sorted case-insensitively by
        /// full name, as RMAttributeNode entries. ELEMENT.value is not listed itself; it is
        /// replaced by the attributes of the element's actual data value type.
        /// </summary>
        private void AddRMAttributes()
        {
            Check.Require(EhrObject != null, "EhrObject must not be null.");
            string a_class_name = EhrObject.GetType().Name;

           IOrderedEnumerable<RMAttribute> attrs = OpenEHR.GetAttributes(a_class_name)
                         .OrderBy(a => a.FullName, StringComparer.OrdinalIgnoreCase);

            foreach (RMAttribute attr in attrs)
            {
                if (attr.FullName == "ELEMENT.value")
                {
                    AddElementValueAttributes();
                    continue;
                }
                
                RMAttributeNode n = new RMAttributeNode(attr, this);
                rmAttributeNodes.Add(n);
            }
        }

        /// <summary>
        /// Adds one ElementValueRMAttributeNode per attribute of the element's data value class,
        /// sorted by short name. Non-elements add nothing.
        /// </summary>
        private void AddElementValueAttributes()
        {
            ELEMENT e = EhrObject as ELEMENT;
            if(e == null)
                return;		

            IOrderedEnumerable<RMAttribute> attrs = OpenEHR.GetAttributes(DataValueHelper.ClassType(e.DataValue))
                         .OrderBy(a => a.Name, StringComparer.OrdinalIgnoreCase);

            foreach (RMAttribute attr in attrs)
            {
                var n = new ElementValueRMAttributeNode(attr, DataValueHelper.ClassTypeName(e.DataValue), this);
                rmAttributeNodes.Add(n);
            }
        }

		public void SetCloned()
		{
			_cloned = true;
		}
		
        /// <summary>
        /// A clone may use any name of the original's list, whatever its state. The original may
        /// use only its checked names. In both cases, texts already in use are removed. For
        /// example, if the original has checked names A, B and C and one clone is called B, the
        /// original gets A and C. Note that the original's own text is only excluded when asking
        /// from a clone.
        /// </summary>
        public IEnumerable<string> AllowedCloneNames
        {
			get 
			{ 
				var names = new List<string>();
				var usedNames = new List<string>();

				if (ClonedParent != null)
				{
					names.AddRange(from i in ClonedParent.TemplateNameValues select i.Value.ToString());

					usedNames.Add(ClonedParent.Text);
					usedNames.AddRange(from c in ClonedParent.ClonedChildren select c.Text);
				}
				else
				{
					names.AddRange(from i in TemplateNameValues where i.StateOfValue == ListValueItem.ValueState.Checked select  i.Value.ToString());

					usedNames.AddRange(from c in ClonedChildren select c.Text);
				}
				names.RemoveAll(n => usedNames.Contains(n));
				return names; 
			}
		}
		
		public bool IsCloned()
		{
			return _cloned;
		}

		#endregion

		#region State
		
		public bool Enabled
		{
			get 
			{ 
				return _nodeState == NodeState.Normal; 
			}
		}
		
		public NodeState State
        {
			get
            {
				return _nodeState;
			}
			set
            {
				_nodeState = value;
			}
		}
		
		#endregion
		
		#region Slots
		
		/// <summary>
		/// Chooses by runtime type name which objects can show slots. Each listed case passes the
		/// object to the private overload, and other types get no slot nodes.
		/// </summary>
		public void DisplaySlots()
		{
            if (EhrObject != null)
            {
                switch (EhrObject.GetType().Name)
                {
                    case "ACTION":
                        DisplaySlots((ACTION)EhrObject);
                        break;

                    case "COMPOSITION":
                        DisplaySlots((COMPOSITION)EhrObject);
                        break;

                    case "SECTION":
                        DisplaySlots((SECTION)EhrObject);
                        break;

                    case "ACTIVITY":
                        DisplaySlots((ACTIVITY)EhrObject);
                        break;

                    case "ITEM_TREE":
                    case "ITEM_LIST":
                    case "ITEM_SINGLE":
                    case "ITEM_TABLE":
                    case "CLUSTER":
                        DisplaySlots(EhrObject);
                        break;
                }
            }
        }

        /// <summary>
        /// Slots of activities and actions sit under "/description", those of compositions under
        /// "/content", and all others under "/items". Each slot is attached to the slot node
        /// getSlotNode returns, so several slots can end up on one node.
        /// </summary>
        private void DisplaySlots(EHR_OBJECT obj)
        {
            string path = "/items";
            if (obj is ACTIVITY | obj is ACTION)
                path = "/description";
            else if (obj is COMPOSITION)
                path = "/content";

            if (_slots.Count > 0)
            {
                foreach (iSlot slot in _slots)
                {
                    TreeEhrNode slotNode = getSlotNode(slot.InsertBefore, slot.SlotName, slot.NodeID, path);
                    slotNode._slots.Add(slot);
                }
            }
        }
		
        /// <summary>
        /// check the NodeID is null, or name is not null
        /// </summary>
        /// <param name="slotNodeID">NodeID of slot</param>
        /// <param name="slotName">Name of slot</param>
        /// <returns>true - if NodeID is null OR Name is not null
        /// <br />
        /// false - if NodeID is not null AND Name is null</returns>
        private bool NameIsNotNullIfHasId(string slotNodeID, string slotName)
        {
            // Holds the precondition of getSlotNode: a slot that has a node id must also have a
            // name.
            return string.IsNullOrEmpty(slotNodeID) | !string.IsNullOrEmpty(slotName);
        }

        /// <summary>
        /// Finds or creates the slot child for one slot. An unnamed slot is titled with the
        /// attribute name, for example "items" from "/items". A slot with an id gets the path
        /// "/items[id]". With no insert-before id, the node is appended, except that an unnamed
        /// slot reuses a trailing unnamed slot node so open slots merge. With an insert-before id,
        /// the node goes before the child whose node id matches.
        /// </summary>
        private TreeEhrNode getSlotNode(string nodeIdInsertBefore, string slotName, string slotNodeID, string path)
        {
            Check.Require(NameIsNotNullIfHasId(slotNodeID, slotName));

            bool adjustSlotName = true;

            if (string.IsNullOrEmpty(slotNodeID))
            {
                 adjustSlotName = false;
                 slotName = path.Substring(1);
			}
			else
			{
                path = string.Format("{0}[{1}]", path, slotNodeID);
			}
			
			var n = new TreeEhrNode(slotName, EhrType.Slot);				
			n._path = path;
			
			if (string.IsNullOrEmpty(nodeIdInsertBefore))
			{
				// Only unnamed slots merge. A slot with its own id always gets a node of its own.
				if (Nodes.Count > 0 && !adjustSlotName)
				{					
					var prev = (TreeEhrNode)LastNode;

					if (prev.IsSlot())
                    {
						var prevSlot = prev.Slots[0] as SLOT;
						if (string.IsNullOrEmpty(prevSlot.NodeID))
							return prev;
					}
				}
                Nodes.Add(n);
				return n;
			}
			
			foreach (TreeEhrNode child in Nodes)
			{
				if (!child.IsSlot())
				{
					if(child.EhrObject != null && child.EhrObject.NodeID == nodeIdInsertBefore)
					{
                        if (child.Index == 0)
                        {
                            Nodes.Insert(child.Index, n);
                            return n;
                        }
                        else
                        {
							var prev = (TreeEhrNode)Nodes[child.Index - 1];
							

                            // A new node goes in unless the node just before the target is an
                            // unnamed slot. In that case an unnamed slot reuses it, while a named
                            // slot still gets its own node.
                            if (prev == null || !prev.IsSlot() || prev.IsSlot() && !string.IsNullOrEmpty(prev.SlotId))
                            {
                                Nodes.Insert(child.Index, n);
                                return n;
                            }
                            else
                            {
                                if (adjustSlotName)
                                {
                                    Nodes.Insert(child.Index, n);
                                    return n;
                                }
                                else
                                {
                                    return prev;
                                }
                            }
                        }
                    }
				}
			}
			
			// When no child matches the insert-before id, the slot node is appended at the end.
			Nodes.Add(n);
			
			return n;
		}
		
		#endregion
		
		/// <summary>
		/// Picks the icon from the type string and collects slots from the object's containers.
		/// Item structures, clusters and sections keep only entries whose exact type is SLOT. A
		/// composition keeps every content slot. The base image is saved and the selected image is
		/// offset from it.
		/// </summary>
		private void SetImageIndexAndSlots()
		{	
			switch (EhrTypeAsString())
			{
				case "ehrclasses.openehr.observation":
					ImageIndex = 20;
					break;
				case "ehrclasses.openehr.action":
					ImageIndex = 17;
					// An action description that is still a StructureSlot becomes one of this
					// node's slots. If it has no name, it is given the localized "description"
					// text first, so the slot node has a title.
					if(((ACTION)_ehr_object).Description != null && ((ACTION)_ehr_object).Description.GetType().ToString().ToLowerInvariant() == "ehrclasses.openehr.data_structures.structureslot")
					{
						if(((ACTION)_ehr_object).Description.Name == null)
							((ACTION)_ehr_object).Description.Name = new DV_TEXT(InternationalisationText.Description.ToLower());
						_slots.Add(((ACTION)_ehr_object).Description);
					}
					break;
				case "ehrclasses.openehr.evaluation":
					ImageIndex = 18;
					break;
				case "ehrclasses.openehr.admin_entry":
					ImageIndex = 82;
					_selected_offset = 0;
					break;
				case "ehrclasses.openehr.instruction":
					ImageIndex = 19;
					break;
				case "ehrclasses.openehr.data_structures.history":
					ImageIndex = 23;
					break;
				case "ehrclasses.openehr.data_structures.point_event":
					ImageIndex = 14;
					break;
				case "ehrclasses.openehr.data_structures.interval_event":
					ImageIndex = 15;
					break;
				case "ehrclasses.openehr.activity":
					ImageIndex = 25;
					if (((ACTIVITY)_ehr_object).Description.GetType().ToString().ToLowerInvariant() == "ehrclasses.openehr.data_structures.structureslot")
					{
						if(((ACTIVITY)_ehr_object).Description.Name == null)
							((ACTIVITY)_ehr_object).Description.Name = new DV_TEXT("Activity");
						_slots.Add(((ACTIVITY)_ehr_object).Description);
					}
					break;
				case "ehrclasses.openehr.data_structures.item_list":
				case "ehrclasses.openehr.data_structures.item_single":
				case "ehrclasses.openehr.data_structures.item_table":
				case "ehrclasses.openehr.data_structures.item_tree":
					foreach(object slot in ((ITEM_STRUCTURE)_ehr_object).Items.Slots)
					{
						if(slot.GetType() == typeof(SLOT))
							_slots.Add(slot);
					}
					ImageIndex = 22;
					break;
				case "ehrclasses.element":
					ImageIndex = ImageIndexForConstraint(((ELEMENT)_ehr_object).DataValue.DataConstraint);
					// The identifier and parsable images returned by ImageIndexForConstraint use a
					// selected offset of 1 instead of 27.
					if ((ImageIndex == 84) || (ImageIndex == 88))
						_selected_offset = 1;
					break;
				case "ehrclasses.cluster":
					foreach(object slot in ((CLUSTER)_ehr_object).Items.Slots)
					{
						if(slot.GetType() == typeof(SLOT))
							_slots.Add(slot);
					}
					ImageIndex = 2;
					break;
				case "ehrclasses.openehr.data_structures.structureslot":
				case "ehrclasses.slot":
					ImageIndex = 16;
					break;
				case "ehrclasses.section":
					ImageIndex = 21;
					foreach(object slot in ((SECTION)_ehr_object).Items.Slots)
					{
						if(slot.GetType() == typeof(SLOT))
							_slots.Add(slot);
					}
					// A section with no explicit SLOT whose items cardinality has no upper bound
					// gets an empty SLOT, so content can still be inserted. Compositions without
					// slots get one the same way.
					if(_slots.Count == 0 & !((EhrClasses.openEHR.Data_structures.Constraints.Occurrences)(((SECTION)_ehr_object).Items.Cardinality)).HasMaxVal)
						_slots.Add(new SLOT());
					break;
				case "ehrclasses.composition":
					ImageIndex = 24;
					for (int i = 0; i < ((COMPOSITION)_ehr_object).Content.Slots.Count; i++)
					{
						_slots.Add(((COMPOSITION)_ehr_object).Content.Slots[i]);
					}
					if(((COMPOSITION)_ehr_object).Content.Slots.Count == 0)
						_slots.Add(new SLOT());
					break;
				case "ehrclasses.openehr.event_context":
					ImageIndex = 26;
					break;
                case "template_metadata":
                    ImageIndex = 81;
                    _selected_offset = 0;
                    break;
                case "instruction.timing":
                    ImageIndex = 83;
                    _selected_offset = 0;
                    break;
				default:
					ImageIndex = 0;
					break;
			}
			_base_image_index = ImageIndex;
			SelectedImageIndex = ImageIndex + _selected_offset;
		}

		/// <summary>
		/// Maps a constraint type to an image index. TEXT and TERMSET share one image, and any
		/// unlisted type, such as ANY, returns 0.
		/// </summary>
		public static int ImageIndexForConstraint(CONSTRAINT constraint)
        { 
			switch(constraint.DataConstraintType)
            {
			    case CONSTRAINT.ConstraintType.TEXT:
			        return 11;
			    case CONSTRAINT.ConstraintType.QUANTITY:
			        return 9;
			    case CONSTRAINT.ConstraintType.COUNT:
			        return 3;
			    case CONSTRAINT.ConstraintType.INTERVAL:
			        return 6;
			    case CONSTRAINT.ConstraintType.DURATION:
			        return 5;
			    case CONSTRAINT.ConstraintType.ORDINAL:
			        return 8;
			    case CONSTRAINT.ConstraintType.DATE_TIME:
			        return 4;
				case CONSTRAINT.ConstraintType.BOOLEAN:
					return 12;
				case CONSTRAINT.ConstraintType.MULTIMEDIA:
					return 7;
				case CONSTRAINT.ConstraintType.URI:
					return 13;
			    case CONSTRAINT.ConstraintType.MULTIPLE:
			        return 1;
			    case CONSTRAINT.ConstraintType.PROPORTION:
			        return 10;
			    case CONSTRAINT.ConstraintType.TERMSET:
			        return 11;
			    case CONSTRAINT.ConstraintType.IDENTIFIER:
			        return 84;
				case CONSTRAINT.ConstraintType.PARSABLE:
					return 88;
                default:
                    break;
            }

			return 0;
		}
		
		public bool HideOnForm{
			get{return _hideOnForm;}
			set{_hideOnForm = value;}
		}
		
		/// <summary>
		/// Gives the value the template actually edits. A bare DATA_VALUE or multiple constraint
		/// narrowed to one allowed type yields a fresh empty value of that type. For example, a
		/// choice of QUANTITY and COUNT with COUNT unchecked gives a new DV_QUANTITY. Without a
		/// narrowing, the raw template copy is returned. Any other value is returned as the
		/// template copy.
		/// </summary>
		public DATA_VALUE TemplateDataValueTyped
		{
			get{							
				if(_templateDataValue == null)
					return null;
				
				if(_templateDataValue.GetType() == (typeof(DATA_VALUE)) |  _templateDataValue.DataConstraint is CONSTRAINT_MULTIPLE)
				{
					// When TemplateAllowedTypes is built for the first time, it calls back into
					// this getter with its list still empty. SingleDataType is then false and the
					// raw value is returned, which avoids endless recursion.
					if (SingleDataType())
					{
						// Starts from the archetype's own constraint type. The first checked
						// allowed type replaces it.
						CONSTRAINT.ConstraintType type = _templateDataValue.DataConstraint.DataConstraintType;
						
						foreach (ListValueItem dataType in TemplateAllowedTypes)
						{
							if (dataType.StateOfValue == ListValueItem.ValueState.Checked)
							{
								type = ((ConstraintTypeWithDescription)dataType.Value).ConstraintType;
								break;
							}
						}
						
						if (typedDataValue != null && typedDataValue.DataConstraint.DataConstraintType == type)
							return typedDataValue;
						
						switch(type)
	        			{
    					    case CONSTRAINT.ConstraintType.BOOLEAN:
	                        	typedDataValue = new DV_BOOLEAN(new CONSTRAINT_BOOLEAN());
	                    		break;
	        			    case CONSTRAINT.ConstraintType.TERMSET:
    					        // For TERMSET, the text constraint of the matching choice in the
    					        // multiple constraint is reused so its terms are kept. When none
    					        // is found, a query-only text constraint is used.
    					        CONSTRAINT_MULTIPLE constraint = _templateDataValue.DataConstraint as CONSTRAINT_MULTIPLE;
						        CONSTRAINT_TEXT ct = null;
						        if(constraint != null)
						        {
						            foreach(DATA_VALUE dv in constraint.AllowedDataValues())
						            {
						                if(dv.DataConstraint.DataConstraintType == type)
                                        {
                                            ct = dv.DataConstraint as CONSTRAINT_TEXT;
						                    break;
						                }
						            }
						        }

                                if (ct != null)
                                    typedDataValue = new DV_CODED_TEXT(ct);
                                else
                                    typedDataValue = new DV_CODED_TEXT(new CONSTRAINT_TEXT(CONSTRAINT_TEXT.TextConstraintType.QueryOnly));
	                    		
                                break;
                            case CONSTRAINT.ConstraintType.COUNT:
	                        	typedDataValue = new DV_COUNT(new CONSTRAINT_COUNT());
	                       		break;
		        			case CONSTRAINT.ConstraintType.DATE_TIME:
 		    	            	typedDataValue = new DV_DATE_TIME(new CONSTRAINT_DATE_TIME());
                                break;
        			    	case CONSTRAINT.ConstraintType.DURATION:
	                        	typedDataValue = new DV_DURATION(new CONSTRAINT_DURATION());
                                break;
							case CONSTRAINT.ConstraintType.IDENTIFIER:
	                        	typedDataValue = new DV_IDENTIFIER(new CONSTRAINT_IDENTIFIER());
	                        	break;
							case CONSTRAINT.ConstraintType.MULTIMEDIA:
	                        	typedDataValue = new DV_MULTIMEDIA(new CONSTRAINT_MULTIMEDIA());
		                        break;
		        			case CONSTRAINT.ConstraintType.ORDINAL:
		        			    typedDataValue = new DV_ORDINAL(new CONSTRAINT_ORDINAL());		        				
		        			    break;
		        			case CONSTRAINT.ConstraintType.PROPORTION:
		        			    typedDataValue = new DV_PROPORTION(new CONSTRAINT_PROPORTION());
		        			    break;
        			    	case CONSTRAINT.ConstraintType.QUANTITY:
	                    		typedDataValue = new DV_QUANTITY(new CONSTRAINT_QUANTITY());
		                    	break;
		        			case CONSTRAINT.ConstraintType.TEXT:
		        			    typedDataValue = new DV_TEXT(new CONSTRAINT_TEXT(CONSTRAINT_TEXT.TextConstraintType.Unconstrained));
		        			    break;
							case CONSTRAINT.ConstraintType.URI:
	                    		typedDataValue = new DV_URI();
	                    		break;
							case CONSTRAINT.ConstraintType.PARSABLE:
	                    		typedDataValue = new DV_PARSABLE();
	                    		break;
						}	
					}
					else
						typedDataValue = _templateDataValue;
				}
				else
				{
					if (typedDataValue == null)
						typedDataValue = _templateDataValue;
				}

				return typedDataValue;
			}
			
		}
		
		/// <summary>
		/// On every read, the typed value's constraint is rewritten from the current template
		/// lists, so callers always see the latest choices. Text values take the checked or added
		/// list values. Ordinals get a fresh constraint filled from the same list. Quantities,
		/// durations and counts are rebuilt from units and ranges as shown below.
		/// </summary>
		public DATA_VALUE TemplateDataValue
		{
			get
			{				
				DATA_VALUE dv = TemplateDataValueTyped;
				
				if(dv is DV_CODED_TEXT | dv is DV_TEXT)
					((CONSTRAINT_TEXT)dv.DataConstraint).AllowedValues = TemplateConstrainedListValues;				
				else if (dv is DV_ORDINAL)
				{
				    ((DV_ORDINAL)dv).DataConstraint = new CONSTRAINT_ORDINAL();
				    ((CONSTRAINT_ORDINAL)dv.DataConstraint).AllowableValues.AddRange(TemplateConstrainedListValues);
				}
				else if(dv is DV_PARSABLE)
				{
					DV_PARSABLE dvp = dv as DV_PARSABLE;
					Check.Require(dvp != null, "parsable must not be null");					
					// Parsable list values replace the existing list on each read of this
					// property.
					ArrayList listValues = TemplateConstrainedListValues;
					dvp.DataConstraint.List.Clear();
					foreach(string s in listValues)
					{
						dvp.DataConstraint.List.Add(s);
					}
				}
				else if (dv is DV_QUANTITY)
				{					
					DV_QUANTITY quantity = (DV_QUANTITY)dv;
					// The archetype's own quantity supplies the physical property. If the
					// element's value is not a quantity, the typed value itself is used.
					DV_QUANTITY origQuantity = ((ELEMENT)EhrObject).DataValue as DV_QUANTITY ?? quantity;
					
					
					ArrayList constrainedUnits = TemplateConstrainedUnits;

					// The template quantity is rebuilt from the units checked or added in the
					// template.
					quantity.DataConstraint = new CONSTRAINT_QUANTITY { PhysicalProperty = origQuantity.DataConstraint.PhysicalProperty };
					
					foreach(string unitName in constrainedUnits)
					{
                        // A unit name is added only once, so a repeated name in the checked list
                        // leaves the first entry in place.
                        if (!quantity.DataConstraint.AllowedUnits.ContainsKey(unitName))
						{
							CONSTRAINT_QUANTITY_UNIT ct = new CONSTRAINT_QUANTITY_UNIT();
							
							foreach(ListValueItem lvi in TemplateUnits)
							{
								NumberConstraint<double> nc = (NumberConstraint<double>)lvi.Value;

								if(nc.Unit == unitName)
								{									
									ct.Unit = nc.Unit;
									
									// The template range wins over the archetype range, and both
									// are passed as their string form to SetLimitsFromString.
									if(nc.HasTemplateConstraint())
									{
										ct.SetLimitsFromString(nc.TemplateRange.ToString());
									}
									else
									{
										ct.SetLimitsFromString(nc.ArchetypeRange.ToString());
									}
									break;
								}
							}
							
                            quantity.DataConstraint.AllowedUnits.Add(ct.Unit, ct);
						}
					}
				}
				else if (dv is DV_DURATION)
				{
					DV_DURATION duration = dv as DV_DURATION;
					// TemplateDurationPattern gives the pattern and, through range, the template
					// limits. For example, checked hours limited to 1..4, where the standard
					// character for hours is H, gives pattern "PTH" and range "PT1H..PT4H".
					duration.DataConstraint.Pattern = TemplateDurationPattern(out string range);
					
					if (range != string.Empty)
					{
						// "a..b" supplies both bounds, "<b" only the upper and ">a" only the
						// lower. The missing side stays an empty string. The range is applied when
						// either of the bounds that are present passes ValidRangeValue.
						int pos = range.IndexOf("..");
						bool setLower = false;
						bool setUpper = false;
						string lower = "";
						string upper = "";
						
						if (pos > -1)
						{
							setUpper = true;
							lower = range.Substring(0, pos);
							setLower = true;
							upper = range.Substring(pos + 2);
						}
						else if (range.StartsWith("<"))
						{
							setLower = true;
							upper = range.Substring(1);
						}
						else if (range.StartsWith(">"))
						{
							setUpper = true;
							lower = range.Substring(1);
						}
						
						if ((setUpper && duration.DataConstraint.ValidRangeValue(lower))
						  | (setLower && duration.DataConstraint.ValidRangeValue(upper)))
							duration.DataConstraint.SetRange(lower, upper, true, true);
					}
				}
				else if (dv is DV_COUNT)
				{
					DV_COUNT dvcount = dv as DV_COUNT;
					// A count keeps its archetype limits unless the template has set its own
					// range.
					if (HasNumericRange())
					{
                        var numberConstraint = (NumberConstraint<int>) TemplateNumericConstraint;
                        if (numberConstraint.HasTemplateConstraint())
						{
							dvcount.DataConstraint.SetLimitsFromString(numberConstraint.TemplateRange.ToString());
						}
					}
				}
				
				return dv;
			}
		}
		
		/// <summary>
		/// After this, TemplateDataValueTyped and TemplateDataValue return null until EhrObject is
		/// set again.
		/// </summary>
		public void ResetTemplateDataValue()
		{
			_templateDataValue = null;
		}
		
		/// <summary>
		/// Only an object whose exact type is ELEMENT returns a value. Subclasses and other node
		/// kinds return null.
		/// </summary>
		public DATA_VALUE DataValue
		{
			get
			{
				if((_ehr_object != null) && (_ehr_object.GetType() == typeof(ELEMENT)))
				{
					return ((ELEMENT)_ehr_object).DataValue;
				}
				return null;
			}
		}
		
        /// <summary>
        /// Needs the tree's parent control to be a templateDisplay; any other parent makes the cast
        /// throw.
        /// </summary>
        public string TemplateFileName()
        {
            templateDisplay td = (templateDisplay)TreeView.Parent;
            return td.FileName;
        }
		
		public bool NameConstraintQueryFromTemplate
		{
			get
			{
				// True only when the template has set its own name query.
				return _name_constraint_query_id != null && _name_constraint_query_id != string.Empty;
			}
		}
		
		/// <summary>
		/// The template's query id wins when non-empty. Otherwise the archetype name constraint's
		/// query id is used, and null if it has none.
		/// </summary>
		public string NameConstraintQueryID
		{
			get
			{
				if (_name_constraint_query_id != null && _name_constraint_query_id != string.Empty)
					return _name_constraint_query_id;
				
				if (_ehr_object.Name.DataConstraint.QueryId != null)
					return _ehr_object.Name.DataConstraint.QueryId;
				
				return null;
			}
			set
			{
				_name_constraint_query_id = value;
			}
		}
		
		public string NameConstraintTerminologyID
		{
			get
			{
				if (_name_constraint_terminology_id != null && _name_constraint_terminology_id != string.Empty)
					return _name_constraint_terminology_id;
				
				if (_ehr_object.Name.DataConstraint.TerminologyId != null)
					return _ehr_object.Name.DataConstraint.TerminologyId;
				
				return null;
			}
			set
			{
				_name_constraint_terminology_id = value;
			}
		}

		public string NameConstraintLanguageId
		{
			get
			{
				// An unset or empty language reads as en-GB.
				if (string.IsNullOrEmpty(nameConstraintLanguageId))
					return "en-GB";

				return nameConstraintLanguageId;
			}
			set
			{
				nameConstraintLanguageId = value;
			}
		}
		
		/// <summary>
		/// Applies only to elements whose value is exactly DV_CODED_TEXT or DV_TEXT, and only when
		/// both the query id and the terminology id are set.
		/// </summary>
		public bool HasDataConstraintQuery()
		{
			var e = _ehr_object as ELEMENT;
			return e != null && (e.DataValue.GetType() == typeof(DV_CODED_TEXT) || e.DataValue.GetType() == typeof(DV_TEXT))
				&& (_data_constraint_query_id != null && _data_constraint_terminology_id != null);
		}
		
		public bool DataConstraintQueryFromTemplate
		{
			get
			{
				return _data_constraint_in_template;
			}
		}
		
		/// <summary>
		/// The constraint of the typed value is read before any field changes. Clearing the value
		/// on a node that has a query restores the archetype's ids, or blanks them, and puts back
		/// the archetype text type. Setting a non-empty value marks the query as coming from the
		/// template and switches the constraint to QueryOnly.
		/// </summary>
		public string DataConstraintQueryID
		{
			get
			{
				return _data_constraint_query_id;
			}
			set
			{
				var r = TemplateDataValueTyped.DataConstraint as CONSTRAINT_TEXT;
				if ((value == null | value == "") && HasDataConstraintQuery())
				{
					if (r != null && r.QueryId != null)
					{
						_data_constraint_query_id = r.QueryId;
						_data_constraint_terminology_id = r.TerminologyId;
					}
					else
					{
						_data_constraint_query_id = "";
						_data_constraint_terminology_id = null;
					}
					
					_data_constraint_in_template = false;
					r.TextType = archetypeTextConstraintType;
				}
				else
				{
					_data_constraint_query_id = value;
					if (value == null | value == "")
					{
						_data_constraint_in_template = false;
						r.TextType = archetypeTextConstraintType;
					}
					else
					{
						_data_constraint_in_template = true;
						r.TextType = CONSTRAINT_TEXT.TextConstraintType.QueryOnly;
					}
				}
			}
		}
		
		/// <summary>
		/// A null or empty value restores both ids from the typed constraint, but only when that
		/// constraint has a terminology id; otherwise the current ids stay. Any other value
		/// replaces only the terminology id.
		/// </summary>
		public string DataConstraintTerminologyID
		{
			get
			{
				return _data_constraint_terminology_id;
			}
			set
			{
				if (value == null | value == "")
				{
					var r = TemplateDataValueTyped.DataConstraint as CONSTRAINT_TEXT;
					if (r != null && r.TerminologyId != null)
					{
						_data_constraint_terminology_id = r.TerminologyId;
						_data_constraint_query_id = r.QueryId;
					}
				}
				else
				{
					_data_constraint_terminology_id = value;
				}
			}
		}

		public string DataConstraintLanguageId
		{
			get
			{
				// Only an empty string reads as en-GB here. A null value is returned as null.
				if (dataConstraintLanguageId == string.Empty)
					return "en-GB";

				return dataConstraintLanguageId;
			}
			set
			{
				dataConstraintLanguageId = value;
			}
		}
		
		public EHR_OBJECT EhrObject
		{
			get
			{
				return _ehr_object;
			}
			// The occurrences are copied first, so the node's template occurrences start equal to
			// the archetype's and UpdatedOccurrences can report later edits. An upper bound is
			// copied only when the archetype has one.
			set
			{
				_ehr_object = value;
				_has_max_occurs = _ehr_object.Occurrences.HasMaxVal;
				if (_has_max_occurs)
					_max_occurs = _ehr_object.Occurrences.MaxVal;
				_min_occurs = _ehr_object.Occurrences.MinVal;
				
				// A name different from the meaning becomes the node text and the item name, which
				// makes the node Updated. An empty name instead takes its text from the name list
				// through SetNameText.
				if((_ehr_object != null) && _ehr_object.Name != null && _ehr_object.Name != null && _ehr_object.Name.Text != _ehr_object.Meaning)
				{
					if (_ehr_object.Name.Text == string.Empty)
					{
						SetNameText();
					}
					else
					{
						Text = _ehr_object.Name.Text;
						_name = _ehr_object.Name.Text;
					}
				}

				
				var e = _ehr_object as ELEMENT;
				if(e != null)
				{
					// Coded text elements take the archetype's query and terminology ids as their
					// starting values, not marked as coming from the template.
					if(e.DataValue.GetType() == typeof(DV_CODED_TEXT))
					{
						_data_constraint_query_id = ((CONSTRAINT_TEXT)(((ELEMENT)(EhrObject)).DataValue.DataConstraint)).QueryId;
						_data_constraint_terminology_id = ((CONSTRAINT_TEXT)(((ELEMENT)(EhrObject)).DataValue.DataConstraint)).TerminologyId;
						_data_constraint_in_template = false;
					}
					
					_data_value_updated = false;
					DATA_VALUE dataValue = ((ELEMENT)_ehr_object).DataValue;				
				
					if(dataValue.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.MULTIPLE)
					{
						// A multiple constraint is wrapped in a bare DATA_VALUE, so
						// TemplateDataValueTyped can later pick one allowed type. Any other value
						// is cloned, so template edits do not touch the archetype.
						_templateDataValue = new DATA_VALUE((CONSTRAINT)(CONSTRAINT_MULTIPLE)dataValue.DataConstraint);
					}
					else
					{	
						_templateDataValue = dataValue.Clone();
						if(dataValue.DataConstraint.GetType() == typeof(CONSTRAINT_TEXT))
							archetypeTextConstraintType = ((CONSTRAINT_TEXT)dataValue.DataConstraint).TextType;
					}
					// Subscribing here lets any change to the template copy set
					// _data_value_updated.
					_templateDataValue.ValueChanged += new ChangeValueEventHandler(_templateDataValue_ValueChanged);
				}
			}
		}

		/// <summary>
		/// With exactly one checked name, and a non-empty first item in the list, the node shows
		/// that checked name. Otherwise it shows the meaning in parentheses, for example
		/// "(Systolic)".
		/// </summary>
		internal void SetNameText()
		{
			if (NumberOfCheckedValues(TemplateNameValues) == 1 && !string.IsNullOrEmpty(TemplateNameValues[0].ToString()))
			{
				Text = CheckedItems(TemplateNameValues)[0].ToString();
			}
			else
			{
				Text = string.Format("({0})", _ehr_object.Meaning);
			}
		}
		
		/// <summary>
		/// The element's own value is compared by reference with the template copy, which is a
		/// clone or a wrapper. So any raised change marks the node as updated.
		/// </summary>
		private void _templateDataValue_ValueChanged(object sender, EventArgs e)
		{
			if(((ELEMENT)_ehr_object).DataValue != _templateDataValue)
				_data_value_updated = true;
		}
		
		public string TemplateId
		{
			get
			{
				return _templateID;
			}
			set
			{
				_templateID = value;
			}
		}
		
		public iSlot[] Slots
		{
			get 
			{ 			
				return _slots.ToArray(typeof(iSlot)) as iSlot[];				
			}
			set
            {
				// The setter stores a new ArrayList built from the given array.
				_slots = new ArrayList(value);
			}
		}
		
		/// <summary>
		/// A slot node has free places while the combined maximum occurrences of its slots exceed
		/// its number of direct children. A slot without an upper bound means there is always room.
		/// For example, slots with maximums 1 and 2 and two children give 3 &gt; 2, which returns
		/// true. Non-slot nodes return false.
		/// </summary>
		public bool SlotsAvailable()
		{
			if (IsSlot())
			{
				int max = 0;
				
				foreach(iSlot slot in Slots)
				{
					if(slot.Occurrences != null && slot.Occurrences.HasMaxVal)
						max += slot.Occurrences.MaxVal;
					else
						return true;
				}
				return max>GetNodeCount(false);
			}
			
			return false;
		}

		public void AddSlot(iSlot a_slot)
		{
			// The same slot is never added twice.
			if(!_slots.Contains(a_slot))
				_slots.Add(a_slot);
		}		
		
		/// <summary>
		/// Locatables give their lowercased full type name, for example "ehrclasses.element". The
		/// other node kinds give fixed strings, which the image switch and the lazy list builders
		/// compare against. A kind with no case returns an empty string.
		/// </summary>
		public string EhrTypeAsString()
		{
			switch(_ehr_type){
				case EhrType.Locatable:
					return _ehr_object.GetType().ToString().ToLowerInvariant();
				case EhrType.Slot:
					return "ehrclasses.slot";
				case EhrType.EventContext:
					return "ehrclasses.openehr.event_context";
                case EhrType.MetaData:
                    return "template_metadata";
                case EhrType.RMAttribute:
                    return "rmAttribute";
			}
			return "";
		}

		/// <summary>
		/// True only for parsable elements whose archetype LimitToList differs from the template's
		/// LimitTextToList.
		/// </summary>
		public bool HasLimitToList
        {
			get
            {
				bool limitToList = false;
				var e = EhrObject as ELEMENT;
                if (e != null)
			    {
					var constraint = e.DataValue.DataConstraint as CONSTRAINT_PARSABLE;
					if (constraint != null)
					{
						limitToList = constraint.LimitToList != LimitTextToList;
					}
				}

				return limitToList;
			}
		}
		
		public bool HasSlot()
		{
			return _slots.Count > 0;
		}
  
		public bool IsSlot()
		{
			return _ehr_type == EhrType.Slot;
		}

		public bool IsEvent()
		{
			switch (EhrTypeAsString())
			{
				case "ehrclasses.openehr.data_structures.event":
				case "ehrclasses.openehr.data_structures.interval_event":
				case "ehrclasses.openehr.data_structures.point_event":
					return true;
			}

			return false;
		}

		public bool IsArchetypeRoot()
		{
			// Only locatable nodes whose object is archetyped count as archetype roots.
			if (_ehr_type == EhrType.Locatable && _ehr_object.IsArchetyped)
				return true;

			return false;
		}

		public bool IsTemplateRoot()
		{
		    return TemplateId != null && TemplateId != "";
		}

		/// <summary>
		/// True when some slot allows the archetype and this node still has a free place.
		/// </summary>
		public bool HasSlotForArchetype(string an_archetype_id)
		{ 
			foreach(iSlot slot in _slots)
			{	
				if (slot.AllowedArchetype(an_archetype_id) && SlotsAvailable())
					return true;
			}
			return false;
		}
		
		public bool HasIncludedSlotForArchetype(string an_archetype_id)
		{ 
			foreach(iSlot slot in _slots)
			{	
				if (slot.IncludedArchetype(an_archetype_id) && SlotsAvailable())
					return true;
			}
			return false;
		}
		
		public string SlotPath
		{
			get
			{
				if (IsSlot())
					return _path;
				
				return null;
			}
		}
		
		/// <summary>
		/// Slot nodes report the node id of their first slot when that slot is a SLOT with an id.
		/// Every other case gives an empty string.
		/// </summary>
		public string SlotId
		{
			get
			{
				if (IsSlot())
				{
					if (_slots[0] is SLOT slot && !string.IsNullOrEmpty(slot.NodeID))
						return slot.NodeID;
				}
				
				return string.Empty;
			}
		}
		
		/// <summary>
		/// Builds the path by recursion up to the root, which adds nothing. Every other node
		/// appends "/" plus its object's or context's path part. When the template renamed the
		/// item, the name/value predicate is rewritten to the new name. Joining the parts can
		/// produce "//", which is collapsed at the end.
		/// </summary>
		public string EhrPath()
		{
			string tmpPath = "";
			if (Parent != null)
			{
				if (_ehr_object != null)
					tmpPath = "/" + _ehr_object.PathPart();
				else if (_context != null)
					tmpPath = "/" + _context.PathPart();
			}
			else
				tmpPath = "";

			if (ItemName != "" && tmpPath.IndexOf("name/value") > -1)
			{
				// The pattern is greedy, so everything from name/value=' up to the last quote in
				// this node's part is replaced.
				Match m = Regex.Match(tmpPath, "name/value='.*'");
				if (m.Success)
				{
					tmpPath = tmpPath.Replace(m.Value, string.Format("name/value='{0}'", ItemName));
				}
			}
			
			if (Parent != null)
				tmpPath = ((TreeEhrNode)Parent).EhrPath() + tmpPath;
			
			return tmpPath.Replace("//", "/");
		}
		
		/// <summary>
		/// Object nodes use their own archetype path. Slot and other object-less nodes append their
		/// slot path to the parent's archetype path, except directly under a slot, where the slot
		/// path stands alone.
		/// </summary>
		public string ArchetypePath()
		{
			if (_ehr_object != null)
			{
				return _ehr_object.ArchetypePath;
			}
			else if (Parent != null && !((TreeEhrNode)Parent).IsSlot())
			{
				return ((TreeEhrNode)Parent).ArchetypePath() + _path;
			}
			else
			{
				return _path;
			}
		}

		/// <summary>
		/// With a design path, a non-unique object gets its parent's unique path plus its prefix
		/// and node id, so all siblings that share the node id map to one path. A non-unique object
		/// with no parent then gives an empty string. Object-less nodes are handled as in
		/// ArchetypePath, but the parent part uses the unique path.
		/// </summary>
		public string TemplateArchetypePath(bool useDesignPath)
		{
			if (_ehr_object != null)
			{
				if (useDesignPath && !_ehr_object.IsUnique())
				{
					if (_ehr_object.Parent != null)
					{
						return string.Format("{0}/{1}[{2}]", _ehr_object.Parent.UniquePath, _ehr_object.PathPrefix, _ehr_object.NodeID);
					}
					else
					{
                        return "";
					}
				}
				else
				{
					return _ehr_object.UniquePath;
				}
			}
			else if (Parent != null && !((TreeEhrNode)Parent).IsSlot())
			{
				return ((TreeEhrNode)Parent).TemplateArchetypePath(false) + _path;
			}
			else
			{
				return _path;
			}
		}

		public EhrType EhrNodeType
		{
			get
			{
				return _ehr_type;
			}
		}
		
		public bool LimitTextToList{
			get{return _limitToList;}
			set{_limitToList = value; }
		}
		
		public bool AllowTerminologyLookUp{
			get{return _allowTerminologyLookUp;}
			set{_allowTerminologyLookUp = value; }
		}

		public bool HasCondition()
		{
			// A condition counts only when at least one of gender, minimum age, maximum age or
			// archetype value is set.
			return (_condition != null && ((_condition.gender != null) | (_condition.maximumAgeYears != null) 
                | (_condition.minimumAgeYears != null) | (_condition.archetypeValue != null)));
		}
		
		public condition Condition
		{
			get
			{
				return _condition;
			}
			set
			{
				_condition = value;
			}
		}
		
		/// <summary>
		/// List values start Checked, so only unchecked or added items mark a change.
		/// </summary>
		public bool HasTemplateValuesChanged()
		{
			if(_listValueItems != null && _listValueItems.Count > 0)
			{
				foreach(ListValueItem lvi in _listValueItems)
				{
					if(lvi.StateOfValue == ListValueItem.ValueState.UnChecked || lvi.StateOfValue == ListValueItem.ValueState.Added)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Event types count only when there is a choice of more than one. Width and offset count
		/// only when the archetype does not already fix them.
		/// </summary>
		public bool HasTemplateEventConstraint()
		{
			if (TemplateEventTypes.Count > 1)
			{
				foreach (ListValueItem lvi in TemplateEventTypes)
				{
					if (lvi.StateOfValue == ListValueItem.ValueState.UnChecked)
						return true;
				}
			}

			if (!EventWidthInArchetype && templateEventWidth != null)
				return true;

			if (!EventOffsetInArchetype && templateEventOffset != null)
				return true;

			if (MathAggregateFunctionsChanged())
				return true;

			return false;
		}
		
		public bool HasNameValuesChanged()
		{
			if(_listNameValues != null && _listNameValues.Count > 0)
			{
				foreach(ListValueItem lvi in _listNameValues)
				{
					if(lvi.StateOfValue == ListValueItem.ValueState.UnChecked || lvi.StateOfValue == ListValueItem.ValueState.Added)
						return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Subjects start unchecked, so any checked subject is a template choice.
		/// </summary>
		public bool HasTemplateDataSubjects()
		{
			if(_listSubjects != null && _listSubjects.Count > 0)
			{
				foreach(ListValueItem lvi in _listSubjects)
				{
					if(lvi.StateOfValue == ListValueItem.ValueState.Checked)
						return true;
				}
			}
			return false;
		}
		
		public bool HasTemplateNullFlavours()
		{
			Check.Require(EhrObject is ELEMENT);
			if(_listNullFlavours != null && _listNullFlavours.Count > 0)
			{
				foreach(ListValueItem lvi in _listNullFlavours)
				{
					// Only unchecked null flavours count as a change, since every item starts
					// checked.
					if(lvi.StateOfValue == ListValueItem.ValueState.UnChecked)
						return true;
				}
			}
			return false;
		}
		
		internal bool HasNameConstraint()
		{
			return _ehr_object.Name.DataConstraint.TextType != CONSTRAINT_TEXT.TextConstraintType.Unconstrained;
		}

		/// <summary>
		/// Each unchecked name is written as an excluded value using its defining code. The cast
		/// means the name list must hold only DV_CODED_TEXT values.
		/// </summary>
		internal textConstraint GetNameConstraint()
		{
			textConstraint nc = new textConstraint();
			var excludedValues = new List<string>();
            foreach(ListValueItem item in TemplateNameValues)
            {
				DV_CODED_TEXT value;
				if(item.StateOfValue == ListValueItem.ValueState.UnChecked)
				{
					value = (DV_CODED_TEXT)item.Value;
					excludedValues.Add(value.DefiningCode.ToString());
				}
			}
			
			nc.excludedValues = excludedValues.ToArray();
			return nc;
		}
		
		/// <summary>
		/// Same as the name constraint: each unchecked null flavour's defining code becomes an
		/// excluded value.
		/// </summary>
		internal textConstraint GetNullConstraint()
		{
			var excludedValues = new List<string>();
			textConstraint nc = new textConstraint();
			foreach(ListValueItem item in NullFlavours)
            {
				if(item.StateOfValue == ListValueItem.ValueState.UnChecked)
				{
					var value = (DV_CODED_TEXT)item.Value;
					excludedValues.Add(value.DefiningCode.ToString());
				}
			}
			
			nc.excludedValues = excludedValues.ToArray();
			return nc;
		}

		/// <summary>
		/// The getter builds the template's event constraint. An unchecked code 565 is written as
		/// "PointInTime" and any other unchecked type as "Interval". Interval events add a width
		/// and, when changed, each checked aggregation code C as "openehr::C". Other events add an
		/// offset. Width and offset are written only when the archetype does not fix them.
		/// </summary>
		internal eventType EventConstraint
		{
			get
			{
				eventType types = new eventType();
				if (TemplateEventTypes.Count > 1)
				{
					foreach (ListValueItem lvi in TemplateEventTypes)
					{
                        if (lvi.StateOfValue == ListValueItem.ValueState.UnChecked)
                        {
                        	types.allowedType = ((DV_CODED_TEXT)lvi.Value).DefiningCode.CodeString == "565" ? "PointInTime" : "Interval";
                        }
					}
				}

                if (IsIntervalEvent())
				{
					if (!EventWidthInArchetype && templateEventWidth != null && templateEventWidth.HasValue)
					{
						types.widthOrOffset = templateEventWidth.IsoDuration;
					}

					if (MathAggregateFunctionsChanged())
					{
						var mathAggregations = new List<string>();
						foreach (ListValueItem lvi in TemplateEventMathAggregations)
                        {
							if (lvi.StateOfValue == ListValueItem.ValueState.Checked)
							{
								mathAggregations.Add(string.Format("openehr::{0}", ((DV_CODED_TEXT)lvi.Value).DefiningCode.CodeString));
							}
						}
						types.includedAggregations = mathAggregations.ToArray();
					}
				}
				else
				{
					if (!EventOffsetInArchetype && templateEventOffset != null && templateEventOffset.HasValue)
					{
						types.widthOrOffset = templateEventOffset.IsoDuration;
					}
				}

				return types;
			}
			// The setter mirrors the getter. "interval" unchecks code 566 and switches the image
			// to the one used for interval events. "pointintime" unchecks code 565. A width or
			// offset must be a valid ISO duration, or the precondition fails. Listed aggregations
			// become checked.
			set
			{					
				if (TemplateEventTypes.Count > 1)
				{
					foreach (ListValueItem lvi in TemplateEventTypes)
					{
						if (value.allowedType.ToLowerInvariant() == "interval" && ((DV_CODED_TEXT)lvi.Value).DefiningCode.CodeString == "566")
						{
							lvi.StateOfValue = ListValueItem.ValueState.UnChecked;
							ImageIndex = 15;
							SelectedImageIndex = ImageIndex + _selected_offset;
						}
						else if (value.allowedType.ToLowerInvariant() == "pointintime" && ((DV_CODED_TEXT)lvi.Value).DefiningCode.CodeString == "565")
						{
							lvi.StateOfValue = ListValueItem.ValueState.UnChecked;
						}
					}
				}

				if (value.widthOrOffset != null)
				{
					if (IsIntervalEvent())
					{
						Check.Require(DV_DURATION.ValidStringFormat(value.widthOrOffset));
						templateEventWidth = new DV_DURATION();
						templateEventWidth.IsoDuration = value.widthOrOffset;
					}
					else
					{
						Check.Require(DV_DURATION.ValidStringFormat(value.widthOrOffset));
						templateEventOffset = new DV_DURATION();
						templateEventOffset.IsoDuration = value.widthOrOffset;
					}
				}

				if (value.includedAggregations != null)
				{
					foreach (ListValueItem lvi in TemplateEventMathAggregations)
					{
						if (Array.IndexOf(value.includedAggregations, ((DV_CODED_TEXT)lvi.Value).DefiningCode.ToString()) > -1)
							lvi.StateOfValue = ListValueItem.ValueState.Checked;
					}
				}
			}
		}

		/// <summary>
		/// With a choice of types, the event counts as interval only when code 565 is checked and
		/// code 566 is unchecked. With at most one type, the archetype object's class decides.
		/// </summary>
		internal bool IsIntervalEvent()
		{
			if (TemplateEventTypes.Count > 1)
			{
				bool mustBePointInTime = false;
				bool mustBeInterval = false;

				foreach (ListValueItem lvi in TemplateEventTypes)
				{
					string type = ((DV_CODED_TEXT)lvi.Value).DefiningCode.CodeString;
					if (type == "565")
					{
						if (lvi.StateOfValue == ListValueItem.ValueState.Checked)
							mustBeInterval = true;
					}
					else if (type == "566")
					{
						if (lvi.StateOfValue == ListValueItem.ValueState.UnChecked)
							mustBePointInTime = true;
					}
				}
				return mustBeInterval & mustBePointInTime;
			}

            return EhrObject is INTERVAL_EVENT;
        }
		
		/// <summary>
		/// A change needs both checked and unchecked aggregations. A list where all are unchecked,
		/// as the terminology list starts, or where all are checked, as an archetype-fixed function
		/// is, reports no change.
		/// </summary>
		private bool MathAggregateFunctionsChanged()
		{
			bool noneChecked = false;
			bool aChecked = false;
			foreach (ListValueItem lvi in TemplateEventMathAggregations)
			{
				if (lvi.StateOfValue == ListValueItem.ValueState.UnChecked)
					noneChecked = true;
				else if (lvi.StateOfValue == ListValueItem.ValueState.Checked)
					aChecked = true;
			}
			return aChecked & noneChecked;	
		}
		
		/// <summary>
		/// Builds a terminology binding from the name query id, terminology id and language, each
		/// of which may fall back to archetype or default values.
		/// </summary>
		internal textConstraint GetNameTerminologyConstraint()
		{			
			textConstraint tc = new textConstraint();
			binding b = new binding();
			
			b.queryName = NameConstraintQueryID;
			b.terminologyID = NameConstraintTerminologyID;
			b.terminologyLang = NameConstraintLanguageId;
			tc.termQueryId = b;
			
			return tc;
		}
		
		/// <summary>
		/// Returns the values of checked and added items, building the list first if needed.
		/// TemplateDataValue uses this to rewrite text, ordinal and parsable constraints.
		/// </summary>
		public ArrayList TemplateConstrainedListValues
		{
			get
			{
				if(_listValueItems == null){_listValueItems = TemplateListValues;}
				ArrayList constrainedListItems = new ArrayList();
				foreach(ListValueItem lvi in _listValueItems)
				{
					if(lvi.StateOfValue == ListValueItem.ValueState.Checked || lvi.StateOfValue == ListValueItem.ValueState.Added)
						constrainedListItems.Add(lvi.Value);
				}
				return constrainedListItems;
			}
		}
		
		public ArrayList TemplateConstrainedNameValues
		{
			get
			{
				if(_listNameValues == null){_listNameValues = TemplateNameValues;}
				ArrayList constrainedNameValues = new ArrayList();
				foreach(ListValueItem lvi in _listNameValues)
				{
					if(lvi.StateOfValue == ListValueItem.ValueState.Checked || lvi.StateOfValue == ListValueItem.ValueState.Added)
						constrainedNameValues.Add(lvi.Value);
				}
				return constrainedNameValues;
			}
		}
		
		/// <summary>
		/// The list is rebuilt whenever it is null or empty, so a node with no values rebuilds it
		/// on every read. Only element nodes with TERMSET, ORDINAL, TEXT or PARSABLE constraints
		/// get items, and each starts Checked.
		/// </summary>
		public List<ListValueItem> TemplateListValues
		{
			get
			{ 
				if(_listValueItems == null || _listValueItems.Count <= 0)
				{
					_listValueItems = new List<ListValueItem>();
					if(EhrTypeAsString() == "ehrclasses.element")
					{
						var tc = TemplateDataValueTyped.DataConstraint;
						if (tc.DataConstraintType == CONSTRAINT.ConstraintType.TERMSET
                            | tc.DataConstraintType == CONSTRAINT.ConstraintType.ORDINAL
                            | tc.DataConstraintType == CONSTRAINT.ConstraintType.TEXT
                            | tc.DataConstraintType == CONSTRAINT.ConstraintType.PARSABLE)
						{
							ListValueItem lvi;
							switch(tc.DataConstraintType)
							{
								case CONSTRAINT.ConstraintType.TERMSET:
								{
									foreach(DV_CODED_TEXT dv in ((CONSTRAINT_TEXT)tc).AllowedValues)
									{
										lvi = new ListValueItem();
										lvi.StateOfValue = ListValueItem.ValueState.Checked;
										lvi.Value = dv;
										_listValueItems.Add(lvi);
									}
									
									break;
								}
								case CONSTRAINT.ConstraintType.ORDINAL:
								{
									foreach(DV_ORDINAL dv in ((CONSTRAINT_ORDINAL)tc).AllowableValues)
									{
										lvi = new ListValueItem();
										lvi.StateOfValue = ListValueItem.ValueState.Checked;
										lvi.Value = dv;
										_listValueItems.Add(lvi);
									}
									
									break;
								}
								case CONSTRAINT.ConstraintType.PARSABLE:
								{
						        	var dp = tc as CONSTRAINT_PARSABLE;
						        	Check.Require(dp != null, "Constraint must not be null");
						        	foreach(string s in dp.List)
						        	{
						        		_listValueItems.Add(new ListValueItem(s, ListValueItem.ValueState.Checked));
						        	}
						        	// Reading a parsable list also resets LimitTextToList to the
						        	// archetype's setting.
						        	_limitToList = dp.LimitToList;
						        	break;
                                }
								case CONSTRAINT.ConstraintType.TEXT:
								{
									foreach(DV_TEXT dt in ((CONSTRAINT_TEXT)tc).AllowedValues)
									{
										lvi = new ListValueItem();
										lvi.StateOfValue = ListValueItem.ValueState.Checked;
										lvi.Value = dt;
										_listValueItems.Add(lvi);
									}
									
									break;
								}
							}
						}
					}
				}
				
				return _listValueItems;
				
			}
			set
			{
				_listValueItems = value;
			}
		}
		
		/// <summary>
		/// Built once, even if empty. Only name constraints of type TermSetOnly supply items, and
		/// each starts Checked.
		/// </summary>
		public List<ListValueItem> TemplateNameValues
		{
			get
			{ 
				if(_listNameValues == null)
				{
					_listNameValues = new List<ListValueItem>();
					var tNameConstraint = _ehr_object.Name.DataConstraint;
					if(tNameConstraint.TextType == CONSTRAINT_TEXT.TextConstraintType.TermSetOnly)
					{
						ListValueItem lvi;
                        foreach (DV_CODED_TEXT value in tNameConstraint.AllowedValues)
                        {
                            lvi = new ListValueItem();
                            lvi.StateOfValue = ListValueItem.ValueState.Checked;
                            lvi.Value = value;
                            _listNameValues.Add(lvi);
                        }
					}
                }
				
				return _listNameValues;
			}
			set
			{
				_listNameValues = value;
			}
		}
		
		private int NumberOfCheckedValues(List<ListValueItem> aList)
		{
			int noOfChecks = 0;
			foreach(ListValueItem lvi in aList)
			{
				if(lvi.StateOfValue == ListValueItem.ValueState.Checked)
				{
					noOfChecks++;
				}
			}
			return noOfChecks;
		}
		
		/// <summary>
		/// Returns the checked values in list order, or null when none is checked, so callers must
		/// allow for null.
		/// </summary>
		private object[] CheckedItems(List<ListValueItem> aList)
		{
			int counter = 0;
			int numOfChecks = NumberOfCheckedValues(aList);
			if(numOfChecks > 0)
			{
				object[] theCheckedOnes = Array.CreateInstance(typeof(object), numOfChecks) as object[];
				foreach(ListValueItem lvi in aList)
				{
					if(lvi.StateOfValue == ListValueItem.ValueState.Checked)
					{
						theCheckedOnes[counter] = lvi.Value;
						counter++;
					}
				}
				return theCheckedOnes;
			}
			else
				return null;
		}
		
		/// <summary>
		/// Assumes the node wraps an ELEMENT. The archetype's own null flavours are used when it
		/// lists some; otherwise the full terminology group is offered.
		/// </summary>
		public List<ListValueItem> NullFlavours
		{
			get
			{ 
				if(_listNullFlavours == null)
				{
					_listNullFlavours = new List<ListValueItem>();
					DV_TEXT nullFlavor = (DV_TEXT)((ELEMENT)EhrObject).NullFlavor;
					if(nullFlavor != null && nullFlavor.AllowedValues.Count > 0)
					{
						ListValueItem lvi;
						string str;
                        foreach (DV_CODED_TEXT value in nullFlavor.AllowedValues)
                        {
                            lvi = new ListValueItem();
                            // The rubric-based coded text is replaced at once by the archetype
                            // value, so archetype null flavours keep their original text; each
                            // starts ticked.
                            str = OpenEhrTerminologyAccess.RubricForCode(value.DefiningCode.CodeString, CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
                            lvi.Value = new DV_CODED_TEXT(str, value.DefiningCode.CodeString, value.DefiningCode.TerminologyID.Value, "");
                            lvi.Value = value;
                            lvi.StateOfValue = ListValueItem.ValueState.Checked;
                            _listNullFlavours.Add(lvi);
                        }
                    }
                    else
					{
						// Without archetype null flavours, the full terminology group is offered,
						// each ticked, so only an explicit uncheck marks one as changed.
						var l = OpenEhrTerminologyAccess.CodesForGroupId("null flavours");
						
						ListValueItem lvi;
					    string str;
                        foreach (CodePhrase cp in l)
                        {
                            lvi = new ListValueItem();
                            str = OpenEhrTerminologyAccess.RubricForCode(cp.CodeString, CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
                            lvi.Value = new DV_CODED_TEXT(str, cp.CodeString, cp.TerminologyId.Value, "");
                            lvi.StateOfValue = ListValueItem.ValueState.Checked;
                            _listNullFlavours.Add(lvi);
                        }
                    }
				}
				return _listNullFlavours;
			}
			set
			{
				_listNullFlavours = value;
			}
		}
		
		public List<ListValueItem> DataSubjects
		{
			get
			{
				// The subjects an entry may be about are the openEHR subject relationships; they
				// stay unchecked until the template checks them.
				if (_listSubjects == null)
				{
					_listSubjects = new List<ListValueItem>();
					foreach (CodePhrase cp in OpenEhrTerminologyAccess.CodesForGroupId("subject relationship"))
					{
						ListValueItem lvi = new ListValueItem();
						string str = OpenEhrTerminologyAccess.RubricForCode(cp.CodeString, CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
						lvi.Value = new DV_CODED_TEXT(str, cp.CodeString, cp.TerminologyId.Value, "");
						lvi.StateOfValue = ListValueItem.ValueState.UnChecked;
						_listSubjects.Add(lvi);
					}
				}
				return _listSubjects;
			}
			set
			{
				_listSubjects = value; 
			}
		}

		/// <summary>
		/// Any unchecked type means the template narrowed the element's allowed data types.
		/// </summary>
		public bool HasAllowedTypes()
		{
			foreach (ListValueItem lvi in TemplateAllowedTypes)
			{
				if (lvi.StateOfValue == ListValueItem.ValueState.UnChecked)
					return true;
			}

			return false;
		}

		/// <summary>
		/// A list with a single entry counts as one type, whatever its state. Otherwise exactly one
		/// entry must be checked. For example, three types with one checked gives true, and with
		/// two checked gives false; the loop stops at the second.
		/// </summary>
		public bool SingleDataType()
		{
			int dataTypes = 0;
			if (TemplateAllowedTypes.Count == 1)
				return true;
			else
			{
				foreach (ListValueItem lvi in TemplateAllowedTypes)
				{
					if (lvi.StateOfValue == ListValueItem.ValueState.Checked)
					{
						dataTypes++;
						if (dataTypes > 1)
						{
							break;
						}
					}
				}
			}
			return dataTypes == 1;
		}

		public List<ListValueItem> TemplateAllowedTypes
		{
			get
			{ 
				if (_listValueTypes == null)
				{
                    // The list is assigned before TemplateDataValueTyped is read, so the nested
                    // call to SingleDataType sees an empty list and does not recurse.
                    _listValueTypes = new List<ListValueItem>();
					if (EhrTypeAsString() == "ehrclasses.element")
					{
						var tc = TemplateDataValueTyped.DataConstraint;
                        switch (tc.DataConstraintType)
                        {
                            // Each allowed type of a multiple constraint becomes a checked item. A
                            // quantity is labelled with its physical property text, and an
                            // interval with its lower bound's constraint type.
                            case CONSTRAINT.ConstraintType.MULTIPLE:
                                for (int i = 0; i < ((CONSTRAINT_MULTIPLE) tc).AllowedTypes().Length; i++)
                                {
                                    CONSTRAINT.ConstraintType type = ((CONSTRAINT_MULTIPLE) tc).AllowedTypes()[i];
                                    var lvi = new ListValueItem();
                                    lvi.StateOfValue = ListValueItem.ValueState.Checked;
                                    var dtd = new ConstraintTypeWithDescription();
                                    dtd.ConstraintType = type;
                                    switch (type)
                                    {
                                        case CONSTRAINT.ConstraintType.QUANTITY:
                                            var tCon = (CONSTRAINT_MULTIPLE) tc;
                                            var tCon1 = (DV_QUANTITY) tCon.AllowedDataValues()[i];
                                            if (tCon1.DataConstraint.PhysicalProperty != null)
                                                dtd.Description = tCon1.DataConstraint.PhysicalProperty.Text;

                                            break;
                                        case CONSTRAINT.ConstraintType.INTERVAL:
                                            dtd.Description =
                                                ((DV_ORDERED)
                                                    ((iInterval) ((CONSTRAINT_MULTIPLE) tc).AllowedDataValues()[i])
                                                    .LowerDvOrdered()).DataConstraint.ConstraintTypeAsString();
                                            break;
                                    }
                                    lvi.Value = dtd;
                                    _listValueTypes.Add(lvi);
                                }

                                break;
                            // An unconstrained element offers every constraint type except the
                            // excluded ones in this list, each checked.
                            case CONSTRAINT.ConstraintType.ANY:
                                foreach (
                                    CONSTRAINT.ConstraintType type in
                                        Enum.GetValues(typeof (CONSTRAINT.ConstraintType)))
                                {
                                    if (type != CONSTRAINT.ConstraintType.ANY
                                        && type != CONSTRAINT.ConstraintType.BOOLEAN_EXPRESSION
                                        && type != CONSTRAINT.ConstraintType.IDENTIFIER
                                        && type != CONSTRAINT.ConstraintType.MULTIPLE
                                        && type != CONSTRAINT.ConstraintType.SLOT
                                        && type != CONSTRAINT.ConstraintType.PARSABLE
                                        && type != CONSTRAINT.ConstraintType.REAL
                                        && type != CONSTRAINT.ConstraintType.LOGICAL
                                        && type != CONSTRAINT.ConstraintType.STRING
                                        && type != CONSTRAINT.ConstraintType.TEMPORAL)
                                    {
                                        var lvi = new ListValueItem();
                                        lvi.StateOfValue = ListValueItem.ValueState.Checked;
                                        var dtd = new ConstraintTypeWithDescription();
                                        dtd.ConstraintType = type;
                                        lvi.Value = dtd;
                                        _listValueTypes.Add(lvi);
                                    }
                                }

                                break;
                            // A single constrained type gives one item, whose state is left at the
                            // ListValueItem default.
                            default:
                                var lvi1 = new ListValueItem();
                                var dtd1 = new ConstraintTypeWithDescription();
                                dtd1.ConstraintType = tc.DataConstraintType;
                                lvi1.Value = dtd1;
                                _listValueTypes.Add(lvi1);
                                break;
                        }
                    }
				}

                return _listValueTypes;
			}
			set
			{
				_listValueTypes = value;
			}
		}

		public bool ExclusiveUnits
		{
			get{ return _unitsExclusive; }
		}
		
		/// <summary>
		/// For archetype units, unchecking one, or setting a template range on a checked one, is a
		/// change. For terminology units, checking any of them is the change. Added units always
		/// count.
		/// </summary>
		public bool HasTemplateUnitsChanged()
		{
			if(_listUnits != null && _listUnits.Count > 0)
			{
				foreach(ListValueItem lvi in _listUnits)
				{
					var changed = (_unitsExclusive && lvi.StateOfValue == ListValueItem.ValueState.UnChecked) 
						| (!_unitsExclusive && lvi.StateOfValue == ListValueItem.ValueState.Checked);
                    
                    if(changed || lvi.StateOfValue == ListValueItem.ValueState.Added)
						return true;
					
					if(_unitsExclusive && lvi.StateOfValue == ListValueItem.ValueState.Checked && ((AbstractNumericConstraint)lvi.Value).HasTemplateConstraint())
					{
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// A single unit entry counts whatever its state. With more entries, exactly one must be
		/// checked or added, and a second one returns false at once.
		/// </summary>
		public bool SingleAllowedUnit()
		{
			if(TemplateUnits.Count == 1)
				return true;

            if (TemplateUnits.Count > 1)
            {
                int unitCount = 0;
                foreach (ListValueItem lvi in TemplateUnits)
                {
                    if (lvi.StateOfValue == ListValueItem.ValueState.Added || lvi.StateOfValue == ListValueItem.ValueState.Checked)
                    {
                        unitCount++;
                    }
                    if (unitCount > 1)
                    {
						return false;
                    }
                }

				return unitCount == 1;
			}
			else
                return false;
		}
		
		/// <summary>
		/// Returns the unit names of checked and added items. TemplateDataValue builds the
		/// quantity's allowed units from them.
		/// </summary>
		public ArrayList TemplateConstrainedUnits
		{
			get{
                if (_listUnits == null) { _listUnits = TemplateUnits; }
				
                var constrainedUnits = new ArrayList();
				
                foreach (ListValueItem lvi in _listUnits)
                {
                    if (lvi.StateOfValue == ListValueItem.ValueState.Checked || lvi.StateOfValue == ListValueItem.ValueState.Added)
                        constrainedUnits.Add(((NumberConstraint<double>)lvi.Value).Unit);
                }
			
                return constrainedUnits;
            }
		}

		/// <summary>
		/// Builds the duration pattern from "P", then "T" before the first of hours, minutes or
		/// seconds, then each checked unit's standard character. Units with a template range also
		/// write ISO bounds, such as "PT1H..PT4H", "&gt;PT1H" or "&lt;PT4H", into range. Several
		/// such units are joined with nothing in between.
		/// </summary>
		public string TemplateDurationPattern(out string range)
		{
			var allUnits = new StringBuilder("P");
			var timeUnitAdded = false;
			var templateUnits = new StringBuilder();
			
			foreach(ListValueItem lvi in TemplateUnits)
			{
				if (lvi.StateOfValue == ListValueItem.ValueState.Checked | lvi.StateOfValue == ListValueItem.ValueState.Added)
				{
					string unitChar = string.Empty;
					NumberConstraint<double> item = (NumberConstraint<double>)lvi.Value;
					
					if ((item.Unit == InternationalisationText.Hours
						| item.Unit == InternationalisationText.Minutes
						| item.Unit == InternationalisationText.Seconds)
						&& !timeUnitAdded)
					{
						timeUnitAdded = true;
						allUnits.Append("T");
					}
					
					unitChar = InternationalisationUnits.GetStandardDurationCharacter(item.Unit);
					
                    if (item.HasTemplateConstraint() && item.HasUnit())
                    {
                        var prefix = string.Empty;
						if (timeUnitAdded)
							prefix = "T";

                        if (item.TemplateRange.HasLower)
                        {
                            if (item.TemplateRange.HasUpper)
                            {
                                templateUnits.AppendFormat("P{0}{1}{2}..", prefix, item.TemplateRange.Lower, unitChar);
								templateUnits.AppendFormat("P{0}{1}{2}", prefix, item.TemplateRange.Upper, unitChar);
                            }
                            else
                            {
								templateUnits.AppendFormat(">P{0}{1}{2}", prefix, item.TemplateRange.Lower, unitChar);
							}
                        }
						else if (item.TemplateRange.HasUpper)
                        {
							templateUnits.AppendFormat("<P{0}{1}{2}", prefix, item.TemplateRange.Upper, unitChar);
						}
					}
					
					allUnits.Append(unitChar);
				}
			}
			
			range = templateUnits.ToString();
			
			return allUnits.ToString();
		}
		
		/// <summary>
		/// Built once for element nodes only. For an interval, the upper bound fills the list and
		/// the lower bound then adds lower limits to it. If the upper bound is not a quantity or
		/// duration, or there is no lower bound, the lower limits are cleared instead. With only a
		/// lower bound, the list comes from it and the upper limits are cleared.
		/// </summary>
		public List<ListValueItem> TemplateUnits
		{
			get
			{ 
				if(_listUnits == null)
				{
					_listUnits = new List<ListValueItem>();
					string ehrTypeAsString = EhrTypeAsString();

                    if (ehrTypeAsString == "ehrclasses.element")
					{
						var tc = TemplateDataValueTyped.DataConstraint;
						if (tc.DataConstraintType == CONSTRAINT.ConstraintType.INTERVAL)
						{
						    var ci = (CONSTRAINT_INTERVAL) tc;
                            var hasUpper = ci.Upper != null;
						    var hasLower = ci.Lower != null;

						    if (hasUpper)
						    {
						        if (AddQuantityOrDurationConstraint(ci.Upper) && hasLower)
						        {
						            AddLowerQuantityOrDurationConstraint(ci.Lower);
						        }
						        else
						        {
                                    RemoveConstraint(true);
                                }
						    }
						    else if(hasLower)
						    {
						        AddQuantityOrDurationConstraint(ci.Lower);
						        RemoveConstraint(false);
						    }
                        }
						else
						{
							AddQuantityOrDurationConstraint(tc);
						}
					}
				}
				return _listUnits;
			}
			set
			{
				_listUnits = value;
			}
		}

		/// <summary>
		/// A point event always offers code 566, and also code 565 when IntervalSubAllowed is true.
		/// Every other node kind gets one code-565 item. The items keep the ListValueItem default
		/// state.
		/// </summary>
		public List<ListValueItem> TemplateEventTypes
		{
			get
			{
                if (_eventTypes == null)
                {
                    _eventTypes = new List<ListValueItem>();
                    bool pointInTimeOk = true;

                    var etString = EhrTypeAsString();

                    if (etString == "ehrclasses.openehr.data_structures.point_event")
                    {
                        var nodata = new ListValueItem();
                        var rubric = OpenEhrTerminologyAccess.RubricForCode("566", CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
                        nodata.Value = new DV_CODED_TEXT(rubric, "566", OpenEhrTerminologyAccess.Id, "");
                        _eventTypes.Add(nodata);
                        pointInTimeOk = ((POINT_EVENT) EhrObject).IntervalSubAllowed;
                    }

                    if (pointInTimeOk | etString == "ehrclasses.openehr.data_structures.interval_event")
                    {
                        var nodata = new ListValueItem();
                        var str = OpenEhrTerminologyAccess.RubricForCode("565", CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
                        nodata.Value = new DV_CODED_TEXT(str, "565", OpenEhrTerminologyAccess.Id, "");
                        _eventTypes.Add(nodata);
                    }
                }

                return _eventTypes;
			}
			// Replacing the list updates the image to the one used for interval or point events,
			// according to IsIntervalEvent.
			set
			{
				_eventTypes = value;
				if(IsIntervalEvent())
				{
					ImageIndex = 15;
					SelectedImageIndex = ImageIndex + _selected_offset;
				}
				else
				{
					ImageIndex = 14;
					SelectedImageIndex = ImageIndex + _selected_offset;
				}
			}
		}

		/// <summary>
		/// An interval event whose archetype fixes a math function gets just that function,
		/// checked. Otherwise the full terminology group is offered, each unchecked, so
		/// MathAggregateFunctionsChanged starts false.
		/// </summary>
		public List<ListValueItem> TemplateEventMathAggregations
		{
			get
			{
				if (_eventMathAggregations == null)
				{
					_eventMathAggregations = new List<ListValueItem>();
					var ie = EhrObject as INTERVAL_EVENT;
					if (ie != null && ie.MathFunction != null && !((DATA_VALUE)ie.MathFunction).isNull())
					{
						ListValueItem lvi = new ListValueItem();
						lvi.Value = ((INTERVAL_EVENT)EhrObject).MathFunction;
						lvi.StateOfValue = ListValueItem.ValueState.Checked;
						_eventMathAggregations.Add(lvi);

						return _eventMathAggregations;
					}

                    var mathAggregations = OpenEhrTerminologyAccess.CodesForGroupId("event math function");
					
					foreach (CodePhrase cp in mathAggregations)
					{
						var lvi = new ListValueItem();
						string str = OpenEhrTerminologyAccess.RubricForCode(cp.CodeString, CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
                        lvi.Value = new DV_CODED_TEXT(str, cp.CodeString, cp.TerminologyId.Value, "");
						lvi.StateOfValue = ListValueItem.ValueState.UnChecked;
						
						_eventMathAggregations.Add(lvi);
					}
				}
				return _eventMathAggregations;
			}
			set
			{
				_eventMathAggregations = value;
			}
		}

		/// <summary>
		/// True only for point events whose archetype fixes an offset. TemplateEventOffset then
		/// returns that offset instead of the template's.
		/// </summary>
		public bool EventOffsetInArchetype
		{
			get
			{
				var pointEvent = EhrObject as POINT_EVENT;
				return pointEvent != null && pointEvent.HasFixedOffset();
			}
		}

		public DV_DURATION TemplateEventOffset
		{
			get
			{
				if (EventOffsetInArchetype)
					return ((POINT_EVENT)EhrObject).Offset;
				
				return templateEventOffset;
			}
			set
			{
				templateEventOffset = value;
			}
		}

        /// <summary>
        /// True only for interval events whose archetype gives a width with a value.
        /// </summary>
        public bool EventWidthInArchetype
		{
			get
			{
                var ie = EhrObject as INTERVAL_EVENT;
                return ie != null && ie.Width != null && ie.Width.HasValue;
            }
		}

		public DV_DURATION TemplateEventWidth
		{
			get
			{
				if (EventWidthInArchetype)
				{
					return ((INTERVAL_EVENT)EhrObject).Width;
				}
				
				return templateEventWidth;
			}
			set
			{
				templateEventWidth = value;
			}
		}
		
		/// <summary>
		/// Fills the unit list from a quantity or duration constraint and returns true. Any other
		/// type leaves the list as it is and returns false, which TemplateUnits uses to decide
		/// whether to clear lower limits.
		/// </summary>
		private bool AddQuantityOrDurationConstraint(CONSTRAINT c)
		{
			if (c.DataConstraintType == CONSTRAINT.ConstraintType.QUANTITY
			  | c.DataConstraintType == CONSTRAINT.ConstraintType.DURATION)
			{
				switch (c.DataConstraintType)
				{
					case CONSTRAINT.ConstraintType.QUANTITY:
						AddQuantityConstraints((CONSTRAINT_QUANTITY)c);
						break;
					case CONSTRAINT.ConstraintType.DURATION:
						AddDurationConstraints((CONSTRAINT_DURATION)c);
						break;
				}
				
				return true;
			}
			
			return false;
		}
		
		private void AddLowerQuantityOrDurationConstraint(CONSTRAINT c)
		{
			switch (c.DataConstraintType)
			{
				case CONSTRAINT.ConstraintType.QUANTITY:
					AddLowerQuantityConstraint((CONSTRAINT_QUANTITY)c);
					break;
				case CONSTRAINT.ConstraintType.DURATION:
					AddLowerDurationConstraint((CONSTRAINT_DURATION)c);
					break;
			}
		}
		
		/// <summary>
		/// Archetype units each become a checked item with the archetype's range and precision.
		/// Without archetype units, the units for the physical property come from the terminology
		/// tables, each unchecked, and exclusivity is turned off. With no usable property, every
		/// unit in the units table is offered.
		/// </summary>
		private void AddQuantityConstraints(CONSTRAINT_QUANTITY q)
		{
			if(q.HasUnits())
			{
			    foreach (string note in q.Units())
			    {
				CONSTRAINT_QUANTITY_UNIT unit = q.UnitConstraint(note);
				
				var nc = new NumberConstraint<double>();
				nc.Unit = note;
				nc.ArchetypeRange.HasLower		= unit.HasMinimumValue;
				nc.ArchetypeRange.HasUpper		= unit.HasMaximumValue;
				nc.ArchetypeRange.IncludesLower	= unit.IncludesMinimum;
				nc.ArchetypeRange.IncludesUpper	= unit.IncludesMaximum;
				
				if(nc.ArchetypeRange.HasLower)
					nc.ArchetypeRange.Lower			= unit.MinimumValue;
				
				if(nc.ArchetypeRange.HasUpper)
					nc.ArchetypeRange.Upper			= unit.MaximumValue;
				
				nc.ArchetypePrecision			= unit.Precision;
				
				var lvi			= new ListValueItem();
				lvi.StateOfValue= ListValueItem.ValueState.Checked;
				lvi.Value		= nc;
				
				_listUnits.Add(lvi);
			    }
			}
			else
			{
				// Property codes 118 and 0 are treated as having no physical property, and so fall
				// to the full unit table.
				if(q.PhysicalProperty != null && q.PhysicalProperty.DefiningCode.CodeString != "118" && q.PhysicalProperty.DefiningCode.CodeString != "0")
				{
					try
					{
						DataRow[] propResult;
						_unitsExclusive = false;
						
						// DataTable.Select takes a filter expression; the first column of the
						// matched property row is the id used to select its units.
						propResult = templateEhrTerminology.Instance.PhysicalPropertiesTable.Select(string.Format("openEHR = {0}", q.PhysicalProperty.DefiningCode.CodeString));

						if(propResult.Length > 0)
						{
							// Get the StringRef value
							int stringRef = Convert.ToInt32(propResult[0][0]);
							
							// Find all the terms with this group id
							propResult = templateEhrTerminology.Instance.UnitsTable.Select(string.Format("property_id = {0}", stringRef));
							
							foreach(DataRow dr in propResult)
							{
								var nc = new NumberConstraint<double>();
								nc.Unit			= dr["Text"].ToString();
								
								var lvi			= new ListValueItem();
								lvi.StateOfValue= ListValueItem.ValueState.UnChecked;
								lvi.Value		= nc;
								
								_listUnits.Add(lvi);
							}
						}
						else
						{
							string s = string.Format(InternationalisationText.NoValueMatchProperty, q.PhysicalProperty.Text, q.PhysicalProperty.DefiningCode.CodeString);
							MessageBox.Show(string.Format(InternationalisationText.ErrorLoading, InternationalisationText.Terminology, s), InternationalisationText.OceanTemplateDesigner,
							                MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
					catch(Exception e)
					{
						MessageBox.Show(string.Format(InternationalisationText.ErrorLoading, InternationalisationText.Terminology, e.Message), InternationalisationText.OceanTemplateDesigner,
						                MessageBoxButtons.OK, MessageBoxIcon.Error);
						
					}
				}
				else
				{
					_unitsExclusive = false;
					foreach(DataRow dr in templateEhrTerminology.Instance.UnitsTable.Rows)
					{
						var nc = new NumberConstraint<double>();
						nc.Unit			= dr["Text"].ToString();
						
						var lvi			= new ListValueItem();
						lvi.StateOfValue= ListValueItem.ValueState.UnChecked;
						lvi.Value		= nc;
						
						_listUnits.Add(lvi);
					}
				}
			}
		}
		
		/// <summary>
		/// Copies each archetype unit's lower limit onto the matching item already in the list from
		/// the upper bound. Lower limits of units the upper bound did not list are ignored. With no
		/// units, every lower limit is cleared.
		/// </summary>
		private void AddLowerQuantityConstraint(CONSTRAINT_QUANTITY q)
		{
			if(q.Units().Length > 0)
			{
                foreach (string note in q.Units())
                {
					var unit = q.UnitConstraint(note);
					foreach (ListValueItem lvi in _listUnits)
                    {
                        var nc = (NumberConstraint<double>)lvi.Value;
                        if (nc.Unit == unit.Unit)
                        {
                            nc.ArchetypeRange.HasLower = unit.HasMinimumValue;
                            nc.ArchetypeRange.IncludesLower = unit.IncludesMinimum;

                            if (nc.ArchetypeRange.HasLower)
                                nc.ArchetypeRange.Lower = unit.MinimumValue;
                        }
                    }
                }
			}
			else
			{
				RemoveConstraint(true);
			}
		}
		
		/// <summary>
		/// The designator of the range, taken as the last character of the maximum, or of the
		/// minimum when there is no maximum, picks the one unit that gets archetype limits. For
		/// example, "PT4H" gives "H". The starting value "zz" matches no unit, so without a range
		/// none get limits. Period units are listed before time units, each checked.
		/// </summary>
		private void AddDurationConstraints(CONSTRAINT_DURATION dc)
		{
			string flag = "zz";
			
			if(dc.HasRangeConstraint())
			{
				if(dc.HasMaximum())
				{
					int l = dc.Maximum.Length;
					flag = dc.Maximum.Substring(l-1);
				}
				else
				{
					int l = dc.Minimum.Length;
					flag = dc.Minimum.Substring(l-1);
				}
			}

            foreach (string atu in dc.AllowedPeriodUnits())
            {
				var lvi = new ListValueItem();
				lvi.StateOfValue = ListValueItem.ValueState.Checked;
				
				var nc = new NumberConstraint<double>();
				nc.Unit = InternationalisationUnits.GetInternationalPeriodDurationUnit(atu);
				
				if(atu == flag)
				{
					if(dc.HasMaximum())
					{
						// Limits whose number does not parse are silently left off the
						// unit.
						if(TryParseDurationLimit(dc.Maximum, out double d))
						{
							nc.ArchetypeRange.HasUpper	= true;
							nc.ArchetypeRange.Upper	= d;
						}
					}

					if(dc.HasMinimum())
					{
						if(TryParseDurationLimit(dc.Minimum, out double d))
						{
							nc.ArchetypeRange.HasLower	= true;
							nc.ArchetypeRange.Lower	= d;
						}
					}
				}
				lvi.Value = nc;
				
				_listUnits.Add(lvi);
            }

            foreach (string atu in dc.AllowedTimeUnits())
            {
				var lvi = new ListValueItem();
				lvi.StateOfValue = ListValueItem.ValueState.Checked;
				
				var nc = new NumberConstraint<double>();
				nc.Unit = InternationalisationUnits.GetInternationalTimeDurationUnit(atu);
				
				if(atu == flag)
				{
					if(dc.HasMaximum())
					{
						if(TryParseDurationLimit(dc.Maximum, out double d))
						{
							nc.ArchetypeRange.HasUpper	= true;
							nc.ArchetypeRange.Upper	= d;
						}
					}

					if(dc.HasMinimum())
					{
						if(TryParseDurationLimit(dc.Minimum, out double d))
						{
							nc.ArchetypeRange.HasLower	= true;
							nc.ArchetypeRange.Lower	= d;
						}
					}
				}

				lvi.Value = nc;
				
				_listUnits.Add(lvi);
            }
        }
		
		private static bool TryParseDurationLimit(string isoDuration, out double value)
		{
			// Reads the number of a single-unit ISO 8601 duration, such as 4 from "PT4H".
			string number = isoDuration.Substring(0, isoDuration.Length - 1).TrimStart('P', 'T');
			return double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		/// <summary>
		/// The minimum's last character is turned into a period unit name and used to place the
		/// lower limit. Without a minimum, every lower limit is cleared.
		/// </summary>
		private void AddLowerDurationConstraint(CONSTRAINT_DURATION dc)
		{	
			if(dc.HasRangeConstraint() && dc.HasMinimum())
			{
				int l = dc.Minimum.Length;
				string flag = InternationalisationUnits.GetInternationalPeriodDurationUnit(dc.Minimum.Substring(l-1));
				
				foreach(ListValueItem lvi in _listUnits)
				{
					var nc = (NumberConstraint<double>)lvi.Value;
					
					if(nc.Unit == flag && TryParseDurationLimit(dc.Minimum, out var d)) 
					{
						nc.ArchetypeRange.HasLower		= true;
						nc.ArchetypeRange.Lower			= d;
					}
					break;
				}
			}
			else
			{
				RemoveConstraint(true);
			}
		}
		
		/// <summary>
		/// isLower true clears every lower limit; false clears every upper limit.
		/// </summary>
		private void RemoveConstraint(bool isLower)
		{
			foreach(ListValueItem lvi in _listUnits)
			{
				var nc = (NumberConstraint<double>)lvi.Value;
				if(isLower)
					nc.ArchetypeRange.HasLower = false;
				else
					nc.ArchetypeRange.HasUpper = false;
			}
		}

		/// <summary>
		/// Null means no numeric range was loaded, which counts as unchanged.
		/// </summary>
		public bool HasTemplateNumericRangeChanged()
		{
			if(_numericRange != null && _numericRange.HasTemplateConstraint())
				return true;
			
			return false;
		}
		
		public bool HasNumericRange()
		{
			return _numericRange != null;
		}
		
		/// <summary>
		/// Built once for element nodes. A count gives a range from the archetype limits, and a
		/// count interval takes its upper bound first and then the lower limits. A quantity
		/// interval fills the unit list instead, unless units are already loaded, and leaves the
		/// numeric range null.
		/// </summary>
		public AbstractNumericConstraint TemplateNumericConstraint
		{
			get
			{
				if(_numericRange == null)
				{
					if(EhrTypeAsString() == "ehrclasses.element")
					{
						var tc = TemplateDataValueTyped.DataConstraint;
						switch(tc.DataConstraintType)
						{
							case CONSTRAINT.ConstraintType.COUNT:
						        AddCountConstraint((CONSTRAINT_COUNT) tc);
						        break;
						    case CONSTRAINT.ConstraintType.INTERVAL:
								var ci = (CONSTRAINT_INTERVAL)tc;
						        var numberType = ci.TypeOfInterval();
						        switch (numberType)
						        {
						            case CONSTRAINT.ConstraintType.QUANTITY:
                                        if (_listUnits != null)
                                            break;
                                        _listUnits = new List<ListValueItem>();
                                        if (ci.Upper != null)
						                {
                                            AddQuantityConstraints((CONSTRAINT_QUANTITY)ci.Upper);
						                    if (ci.Lower != null)
						                    {
                                                AddLowerQuantityConstraint((CONSTRAINT_QUANTITY)ci.Lower);
                                            }
						                }
                                        else if (ci.Lower != null)
						                {
                                            AddQuantityConstraints((CONSTRAINT_QUANTITY)ci.Lower);
                                        }
						                else
						                {
						                    AddQuantityConstraints(null);
						                }
                                        break;
						            
									case CONSTRAINT.ConstraintType.COUNT:
						                if (ci.Upper != null)
						                {
                                            AddCountConstraint((CONSTRAINT_COUNT)ci.Upper);
						                    if (ci.Lower != null)
						                    {
                                                AddLowerCountConstraint((CONSTRAINT_COUNT)ci.Lower);
                                            }
						                }
						                else if (ci.Lower != null)
						                {
                                            AddCountConstraint((CONSTRAINT_COUNT)ci.Lower);
                                        }
						                else
						                {
						                    AddCountConstraint(null);
						                }
						                break;
						            default:
						                break;
						        }
						        break;
						    default:
						        break;
						}
					}
					
					// Only a loaded numeric range is subscribed to. Non-numeric nodes leave it null.
					if (_numericRange != null)
						_numericRange.AfterUpdate += NumericRangeUpdated;
				}
				
				return _numericRange;
			}
			set{ _numericRange = value; }
		}
		
		/// <summary>
		/// Any edit to the numeric range marks the owning templateDisplay dirty.
		/// </summary>
		public void NumericRangeUpdated(object sender, EventArgs e)
		{
			templateDisplay td = (templateDisplay)TreeView.Parent;
			td.IsDirty = true;
		}
		
		/// <summary>
		/// A null constraint, or one with no limits, gives a NumberConstraint with no archetype
		/// range.
		/// </summary>
		private void AddCountConstraint(CONSTRAINT_COUNT ct)
		{
            var nc = new NumberConstraint<int>();

		    if (ct != null)
		    {
		        if (ct.HasMaximumValue || ct.HasMinimumValue)
		        {
		            nc.ArchetypeRange.HasLower = ct.HasMinimumValue;
		            nc.ArchetypeRange.HasUpper = ct.HasMaximumValue;
		            nc.ArchetypeRange.IncludesLower = ct.IncludesMinimum;
		            nc.ArchetypeRange.IncludesUpper = ct.IncludesMaximum;
		            if (nc.ArchetypeRange.HasLower)
		                nc.ArchetypeRange.Lower = ct.MinimumValue;
		            if (nc.ArchetypeRange.HasUpper)
		                nc.ArchetypeRange.Upper = ct.MaximumValue;
		        }
		    }
		    
			_numericRange = nc;
		}
		
		/// <summary>
		/// Adds the lower limit of an interval's lower count to the range built from its upper
		/// count. It needs AddCountConstraint to have run first.
		/// </summary>
		private void AddLowerCountConstraint(CONSTRAINT_COUNT ct)
		{
			var nc = (NumberConstraint<int>)_numericRange;
			nc.ArchetypeRange.HasLower		= ct.HasMinimumValue;
			if(nc.ArchetypeRange.HasLower)
			{
				nc.ArchetypeRange.IncludesLower	= ct.IncludesMinimum;
				nc.ArchetypeRange.Lower			= ct.MinimumValue;
			}
		}
		
		/// <summary>
		/// Returns true at the first template difference found. Hidden, cloned and
		/// changed-occurrence nodes count first. Locatables then check their name, name query and
		/// condition. Elements check many value-level changes, events only check their event
		/// constraint, and entries only check subjects.
		/// </summary>
		public bool Updated
		{
			get
			{	
				if(_ehr_object == null)
					return false;
				
				if(_hideOnForm)
					return true; 
				
				if(_cloned)
					return true;
				
				if(UpdatedOccurrences())
					return true;
						
				if(EhrNodeType == EhrType.Locatable)
				{
					if(_name != ""){return true;}
					
					if(NameConstraintQueryFromTemplate){return true;}
					
					if(Condition != null){return true;}
					
					switch(_ehr_object.GetType().Name)
					{
						case "ELEMENT":
							if(_data_value_updated){return true;}
							if(_value != ""){return true;}
							if(!string.IsNullOrEmpty(_annotation)) { return true; }
							if(HasTemplateUnitsChanged()){return true;}
							if(HasTemplateNumericRangeChanged()){return true;}
							if(!_limitToList){return true;}
							if(!_allowTerminologyLookUp){return true;}
							if(HasTemplateValuesChanged()){return true;}
							if(HasNameValuesChanged()){return true;}
							if(HasAllowedTypes()) {return true;}
							if(DataConstraintQueryFromTemplate){return true;}
							if(HasTemplateNullFlavours()){return true;}
							
							break;
						case "POINT_EVENT":
						case "INTERVAL_EVENT":
						case "EVENT":
							return HasTemplateEventConstraint();
						case "OBSERVATION":
						case "EVALUATION":
						case "ACTION":
						case "INSTRUCTION":
							if(HasTemplateDataSubjects()){return true;}
							break;
					}
				}
				return false;
				
			}
		}
		
		/// <summary>
		/// Compares the archetype object's occurrences with the node's template values, which start
		/// as copies. For example, if the archetype is 0..* and the template sets MaxOccurs to 1,
		/// the upper-bound flags differ and this returns true.
		/// </summary>
		public bool UpdatedOccurrences()
		{
			var curentOccurrences = _ehr_object.Occurrences;
				
			if(curentOccurrences.HasMaxVal != _has_max_occurs){return true;}
			
			if(_has_max_occurs)
			{
				if(curentOccurrences.MaxVal != _max_occurs)
					return true;
			}
			
			if(curentOccurrences.MinVal != _min_occurs){return true;}
			
			return false;
		}
		
		private void setImageIndex()
		{
			if(ImageIndex != _base_image_index)
			{
				ImageIndex = _base_image_index;
			}
		}
		
		private void SetIsDirty()
		{
			templateDisplay td = (templateDisplay)TreeView.Parent;
			td.IsDirty = true;
		}
		
		/// <summary>
		/// Reads 1 while unset. A negative value opens the upper bound. Zero orphans every child.
		/// Raising a zero maximum while the first child is disabled gives the children this node's
		/// state back. Each set marks the template dirty.
		/// </summary>
		public int MaxOccurs
		{
			get{ 
				if (_max_occurs == -1)
					return 1;
				
				return _max_occurs;
			}
			set
			{
				if (value < 0)
				{
					_has_max_occurs = false;
					if (FirstNode != null && !((TreeEhrNode)FirstNode).Enabled)
						SetChildNodesState(NodeState.Orphan);
				}
				else
				{
					if (value == 0)
					{
						SetChildNodesState(NodeState.Orphan);
					}
					else if (_max_occurs == 0 && Nodes.Count > 0 && !((TreeEhrNode)FirstNode).Enabled)
					{
						SetChildNodesState(State);
					}
					
					_max_occurs = value;
					_has_max_occurs = true;
				}
				
				SetIsDirty();
			}
		}
		
		/// <summary>
		/// Puts the template maximum back to the archetype's own, or opens it when the archetype
		/// has no upper bound.
		/// </summary>
		public void ResetOccurrences()
		{
			if (_ehr_object != null && _ehr_object.Occurrences.HasMaxVal)
			{
				MaxOccurs = _ehr_object.Occurrences.MaxVal;
				_has_max_occurs = true;
			}
			else
				MaxOccurs = -1;
		}
		
		public int MinOccurs
		{
			get{ 
				if (_min_occurs == -1)
					return 0;
				
				return _min_occurs;
			}
			set
            { 
				_min_occurs = value;
			}
		}
		
		/// <summary>
		/// Turning the flag off also sets the maximum to -1, so MaxOccurs then reads 1.
		/// </summary>
		public bool HasMaxOccurs{
			get{ return _has_max_occurs; }
			set
            { 
				_has_max_occurs = value; 
				if (!_has_max_occurs)
					_max_occurs = -1;
			}
		}
		
		public string ItemName
		{
			get{ return _name; }
		}

		/// <summary>
		/// Gives an archetype root under a slot a name that no sibling of the same archetype has.
		/// When not cloning, a name no other child has exactly is returned at once. Otherwise any "
		/// #n" suffix is removed and a counter grows until no match remains. For example, siblings
		/// "Lab" and "Lab #1" give "Lab #2".
		/// </summary>
		public string EnsureUniqueNameForArchetypedRoot(string a_new_name, bool cloning)
		{
			TreeEhrNode p = Parent as TreeEhrNode;
			if (p == null)
				return a_new_name;

			Check.Require(p.IsSlot(), "Must be a slot");
			Check.Require(IsArchetypeRoot(), "Must be an archetype root");
			
			if(!cloning)
			{
				bool doesntExist = true;
				
				TreeEhrNode n;
				foreach(TreeNode child in Parent.Nodes)
				{
					n = child as TreeEhrNode;
					if(a_new_name == n.Text && n != this)
					{
						doesntExist = false;
						break;
					}
				}
				if(doesntExist)
					return a_new_name;
			}
			
			Regex pattern = new Regex(" #[0-9]*$");
			a_new_name = pattern.Replace(a_new_name,"");
			
			string aid = "";
			aid = ((Archetyped)EhrObject).ArchetypeID.Value;
			string o = a_new_name;
			int counter = 0;
			
			int prev_counter = -1;
			bool ignoreSiblings;
			
			// Each pass raises the counter by at most one. The loop ends after a pass that finds
			// no sibling with the current candidate name.
			while (prev_counter != counter)
			{
				prev_counter = counter;
				
				// Under a slot without an id, the siblings of every slot of the grandparent are
				// searched. Under a slot with an id, or at the top, only this slot's children are
				// searched.
				ignoreSiblings = p.IsSlot() && !string.IsNullOrEmpty(p.SlotId);

				if (Parent.Parent != null && !ignoreSiblings)
				{
					TreeNode slotsParent = Parent.Parent;
					foreach (TreeEhrNode pnode in slotsParent.Nodes)
					{
						if (pnode.IsSlot())
						{
							SetNameAndCounter(pnode.Nodes, aid, o, ref counter);
							if (prev_counter != counter)
							{
								break; // no need to search other siblings
							}
						}
					}
				}
				else
				{
					SetNameAndCounter(Parent.Nodes, aid, o, ref counter);
				}
				
				if (prev_counter != counter)
				{
					o = string.Format("{0} #{1}", a_new_name, counter.ToString());
				}
			}
			
			return o;
		}
		
		/// <summary>
		/// The match is case-insensitive, only covers nodes of the same archetype and skips this
		/// node. The counter grows at most once per collection.
		/// </summary>
		private void SetNameAndCounter(TreeNodeCollection treeCollection, string id, string newName, ref int counter)
		{
			foreach (TreeEhrNode child in treeCollection)
			{
				if (child.EhrNodeType == EhrType.Locatable && child.EhrObject.IsArchetyped && ((Archetyped)child.EhrObject).ArchetypeID.Value == id)
				{
					if (child != this && child.Text.ToLowerInvariant() == newName.ToLowerInvariant())
					{
						counter++;
						break;
					}
				}
			}
		}

		
		public string Value{
			get{ return _value; }
			set{ _value = value; }
		}
		
        public string Annotation
        {
            get { return _annotation; }
            set { _annotation = value; }
        }
		
		#region Building Archetypes
		
		/// <summary>
		/// Writes occurrences as "[min..max]", using either the archetype's values or the
		/// template's, with "*" for an open upper bound. For example, unset template values give
		/// "[0..1]", and an opened maximum gives "[0..*]".
		/// </summary>
		public virtual string BuildConstraintString(bool useArchetypeValues)
		{
			int min, max;
			bool hasMax;
			
			if (useArchetypeValues)
			{
				min = EhrObject.Occurrences.MinVal;
				max = EhrObject.Occurrences.MaxVal;
				hasMax = EhrObject.Occurrences.HasMaxVal;
			}
			else
			{
				min = MinOccurs;
				max = MaxOccurs;
				hasMax = HasMaxOccurs;
			}
			
			var minStr = min.ToString();
			var maxStr = "0";
			if (hasMax)
			{
				maxStr = max.ToString();
			}
			else
			{
				maxStr = "*";
			}
			
			return string.Format("[{0}..{1}]", minStr, maxStr);
		}
		
		#endregion
		
		public void ResetSingleOccurrence()
		{
			MaxOccurs = 1;
			_has_max_occurs = true;
		}
		
		/// <summary>
		/// Sets the state on each child and its subtree, and collects nodes to remove, then removes
		/// them after the loop, since removing during enumeration of Nodes would break it. Reaching
		/// an RMAttributeNode child returns at once and removes nothing.
		/// </summary>
		public void SetChildNodesState(NodeState aNodeState)
		{
			var node = new ArrayList();
			foreach(TreeEhrNode childNode in Nodes)
			{   
				if (childNode is RMAttributeNode){
					return;
				}
				else if (aNodeState == NodeState.FromTemplate && childNode.HasMaxOccurs && childNode.MaxOccurs == 0)
				{
					node.Add(childNode);
				}
				else 
				{
					// Under Normal, children that are template roots become FromTemplate, so
					// embedded templates keep their own state.
					if (aNodeState == NodeState.Normal && childNode.TemplateId != null)
						childNode.State = NodeState.FromTemplate;
					else
						childNode.State = aNodeState;
					childNode.SetChildNodesState(childNode.State);
				}
				
				// Empty children that are neither slots nor elements are removed as well.
				if(childNode.Nodes.Count == 0 && !childNode.IsSlot() && childNode.EhrTypeAsString() != "ehrclasses.element")
				{
					node.Add(childNode);
				}
			}
			
			foreach(TreeNode childNode in node)
			{
				childNode.Remove();
			}
		}
		
		/// <summary>
		/// Renames the item and keeps its name unique. An empty name means the meaning. A name
		/// equal to the meaning, ignoring case, clears the item name and restores archetype
		/// occurrences. Any other name limits the item to one occurrence. The old path is read
		/// first, because EhrPath depends on ItemName, and annotations follow the item to its new
		/// path unless it is being cloned.
		/// </summary>
		internal void SetItemName(string name, bool cloning)
		{
            string oldPath = EhrPath();
            string n = name;
            if (string.IsNullOrEmpty(name))
                n = EhrObject.Meaning;
            
			
			// Unique archetype roots are made unique among slot siblings, while other unique
			// objects keep the name as given.
			if(EhrObject.IsUnique())
			{
				if(IsArchetypeRoot())
				{
					n = EnsureUniqueNameForArchetypedRoot(n, cloning);
				}
			}
			else
			{
				// Repeated objects get a name unique within the parent's items, content or events.
				// Any other type ignores the given name and gets "meaning #k", where k is one more
				// than the number of nodes with the same id. For example, with two existing nodes
				// it gets "meaning #3".
				switch(_ehr_object.GetType().Name)
				{
					case "CLUSTER":
					case "ELEMENT":
						EhrList<ITEM> itemList = ((iContainer<ITEM>)((PathedObject)EhrObject).Parent).Items;
						if (itemList.IsUniqueName(n, EhrObject))
						{
							break;
						}
						else
                        {
                            n = itemList.GetUniqueName( n, EhrObject);
						}
						break;
					
					case "SECTION":
						EhrList<CONTENT_ITEM> sectionList = ((iContainer<CONTENT_ITEM>)((PathedObject)EhrObject).Parent).Items;
						if (sectionList.IsUniqueName(n, EhrObject))
						{
							break;
						}
						else
                        {
                            n = sectionList.GetUniqueName(n, EhrObject);
						}
						break;
					
					case "EVENT":
					case "POINT_EVENT":
					case "INTERVAL_EVENT":
						EhrList<EVENT> eventList = ((HISTORY)((PathedObject)EhrObject).Parent).Events;
						if (eventList.IsUniqueName(n, EhrObject))
						{
							break;
						}
						else
                        {
                            n = eventList.GetUniqueName(n, EhrObject);
						}
						break;
					
					default:
                        n = string.Format("{0} #{1}", EhrObject.Meaning, (((PathedObject)EhrObject).Parent.NumberOfNodesWithId(EhrObject.NodeID) + 1));
						break;
				}
			}

			
			if(_ehr_object.Meaning.Equals(n, StringComparison.OrdinalIgnoreCase))
			{
				_name = "";
				ResetOccurrences();
			}
			else
			{
				_name = n;
				// A named item that allowed more than one occurrence, or had an open upper bound,
				// is limited to one, and the template is marked dirty.
				if((HasMaxOccurs & MaxOccurs > 1) | !HasMaxOccurs)
				{
					MaxOccurs = 1;
					templateDisplay td = (templateDisplay)TreeView.Parent;
					td.MarkDirtyAfterTemplateLoad();
				}
			}
			
			_ehr_object.Name = new DV_TEXT(n);
			Text = n;
			TreeView.Refresh();

            string newPath = EhrPath();
            if (newPath != oldPath & !cloning)
            {
                var tree = TreeView as AnnotatedTemplateTree;
                if (tree != null)
                {
                    tree.ResourceAnnotations.MoveAnnotations(oldPath, newPath);
                }
            }
        }
		
		/// <summary>
		/// Object nodes use their object's prefix, and context nodes use the context's path part.
		/// Slot nodes use their slot path with every "/" removed, for example "/items[id]" becomes
		/// "items[id]".
		/// </summary>
		internal virtual string PathPrefix
		{
			get
			{
				if(_ehr_object != null)
					return _ehr_object.PathPrefix;
				
				if(_context != null){return _context.PathPart();}
				
				if(IsSlot())
				{
					string rStr;
					var str = SlotPath;
					var front = "";
					
					var indx = str.IndexOf("[");
                    if (indx > 0)
                    {
						front = str.Substring(0, indx);
					}
					rStr = front;
						
					rStr = str.Replace("/","");
					return rStr;
				}
				
				return "";
			}
		}
		
		/// <summary>
		/// An id is not unique when the template allows more than one occurrence, or when another
		/// sibling has the same SimpleId.
		/// </summary>
		private bool Unique(string id)
		{
			bool unique = true;
			
			if (HasMaxOccurs && MaxOccurs > 1)
			{
				unique = false;
			}
			else if (!string.IsNullOrEmpty(id) && Parent != null)
			{
				TreeEhrNode node;
				foreach (object child in Parent.Nodes)
				{
					node = child as TreeEhrNode;
					if (node != this && node.SimpleId == id)
					{
						unique = false;
						break;
					}
				}
			}

			return unique;
		}
		
		/// <summary>
		/// The first available of the archetype id, the slot id or the node id, otherwise an empty
		/// string.
		/// </summary>
		private string SimpleId
		{
			get
			{
				string str = "";
				var o = _ehr_object as Archetyped;

                if (o != null && o.ArchetypeID != null)
				{
					str = o.ArchetypeID.Value;
				}
				else if (IsSlot())
				{
					str = SlotId;
				}
				else if (_ehr_object != null)
				{
					str = _ehr_object.NodeID;
				}

				return str;
			}
		}
		
		/// <summary>
		/// Adds a name predicate only when the id is shared and the item has a name. For example,
		/// id1 named Left gives "id1 and name/value='Left'".
		/// </summary>
		private string Id
		{
			get
			{
				string str = SimpleId;
				
				if (!string.IsNullOrEmpty(str) && !string.IsNullOrEmpty(ItemName) && !Unique(str))
				{
					str = string.Format("{0} and name/value='{1}'", str, ItemName);
				}
				
				return str;
			}
		}
		
		protected virtual TreeEhrNode TreeEhrParent
		{
			get
			{
				return Parent as TreeEhrNode;
			}
		}
		
		public string TemplatePath
		{
			get
			{
				return NormalisedTemplatePath(true, false);
			}
		}
		
		/// <summary>
		/// Builds the template path by recursion. Under a slot, the node adds the slot id as well
		/// as its own id, unless slot ids are left out or the prefix already holds it, and then
		/// skips the slot level. Otherwise it uses the prefix alone when the id is empty or already
		/// in it, and "prefix[id]" when there is a prefix or includeRoot is set.
		/// </summary>
		public string NormalisedTemplatePath(bool includeRoot, bool includeSlotId)
		{
			string str;
			TreeEhrNode parent = TreeEhrParent;
			var pp = PathPrefix;
			
			if (parent != null && parent.IsSlot())
			{
				if (!string.IsNullOrEmpty(parent.Id) && includeSlotId != false)
				{
					if (pp.Contains(parent.Id))
					{
						str = string.Format("{0}[{1}]", pp, Id);
					}
					else
					{
						str = string.Format("{0}[{1}][{2}]", pp, parent.Id, Id);
					}
				}
				else
					str = string.Format("{0}[{1}]", pp, Id);
				
				parent = parent.Parent as TreeEhrNode;
			}
            else if (string.IsNullOrEmpty(Id))
			{
				str = pp;
			}
			else if (PathPrefix.Contains(Id))
			{
				str = pp;
			}
			else if (!string.IsNullOrEmpty(pp) || includeRoot)
			{
				str = string.Format("{0}[{1}]", pp, Id);
			}
            else
            {
                str = "";
            }
			
			if (parent != null)
            {
				// A part that starts with "/" is joined to the parent's TemplatePath, which always
				// includes the root and never slot ids. Other parts are joined with "/" using the
				// caller's flags.
				if (str.Length > 0 && str[0] == '/')
                {
					str = parent.TemplatePath + str;
				}
				else
                {
					str = string.Format("{0}/{1}", parent.NormalisedTemplatePath(includeRoot, includeSlotId), str);
				}
			}
			
			return str;
		}
		
		#region Enumeration
		/// <summary>
		/// The kind of tree item. EhrTypeAsString, the image choice and most checks branch on it.
		/// </summary>
		public enum EhrType{
			Locatable = 0,
			Slot,
			EventContext,
			MetaData,
            RMAttribute
        }
		#endregion

		#region NodeState Enumeration
		/// <summary>
		/// Normal nodes are enabled. FromTemplate marks nodes under an embedded template, and
		/// Orphan marks nodes whose parent allows no occurrences.
		/// </summary>
		public enum NodeState
        {
			Normal = 0,
			FromTemplate,
			Orphan
		}
		#endregion
	}
}
