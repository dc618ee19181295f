/*
 * Exposes the selected template tree node to a Windows Forms property grid and applies grid edits
 * back to that node. NodeProperties wraps a TreeEhrNode: CurrentNode must be assigned first,
 * because it caches the archetyped flag and an occurrence pair string, and most other accessors
 * read through to the node. Most setters write to the node, mark the hosting templateDisplay dirty
 * and then refresh its tree view. Attributes on each property supply the grid's labels,
 * categories, converters and drop-down editors. npCustomTypeDescriptor lets a grid show a supplied
 * property collection while routing every edit to one NodeProperties instance,
 * NumericConstraintEditor hosts a numeric constraint control in a drop-down, and Participation
 * wraps a template PARTICIPATION record.
 */
using System;

namespace TemplateTool
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Drawing.Design;
	using System.Text.RegularExpressions;

	/// <summary>
	/// Nearly every property dereferences CurrentNode, so CurrentNode must be set before the grid
	/// reads anything else.
	/// </summary>
	internal class NodeProperties
	{
        #region Private data members
        /// <summary>
        /// The node that the pass-through properties act on; it stays null until CurrentNode is
        /// assigned.
        /// </summary>
        private TreeEhrNode _currentnode;
        [Browsable(false)]
        public dockedTemplateNodeProperties NodePropertyGrid;
		/// <summary>
		/// A copy taken when CurrentNode is set; the IsArchetyped setter changes only this copy,
		/// not the node's EhrObject.
		/// </summary>
		private bool _is_arquetyped = false;
		private string _nodeClass;
		private string _path;
		private string _description;
		/// <summary>
		/// Holds two bracketed occurrence ranges joined by a comma, such as "[0..*],[1..3]"; the
		/// first part comes from BuildConstraintString(true) and the second from
		/// BuildConstraintString(false).
		/// </summary>
		private string _cardinality;
		private Regex[] _include;
		private Regex[] _exclude;
        #endregion
        #region Properties
        [Browsable(false)]
        public TreeEhrNode CurrentNode
        {
            get
            {
                return _currentnode;
            }
            set
            {
                // The node is stored before the two cached values are rebuilt from it; assigning
                // null throws NullReferenceException when EhrObject is read.
                _currentnode = value;
                _is_arquetyped = _currentnode.EhrObject.IsArchetyped;
                _cardinality = string.Format("{0},{1}", _currentnode.BuildConstraintString(true), _currentnode.BuildConstraintString(false));
            }
		}


			/// <summary>
			/// Passes the node's ValueConstraint straight through, with no dirty marking or refresh
			/// on set.
			/// </summary>
			[Editor(typeof(MultipleValueConstraintEditor), typeof(UITypeEditor))]
				 public ValueConstraintProperty MultipleValue
				{
						get
						{
							 return CurrentNode.ValueConstraint;
						}
						set 
						{
							 CurrentNode.ValueConstraint = value;
						}
				}


		/// <summary>
		/// Shown read-only in the grid; the value is the snapshot cached by the CurrentNode setter.
		/// </summary>
		[Internationalisation.TTDisplayName("ArchetypeNode")]
		[TTCategory("Technical")]
		[TTDescription("RootNodeDescription")]
		[ReadOnly(true)]
        [TypeConverter(typeof(BooleanListConverter))]
		public bool IsArchetyped
		{
			get{ return _is_arquetyped;}
			set{_is_arquetyped = value;}
		}

		[Internationalisation.TTDisplayName("Class")]
		[TTCategory("Technical")]
		[TTDescription("ClassDescription")]
		[ReadOnly(true)]
			public string Node_Class
		{
				get{ return _nodeClass;}
				set{_nodeClass = value;}
		}


		[Internationalisation.TTDisplayName("DataType")]
		[TTCategory("DataValue")]
        [TTDescription("DataTypeDescription")]
        [TypeConverter(typeof(ConstraintArray))]
        [Editor(typeof(ListConstraintEditor),typeof(UITypeEditor))]
        public ListValueItem[] DataType
        {
            get
            {
                // Returns an array copy, so the grid edits a separate array and changes reach the
                // node only through the setter.
                return CurrentNode.TemplateAllowedTypes.ToArray();                
            }
            set
            {
                // Only items marked Selected or Added count for the single-type test, but the
                // whole incoming array is stored on the next assignment.
                ListValueItem[] items = GetSelectedItems(value);
                // Evaluated before the allowed types are replaced, so it describes the node as it
                // was before this edit. The cast of items[0].Value runs only when the node had a
                // single type and exactly one item is selected. For example, if the node held one
                // type and the user keeps only that same type selected, this is true and the list
                // values survive.
                bool sameSingleType = ((CurrentNode.SingleDataType() &&
                    items.Length == 1 &&
                    ((ConstraintTypeWithDescription)(items[0].Value)).ConstraintType == CurrentNode.TemplateDataValueTyped.DataConstraint.DataConstraintType));

                CurrentNode.TemplateAllowedTypes = new List<ListValueItem>(value);
                // The list values are cleared when the node allows several types, or when its
                // single type is not the one it held before.
                if (!(CurrentNode.SingleDataType()) || !sameSingleType)
                {
                    CurrentNode.TemplateListValues = null;
                }                
                this.SetTemplateDisplayIsDirty(CurrentNode);
                CurrentNode.TreeView.Refresh();
            }            
        }


        /// <summary>
        /// Builds a new array of the items whose state is Selected or Added, keeping their input
        /// order; an empty input gives an empty array.
        /// </summary>
        private ListValueItem[] GetSelectedItems(ListValueItem[] items)
        {
            List<ListValueItem> itms = new List<ListValueItem>();
            foreach (ListValueItem item in items)
            {
                if (item.StateOfValue == ListValueItem.ValueState.Selected || item.StateOfValue == ListValueItem.ValueState.Added)
                {
                    itms.Add(item);
                }
            }
            return itms.ToArray();
        }
		[Internationalisation.TTDisplayName("Annotation")]
		[TTCategory("Information")]
		[TTDescription("AnnotationDescription")]
			public string Annotation
		{
			// Reads and writes the node's own Annotation; the setter follows the usual write, mark
			// dirty, refresh order.
			get{ return _currentnode.Annotation;}
			set{ 
				_currentnode.Annotation = value;
                this.SetTemplateDisplayIsDirty(_currentnode);
				_currentnode.TreeView.Refresh();
			}
		}
		[Internationalisation.TTDisplayName("Path")]
		[ReadOnly(true)]
		[TTCategory("Technical")]
		[TTDescription("NodePathDescription")]
			public string Path
		{
			get{return _path;}
			set{_path = value;}
		}

		[Internationalisation.TTDisplayName("CompositionCategory")]
		[ReadOnly(true)]
		[TTCategory("Technical")]
		[TTDescription("CompositionCategoryDescription")]
		public string Category
		{
			get 
			{
				// Only COMPOSITION nodes have a category; its enum name is used as a resource key
				// and the localised text is shown, while every other node shows an empty string.
				if(CurrentNode.EhrObject is EhrClasses.COMPOSITION)
				{
					return FindResource.GetString((((EhrClasses.COMPOSITION) CurrentNode.EhrObject).Category).ToString());
				}
				return string.Empty;
			}
		}


		[Internationalisation.TTDisplayName("Description")]
		[ReadOnly(true)]
		[TTCategory("Information")]
		[TTDescription("ArchetypeNodeDescription")]
		public string Description
		{
			// The raw key is stored, and it is localised through FindResource on each read.
			get{return FindResource.GetString(_description);}
			set{_description = value;}
		}
		/// <summary>
		/// With DefaultValue "!", the grid shows the property as unchanged whenever the getter
		/// returns "!".
		/// </summary>
		[Internationalisation.TTDisplayName("Occurrences")]
		[DefaultValue("!")]
		[TypeConverter(typeof(CardinalityConstraint))]
		[Editor(typeof(CardinalityEditor),typeof(UITypeEditor))]
		[TTCategory("Constraints")]
		[TTDescription("OcurrencesDescription")]
		public string Cardinality
		{
			// The grid sees only "!" or "*" from ConstraintChanged, not the stored range pair; the
			// full pair is available through RealConstraint.
			get{return ConstraintChanged();}
			set
			{
				_cardinality = value;
				// Expects "[min..max],[min..max]" and uses only the second range. Tracing
				// "[0..*],[1..3]": the one "],[" fixes the split, so n_min is "1" and n_max is
				// "3", giving MaxOccurs 3 with HasMaxOccurs true and MinOccurs 1. Input that does
				// not match leaves n_max empty, which is not "*", so Convert.ToInt32 throws
				// FormatException.
				Regex regex = new Regex(@"(?<a_con>\[(?<a_min>.+)\.\.(?<a_max>.+)\]),(?<n_con>\[(?<n_min>.+)\.\.(?<n_max>.+)\])");
				Match m = regex.Match(value.ToString());

				int max = 0;
				if(m.Groups["n_max"].Value != "*")
				{
					max = Convert.ToInt32(m.Groups["n_max"].Value);
					CurrentNode.HasMaxOccurs = true;
				}
				else
				{
					// "*" means unbounded, stored as -1 with HasMaxOccurs false; -1 takes the
					// non-zero branch below.
					max = -1;
					CurrentNode.HasMaxOccurs = false;
				}
				// A maximum of zero means the node cannot occur, so its children are marked
				// Orphan. Any other maximum restores the children to FromTemplate when the node
				// itself came from the template, and to Normal otherwise.
				if(max == 0)
				{
					CurrentNode.SetChildNodesState(TreeEhrNode.NodeState.Orphan);
				}
				else
				{
					if(CurrentNode.State == TreeEhrNode.NodeState.FromTemplate)
					{
						CurrentNode.SetChildNodesState(TreeEhrNode.NodeState.FromTemplate);						
					}
					else
					{
						CurrentNode.SetChildNodesState(TreeEhrNode.NodeState.Normal);						
					}
					
				}
				CurrentNode.MaxOccurs = max;
				// The minimum is parsed after MaxOccurs is written, from the n_min group.
				CurrentNode.MinOccurs = Convert.ToInt32(m.Groups["n_min"].Value);
				SetTemplateDisplayIsDirty(_currentnode);
				CurrentNode.TreeView.Refresh();
			}
		}

        [TypeConverter(typeof(TerminologyValueSetConstraint))]
		[Internationalisation.TTDisplayName("Terminology Constraint Binding")]
		[TTCategory("DataValue")]
		[TTDescription("TerminologyConstraintBindingDescription")]
		public string TerminologyConstraintBinding
		{
			get
			{
				// Read-only view of the same query ID that TerminologyValueSet edits.
				return this.CurrentNode.DataConstraintQueryID;
			}
		}

        [Editor(typeof(TermBindingEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(TerminologyValueSetConstraint))]
		[Internationalisation.TTDisplayName("TerminologyValueset")]
		[TTCategory("DataValue")]
		[TTDescription("TerminologyValuesetDescription")]
		public string TerminologyValueSet
		{
			get
			{
				return this.CurrentNode.DataConstraintQueryID;
			}
			set
			{                
                // Only the query ID is stored here; the terminology and language IDs come through
                // the hidden TerminologyID and TermLanguage properties.
                this.CurrentNode.DataConstraintQueryID = value;
                this.SetTemplateDisplayIsDirty(CurrentNode);                    
                CurrentNode.TreeView.Refresh();
			}
		}

		[DefaultValue(true)]
		[Internationalisation.TTDisplayName("LimitToList")]
		[TTCategory("DataValue")]
		[TTDescription("LimitToListDescription")]
        [TypeConverter(typeof(BooleanListConverter))]
		public bool LimitToList
		{
			get
			{
				// Maps to the node's LimitTextToList flag.
				return CurrentNode.LimitTextToList;
			}
			set
			{
				CurrentNode.LimitTextToList = value;
                this.SetTemplateDisplayIsDirty(CurrentNode);
                CurrentNode.TreeView.Refresh();
			}
		}

		[DefaultValue(true)]
		[Internationalisation.TTDisplayName("Terminology lookup")]
		[TypeConverter(typeof(BooleanListConverter))]
		[TTCategory("DataValue")]
		[TTDescription("LimitToTermsetDescription")]
		public bool AllowTerminologyLookUp
		{
			get
			{
				return CurrentNode.AllowTerminologyLookUp;
			}
			set
			{
				CurrentNode.AllowTerminologyLookUp = value;
                this.SetTemplateDisplayIsDirty(CurrentNode);
                CurrentNode.TreeView.Refresh();
			}
		}


		[Internationalisation.TTDisplayName("Valueset")]
		[TTCategory("DataValue")]
		[Editor(typeof(ListConstraintEditor), typeof(UITypeEditor))]
		[TTDescription("ValuesetDescription")]
		[TypeConverter(typeof(ConstraintArray))]
		public ListValueItem[] ListValueSet
		{
			get 
			{			
				// Returns a copy of the node's list values; edits replace the whole list through
				// the setter.
				return CurrentNode.TemplateListValues.ToArray();
			}
			set{
				CurrentNode.TemplateListValues = new List<ListValueItem>(value);
                this.SetTemplateDisplayIsDirty(CurrentNode);
				CurrentNode.TreeView.Refresh();
			}
		}

		[TypeConverter(typeof(ConstraintArray))]
        [Editor(typeof(ListConstraintEditor),typeof(UITypeEditor))]
		[TTCategory("DataValue")]
        [TTDescription("UnitsDescription")]
		[Internationalisation.TTDisplayName("Units")]
		public ListValueItem[] ValueUnits
		{
			get 
			{			
				return CurrentNode.TemplateUnits.ToArray();
			}
			set{
				CurrentNode.TemplateUnits = new List<ListValueItem>(value);
                this.SetTemplateDisplayIsDirty(CurrentNode);
				CurrentNode.TreeView.Refresh();
			}
		}

		[Internationalisation.TTDisplayName("Numeric range")]
		[Editor(typeof(NumericConstraintEditor),typeof(UITypeEditor))]
		[TTCategory("DataValue")]
		[TTDescription("NumericRange")]
		public AbstractNumericConstraint NumericRange
		{
			get 
			{			
				return CurrentNode.TemplateNumericConstraint;
			}
			set
			{
				CurrentNode.TemplateNumericConstraint = value;
                this.SetTemplateDisplayIsDirty(CurrentNode);
				CurrentNode.TreeView.Refresh();
			}
		}

		/// <summary>
		/// Hidden from the grid; it writes the node's data constraint terminology ID without
		/// marking the display dirty or refreshing.
		/// </summary>
		[Browsable(false)]
		public string TerminologyID
		{
			get
			{
				return this.CurrentNode.DataConstraintTerminologyID;
			}
			set
			{
				this.CurrentNode.DataConstraintTerminologyID = value;
			}
		}

		[Browsable(false)]
		public string TermLanguage
		{
			get
			{
				return CurrentNode.DataConstraintLanguageId;
			}
			set
			{
				CurrentNode.DataConstraintLanguageId = value;
			}
		}

		[Internationalisation.TTDisplayName("Value set")]
		[ReadOnly(true)]
		[TTCategory("DataValue")]
		[Description("The terminology subset query that provides the value set for this coded text. Bound in the Archetype.")]
		public string ValueSet_ReadOnly
		{
			get 
			{			
				// Casts the node's object to ELEMENT and its data constraint to CONSTRAINT_TEXT,
				// so any other kind of node throws InvalidCastException. The setter writes the
				// archetype's query ID directly, without marking dirty or refreshing.
				return ((EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_TEXT)((EhrClasses.ELEMENT)CurrentNode.EhrObject).DataValue.DataConstraint).QueryId;
			}
			set
			{
				((EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_TEXT)((EhrClasses.ELEMENT)CurrentNode.EhrObject).DataValue.DataConstraint).QueryId = value;
			}
		}

		[Internationalisation.TTDisplayName("DataSubject")]
		[TTCategory("DataSubject")]
		[Editor(typeof(ListConstraintEditor), typeof(UITypeEditor))]
		[TTDescription("DataSubjectDescription")]
		[TypeConverter(typeof(ConstraintArray))]
		public ListValueItem[] DataSubjects
		{
			get
			{
				// Like the other list properties, the getter hands out a copy and the setter
				// replaces the node's list wholesale.
				return CurrentNode.DataSubjects.ToArray();
			}
			set
			{
				CurrentNode.DataSubjects = new List<ListValueItem>(value);
                this.SetTemplateDisplayIsDirty(CurrentNode);
				CurrentNode.TreeView.Refresh();
			}
		}

		[Internationalisation.TTDisplayName("NullValue")]
		[TypeConverter(typeof(ConstraintArray))]
		[Editor(typeof(ListConstraintEditor), typeof(UITypeEditor))]
		[TTCategory("DataValue")]
		[TTDescription("NullValueDescription")]
		public ListValueItem[] NullFlavor
		{
			get 
			{
				return CurrentNode.NullFlavours.ToArray();
			}
			set
			{
				CurrentNode.NullFlavours = new List<ListValueItem>(value);
                this.SetTemplateDisplayIsDirty(CurrentNode);
				CurrentNode.TreeView.Refresh();
			}
		}

		[Internationalisation.TTDisplayName("Formalism")]
		[TTCategory("DataValue")]
		[Editor(typeof(FormalismEditorPresenter),typeof(UITypeEditor))]
		[TTDescription("FormalismDescription")]
        [TypeConverter(typeof(ConstraintArray))]		
		public ListValueItem[] Formalism
		{
			get 
			{			
				// Reads and writes the same TemplateListValues as ListValueSet, so a change
				// through either is seen by both; only the editor differs.
				return CurrentNode.TemplateListValues.ToArray();
			}
			set{
				CurrentNode.TemplateListValues = new List<ListValueItem>(value);
                this.SetTemplateDisplayIsDirty(CurrentNode);
				CurrentNode.TreeView.Refresh();
			}
		}

		/// <summary>
		/// Hidden from the grid; gives callers the full range pair that the Cardinality getter
		/// reduces to one symbol.
		/// </summary>
		[Browsable(false)]
		public string RealConstraint
		{
			get
			{
				return _cardinality;
			}
		}
		/// <summary>
		/// Here each minimum must be exactly one character, while the Cardinality setter accepts
		/// longer ones. Example: "[0..1],[0..1]" has equal range texts and gives "!", while
		/// "[0..*],[1..1]" gives "*". A pair that does not match, such as one with a two-digit
		/// minimum, leaves both groups empty; they compare equal, so "!" is returned. A null pair,
		/// as before CurrentNode is set, throws from Regex.Match.
		/// </summary>
		private string ConstraintChanged()
		{
			Regex regex = new Regex(@"(?<a_con>\[(?<a_min>.)\.\.(?<a_max>.*)\]),(?<n_con>\[(?<n_min>.)\.\.(?<n_max>.*)\])");
			Match m = regex.Match(_cardinality);
			if(m.Groups["a_con"].Value == m.Groups["n_con"].Value)
			{
				return "!";
			}
			else
			{
				return "*";
			}
		}

		[Internationalisation.TTDisplayName("Name")]
		[TTCategory("Name")]
		[TTDescription("NameDescription")]
		public string ItemName
		{
			get{ return _currentnode.ItemName;}
			set
			{
				string optionalName = value;
				// Only archetyped Locatable nodes that have a parent fall back to the archetype's
				// Meaning when the name is cleared; a root or non-archetyped node keeps the empty
				// name.
				if(CurrentNode.EhrNodeType == TreeEhrNode.EhrType.Locatable)
				{
					if(CurrentNode.EhrObject.IsArchetyped && CurrentNode.Parent != null)
					{

						templateDisplay td = (templateDisplay)CurrentNode.TreeView.Parent;
						if (string.IsNullOrEmpty(optionalName))
						{
						   optionalName= CurrentNode.EhrObject.Meaning;
						}
					}
				}

				// The chosen name goes through SetItemName rather than being assigned directly,
				// and the display is marked dirty afterwards.
				_currentnode.SetItemName(optionalName,false);
                this.SetTemplateDisplayIsDirty(_currentnode);
			}
		}

		[Internationalisation.TTDisplayName("EventType")]
		[TTCategory("Data")]
		[Editor(typeof(ListConstraintEditor), typeof(UITypeEditor))]
		[TTDescription("EventTypeDescription")]
        [TypeConverter(typeof(ConstraintArray))]
        public ListValueItem[] EventType
		{
			get 
			{			
                // The event properties below follow the same copy-out and replace-on-set pattern.
                return CurrentNode.TemplateEventTypes.ToArray();
			}
			set{
                CurrentNode.TemplateEventTypes = new List<ListValueItem>(value);
                this.SetTemplateDisplayIsDirty(CurrentNode);
				CurrentNode.TreeView.Refresh();
			}
		}

		[Internationalisation.TTDisplayName("EventOffset")]
		[Editor(typeof(DurationEditorPresenter), typeof(UITypeEditor))]
		[ReadOnly(false)]
		[TTCategory("Data")]
		[TTDescription("EventOffsetDescription")]
		public string Offset
		{
			get
			{
                // Shows an empty string both when no offset exists and when one exists without a
                // value.
                if (CurrentNode.TemplateEventOffset == null || CurrentNode.TemplateEventOffset.HasValue == false)
					return string.Empty;
                return CurrentNode.TemplateEventOffset.IsoDuration;
			}
			set
			{
				// An empty or null value clears the offset to null. Any other value must pass
				// DV_DURATION.ValidStringFormat, and the ArgumentException is thrown before
				// anything is assigned, so the node keeps its previous offset.
				EhrClasses.openEHR.Data_types.DV_DURATION newVal = null;
				if(!string.IsNullOrEmpty(value))
				{
					if(!EhrClasses.openEHR.Data_types.DV_DURATION.ValidStringFormat(value))
						throw new ArgumentException("Offset is not a valid ISO8601 duration value");
					else
					{
						newVal = new EhrClasses.openEHR.Data_types.DV_DURATION();
						newVal.IsoDuration = value;
					}
				}
				CurrentNode.TemplateEventOffset = newVal;
                this.SetTemplateDisplayIsDirty(CurrentNode);
				CurrentNode.TreeView.Refresh();
			}
		}

		[Internationalisation.TTDisplayName("Duration")]
		[Editor(typeof(DurationEditorPresenter), typeof(UITypeEditor))]
		[ReadOnly(false)]
		[TTDescription("DurationDescription")]
		[TTCategory("Data")]
		public string Width
        {
			get
			{
				// Same rules as Offset: empty when absent or valueless, cleared on empty input,
				// and validated before any assignment.
				if(CurrentNode.TemplateEventWidth == null || CurrentNode.TemplateEventWidth.HasValue == false)
					return string.Empty;
				return CurrentNode.TemplateEventWidth.IsoDuration;
			}
			set
			{
				EhrClasses.openEHR.Data_types.DV_DURATION newVal = null;
				if(!string.IsNullOrEmpty(value))
				{
					if(!EhrClasses.openEHR.Data_types.DV_DURATION.ValidStringFormat(value))
						throw new ArgumentException("Width is not a valid ISO8601 duration value");
					else
					{
						newVal = new EhrClasses.openEHR.Data_types.DV_DURATION();
						newVal.IsoDuration = value;
					}
				}
				CurrentNode.TemplateEventWidth=newVal;
                this.SetTemplateDisplayIsDirty(CurrentNode);
				CurrentNode.TreeView.Refresh();
			}
		}

        [TypeConverter(typeof(ConstraintArray))]
        [Internationalisation.TTDisplayName("MathAggregates")]
		[Editor(typeof(ListConstraintEditor), typeof(UITypeEditor))]
		[TTDescription("MathAggregatesDescription")]
        [TTCategory("Data")]
        public ListValueItem[] MathFunctions
		{
			get 
			{			
				// Copy-out and whole-list replacement, as with the other list properties.
				return CurrentNode.TemplateEventMathAggregations.ToArray();
			}
			set{
                CurrentNode.TemplateEventMathAggregations = new List<ListValueItem>(value);
                this.SetTemplateDisplayIsDirty(CurrentNode);
				CurrentNode.TreeView.Refresh();
			}
		}

        [Editor(typeof(TermBindingEditor), typeof(UITypeEditor))]
		[Internationalisation.TTDisplayName("NodeNameTerminologyValueset")]
		[TypeConverter(typeof(TerminologyValueSetConstraint))]
		[TTCategory("Name")]
		[TTDescription("NodeNameTerminologyValuesetDescription")]
		public string NameTerminologyValueSet
		{
			get
			{
				return this.CurrentNode.NameConstraintQueryID;
			}
			set
			{
				// An empty value clears all three name-constraint fields. A non-empty value stores
				// only the query ID, and the check below then clears all three unless the
				// terminology ID and language were already set through NameTerminologyID and
				// NameTermLanguage. For example, with the language "en" set but no terminology ID,
				// entering a query ID leaves all three empty.
				if (string.IsNullOrEmpty(value))
				{
					CurrentNode.NameConstraintQueryID = string.Empty;
					CurrentNode.NameConstraintTerminologyID = string.Empty;
					CurrentNode.NameConstraintLanguageId = string.Empty;
				}
				else
				{
					CurrentNode.NameConstraintQueryID = value;

				}
				if (
					string.IsNullOrEmpty(this.CurrentNode.NameConstraintLanguageId)
					|| string.IsNullOrEmpty(this.CurrentNode.NameConstraintQueryID)
					|| string.IsNullOrEmpty(this.CurrentNode.NameConstraintTerminologyID)
					)
				{
					CurrentNode.NameConstraintQueryID = string.Empty;
					CurrentNode.NameConstraintTerminologyID = string.Empty;
					CurrentNode.NameConstraintLanguageId = string.Empty;
				}
                this.SetTemplateDisplayIsDirty(CurrentNode);
                CurrentNode.TreeView.Refresh();
			}
		}

		/// <summary>
		/// Hidden from the grid; it sets one of the three fields that NameTerminologyValueSet
		/// requires before a query ID is kept.
		/// </summary>
		[Browsable(false)]
		public string NameTerminologyID
		{
			get
			{
				return this.CurrentNode.NameConstraintTerminologyID;
			}
			set
			{               
                this.CurrentNode.NameConstraintTerminologyID = value;                
			}
		}

		[Browsable(false)]
		public string NameTermLanguage
		{
			get
			{
				return CurrentNode.NameConstraintLanguageId;
			}
			set
			{
				CurrentNode.NameConstraintLanguageId = value;
			}
		}

		[TTCategory("NodeNameValueset")]
		[TypeConverter(typeof(ConstraintArray))]
		[Editor(typeof(ListConstraintEditor), typeof(UITypeEditor))]
		[TTDescription("NodeNameValuesetDescription")]
		public ListValueItem[] NameValueSet
		{
			get 
			{			
				return CurrentNode.TemplateNameValues.ToArray();
			}
			set
			{
				CurrentNode.TemplateNameValues = new List<ListValueItem>(value);
				// Called after the list is replaced, so it works from the new name values.
				CurrentNode.SetNameText();
                this.SetTemplateDisplayIsDirty(CurrentNode);
				CurrentNode.TreeView.Refresh();
			}
		}
        
        /// <summary>
        /// Every content-changing setter calls this before refreshing. It assumes the node's tree
        /// view is hosted directly in a templateDisplay; any other parent makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private void SetTemplateDisplayIsDirty(TreeEhrNode node)
        {
            templateDisplay td = (templateDisplay) node.TreeView.Parent;
            td.IsDirty = true;
        }


		[Internationalisation.TTDisplayName("DefaultInstanceValue")]
		[TTCategory("DataValue")]
		[TTDescription("DefaultInstanceValueDescription")]
			public string Value
            {
			// Shares the node's Value with ValueFromList; the two properties differ only in how
			// the grid edits it.
			get{ return _currentnode.Value;}
			set{ 
				_currentnode.Value = value;
                this.SetTemplateDisplayIsDirty(_currentnode);
				_currentnode.TreeView.Refresh();}
		}

        [Internationalisation.TTDisplayName("DefaultInstanceValueFromList")]
		[TTCategory("DataValue")]
		[TTDescription("DefaultInstanceValueFromListDescription")]
		[TypeConverter(typeof(ConstraintArray))]
		[Editor(typeof(ChooseFromListEditor), typeof(UITypeEditor))]
		public object ValueFromList
		{
			get{ return _currentnode.Value;}
			set{ 
				// The chosen list entry is stored as its ToString text; a null value throws
				// NullReferenceException here.
				_currentnode.Value = value.ToString();
                this.SetTemplateDisplayIsDirty(_currentnode);
				_currentnode.TreeView.Refresh();}
		}

		[Internationalisation.TTDisplayName("Conditional")]
		[TTDescription("ConditionalDescription")]
		[TTCategory("Information")]
		[Editor(typeof(ConditionalNodeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(XmlConverter))]
		public object ConditionalStatement
		{
			get
			{
				return _currentnode.Condition;
			}
			set
			{
				// The value must be an EhrReaders.Template.condition; null passes the cast, and
				// any other type throws InvalidCastException.
				_currentnode.Condition = (EhrReaders.Template.condition)value;
                this.SetTemplateDisplayIsDirty(_currentnode);
				_currentnode.TreeView.Refresh();
			}
		}

		[Internationalisation.TTDisplayName("SlotIncludeConstraint")]
		[TTCategory("Slot")]
		[TTDescription("SlotIncludeConstraintDescription")]
		[ReadOnly(true)]
		[TypeConverter(typeof(ConstraintArray))]
		public System.Text.RegularExpressions.Regex[] Include
		{
			get
			{
				// Kept on this object rather than on the node, and shown read-only; they hold
				// whatever the creator assigned, and stay null otherwise.
				return _include;
			}
			set
			{
				_include = value;
			}
		}

		[Internationalisation.TTDisplayName("SlotExcludeConstraint")]
		[TTCategory("Slot")]
		[TTDescription("SlotExcludeConstraintDescription")]
		[ReadOnly(true)]
		[TypeConverter(typeof(ConstraintArray))]
		public System.Text.RegularExpressions.Regex[] Exclude
		{
			get
			{
				return _exclude;
			}
			set
			{
				_exclude = value;
			}
		}
        #endregion
    }


	#region custom type descriptor for ourObject

	/// <summary>
	/// Reports no attributes, name, converter, editor or events of its own, so a grid sees only the
	/// property descriptors given to the constructor.
	/// </summary>
	internal class npCustomTypeDescriptor:ICustomTypeDescriptor 
	{
		NodeProperties _np;
		PropertyDescriptorCollection _props;

		public npCustomTypeDescriptor(NodeProperties np, PropertyDescriptorCollection props) 
		{
			_np = np;
			_props = props;
		}


		#region Implementation of ICustomTypeDescriptor

		/// <summary>
		/// Get the attributes for the object instance.
		/// </summary>
		/// <returns>An empty attribute collection.</returns>
		public AttributeCollection GetAttributes()
		{
			return new AttributeCollection(null);
		}


		/// <summary>
		/// Get the class name for the object instance.
		/// </summary>
		/// <returns>The class name for the object instance.</returns>
		public string GetClassName()
		{
			return null;
		}


		/// <summary>
		/// Get the component name for the object instance.
		/// </summary>
		/// <returns>The component name for the object instance.</returns>
		public string GetComponentName()
		{
			return null;
		}


		/// <summary>
		/// Get the converter for the object instance.
		/// </summary>
		/// <returns>The converter type for the object instance.</returns>
		public TypeConverter GetConverter()
		{
			return null;
		}


		/// <summary>
		/// Get the default event for the object instance.
		/// </summary>
		/// <returns>Event Descriptor for the object instance.</returns>
		public EventDescriptor GetDefaultEvent()
		{
			return null;
		}


		/// <summary>
		/// Get the default property for the object instance.
		/// </summary>
		/// <returns>Property Descriptor for the object instance.</returns>
		public PropertyDescriptor GetDefaultProperty()
		{
			return null;
		}


		/// <summary>
		/// Get the editor of a certain type for the object instance.
		/// </summary>
		/// <param name="editorBaseType">A type to retrieve the editor of.</param>
		/// <returns>An editor of the given type for the component instance.</returns>
		public object GetEditor(Type editorBaseType)
		{
			return null;
		}


		/// <summary>
		/// Get the events for the object instance.
		/// </summary>
		/// <returns>An EventDescriptor for the object instance.</returns>
		public EventDescriptorCollection GetEvents()
		{
			return new EventDescriptorCollection(null);
		}


		/// <summary>
		/// Get the events for the object instance.
		/// </summary>
		/// <param name="attributes">Attributes to get events for.</param>
		/// <returns>Event descriptors for the given attributes.</returns>
		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return new EventDescriptorCollection(null);
		}


		/// <summary>
		/// Get the properties for the object instance.
		/// </summary>
		/// <returns>Property descriptors for the object instance.</returns>
		public PropertyDescriptorCollection GetProperties()
		{
			//return the property descriptors
			return _props;
		}


		/// <summary>
		/// Get the properties of a certain type.
		/// </summary>
		/// <param name="attributes">Attributes to get properties for.</param>
		/// <returns>Property descriptors for the given attributes.</returns>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The attribute filter does not narrow the result; the collection given to the
			// constructor is returned as it stands.
			TypeDescriptor.GetProperties(this, attributes, true);
			return _props;
		}


		/// <summary>
		/// Get the owner of a certain property.
		/// </summary>
		/// <param name="pd">A Property Descriptor to get the owner of.</param>
		/// <returns>The owner for the property.</returns>
		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			// Returning the wrapped NodeProperties makes each descriptor get and set values on it
			// rather than on this descriptor object.
			return _np;
		}
		#endregion

	}

	#endregion

	#region Class NumericConstraintEditor
	/// <summary>
	/// Shows the editor as a drop-down arrow in the grid.
	/// </summary>
	public class NumericConstraintEditor: UITypeEditor {
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
			return UITypeEditorEditStyle.DropDown;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			// When no editor service is available, the value is returned untouched.
			IWindowsFormsEditorService svc = 
				provider.GetService(typeof(IWindowsFormsEditorService)) 
				as IWindowsFormsEditorService;
			if (svc != null) {
				// The control receives the current constraint object; DropDownControl blocks until
				// the drop-down closes, and the same reference is then handed back to the grid.
				NumericConstraint numConstraint = new NumericConstraint();
				numConstraint.Constraint = (AbstractNumericConstraint) value;
				svc.DropDownControl(numConstraint);
			}
			return value;
		}
	}
	#endregion


    /// <summary>
    /// Wraps a template PARTICIPATION record so it can be listed and edited by name.
    /// </summary>
    public class Participation
    {
        private EhrReaders.Template.PARTICIPATION _participation;
        public Participation(EhrReaders.Template.PARTICIPATION templateParticipation)
        {
            _participation = templateParticipation;
        }
        /// <summary>
        /// A new participation starts with the localised NewParticipation text as its name.
        /// </summary>
        public Participation()
        {
            _participation = new EhrReaders.Template.PARTICIPATION();
            _participation.participationName = InternationalisationText.NewParticipation;
        }
        public EhrReaders.Template.PARTICIPATION TemplateParticipation
        {
            get
            {
                return _participation;
            }
            set
            {
                _participation = value;
            }
        }
        public string Name
        {
            get
            {
                return _participation.participationName;
            }
            set
            {
                _participation.participationName = value;
            }
        }

        /// <summary>
        /// Lists and grids that call ToString show the participation's name.
        /// </summary>
        public override string ToString()
        {
            return _participation.participationName;
        }

        public EhrReaders.Template.textConstraint Function
        {
            get
            {
                // Reading Function creates an empty textConstraint and stores it on the record, so
                // even a read can change the wrapped object; Mode below works the same way.
                if (_participation.function == null)
                    _participation.function = new EhrReaders.Template.textConstraint();
                return _participation.function;
            }
            set
            {
                _participation.function = value;
            }
        }

        public EhrReaders.Template.textConstraint Mode
        {
            get
            {
                if (_participation.mode == null)
                    _participation.mode = new EhrReaders.Template.textConstraint();
                return _participation.mode;
            }
            set
            {
                _participation.mode = value;
            }
        }

        /// <summary>
        /// Maps straight to the record's timingRequired flag.
        /// </summary>
        public bool TimeRequired
        {
            get
            {
                return _participation.timingRequired;
            }
            set
            {
                _participation.timingRequired = value;
            }
        }
    }
}
