/*
 * Shows the properties of the selected query-tree node, archetype or query template in a dockable
 * window that holds a single PropertyGrid. Each selection builds a small adapter object:
 * Node_Properties, ArchetypeMetaData or TemplateMetaData. For nodes and archetypes the adapter is
 * wrapped in a custom type descriptor that exposes only the properties suited to that node's class
 * and constraint type. Setters write straight through to the QueryTreeEhrNode or TEMPLATE, set
 * IsDirty on the owning tree display and usually refresh its tree view, so this window itself
 * never reports unsaved changes. The custom UI editors and type converters get the adapter back
 * through the descriptor's GetPropertyOwner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using EhrReaders;
using EhrReaders.Template;
using TalroTor.EhrBank;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using OpenEhr.V1;
using WeifenLuo.WinFormsUI.Docking;

namespace TemplateTool.Query
{
    /// <summary>
    /// Docked tool window whose ITemplateToolWindow members describe a single-instance window with
    /// no file of its own. Opening and saving through it always return false, and it never reports
    /// itself dirty.
    /// </summary>
    public class DockedQueryNodeProperties : DockContent, ITemplateToolWindow
    {
        /// <summary>
        /// Node most recently passed to GetPropertyObject with a non-null value. GetNodeInformation
        /// and the Node_Properties adapter read it, so it must be set before they run.
        /// </summary>
        private QueryTreeEhrNode currentNode;
        /// <summary>
        /// Stored and handed back by the WindowsManager property only.
        /// </summary>
        private WindowsManager windowsManager;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The one grid that makes up the window. Every selection replaces its SelectedObject with
        /// a new adapter or descriptor.
        /// </summary>
        private System.Windows.Forms.PropertyGrid QueryNodeProperties;

        #region Constructors (1)
    
        public DockedQueryNodeProperties ()
        {
            InitializeComponent ();
            // With HideOnClose off, closing the tab closes the form instead of just hiding it.
            HideOnClose = false;
        }
    
        #endregion Constructors
    
        #region Events (2)
    
        // declare the event
        public event WindowEdited IsDirtyChanged;
        public event ErrorsToDisplay DisplayErrors;
        
        #endregion Events

        #region Properties (10)

        /// <summary>
        /// The getter unwraps the ArchetypeMetaData from the amCustomTypeDescriptor that the setter
        /// placed in the grid. It is only valid while the grid still holds that wrapper; with a
        /// node or template selected instead, the cast throws.
        /// </summary>
        public ArchetypeMetaData ArchetypeMetaData {
          get {
            return (ArchetypeMetaData) ((amCustomTypeDescriptor) QueryNodeProperties.SelectedObject).GetPropertyOwner (null);
          }
          // Builds a descriptor collection holding only the properties listed below, in that
          // order. The grid then shows this fixed subset instead of every public property of the
          // metadata object.
          set {
            // Create an empty property descriptor collection.
            PropertyDescriptorCollection coll = new PropertyDescriptorCollection (null);

            // Get the property descriptor collection for the object.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties (value);

            coll.Add (props ["ArchetypeId"]);
            // Specializes is listed only when it differs from string.Empty. A null value also
            // differs from it, so a null Specializes is still listed.
            if (value.Specializes != string.Empty) coll.Add (props ["Specializes"]);
            coll.Add (props ["ConceptDescription"]);
            coll.Add (props ["Purpose"]);
            coll.Add (props ["Use"]);
            coll.Add (props ["Misuse"]);

            amCustomTypeDescriptor src = new amCustomTypeDescriptor (value, coll);
            QueryNodeProperties.SelectedObject = src;

            // The tab caption tells the user which kind of object the grid now shows.
            base.TabText = InternationalisationText.ArchetypeMetadata;
          }
        }
        
        /// <summary>
        /// Shows the query template's identification, use and metadata fields. For a null template
        /// GetMetaDataObject returns null, and the grid is emptied.
        /// </summary>
        public void MetaDataNode(TEMPLATE template, QueryTreeEhrNode node)
        {
          QueryNodeProperties.SelectedObject = GetMetaDataObject (template, node);
          TabText = InternationalisationText.TemplateNodeProperties;
        }

        public QueryTreeEhrNode CurrentNode {
          get {
            return currentNode;
          }
          // The value must not be null, because its Enabled flag is read first. Copying that flag
          // onto the window leaves the grid uneditable for disabled nodes.
          set {
            // disallow changes to a node that is not enabled..
            Enabled = value.Enabled;
            // The getter returns currentNode, which GetPropertyObject updates, so this setter
            // needs no assignment of its own.
            QueryNodeProperties.SelectedObject = GetPropertyObject (value);
            TabText = InternationalisationText.QueryNodeProperties;
          }
        }

        /// <summary>
        /// Always false: this window never holds a new, unsaved document.
        /// </summary>
        public bool IsNew {
          get {
            return false;
          }
        }

        /// <summary>
        /// Exposes the grid itself so other code can work with the current selection.
        /// </summary>
        public PropertyGrid PropertyGrid {
          get {
            return QueryNodeProperties;
          }
        }
        #endregion Properties

        #region Methods (13)
        // Private Methods (13) 
        private object GetMetaDataObject(TEMPLATE template, QueryTreeEhrNode node)
        {
          // A null template yields null, which clears the grid.
          if (template != null)
          {
            // The TemplateMetaData constructor fills in a missing id, description and
            // other_details on the template itself. So merely showing a template can change it and
            // mark the display dirty.
            return new TemplateMetaData(template, node);
          }
          return null;
        }

        /// <summary>
        /// Chooses the adapter by the openEHR class that GetClassType derives from the node's EHR
        /// type string. It returns null, leaving an empty grid, for a null node, an event context,
        /// or a Slot that has no slot entries.
        /// </summary>
        private object GetPropertyObject (QueryTreeEhrNode node)
        {
          if (node != null) 
          {
            // Stored before the switch, because GetNodeInformation and the adapter it builds read
            // currentNode instead of taking the node as a parameter.
            currentNode = node;
            ClassType nodeClass = openEhrClass.GetClassType (currentNode.EhrTypeAsString ());
            switch (nodeClass)
            {
              // A structure slot carries its single constraint on the StructureSlot object, so the
              // EhrObject is cast to reach it.
              case ClassType.SlotForStructure :
                // fixed sizeof array in EhrReaders, but slot even in queries should only have one constraint:
                return GetSlotInformation(nodeClass, ((EhrClasses.openEHR.Data_structures.StructureSlot) currentNode.EhrObject).Constraint );
              case ClassType.Slot :
                // Only the first slot's constraint is shown. With no slots, control breaks out of
                // the switch and the method returns null.
                if (currentNode.Slots.Length > 0) 
                {
                  // slot in this case only has one constraint.
                  return GetSlotInformation (nodeClass, currentNode.Slots [0].Constraint);
                }
                break;
              // The element's data constraint is passed on, but GetElementInformation forwards
              // just the class and the element's EHR path. GetNodeInformation reads the constraint
              // again from currentNode.
              case ClassType.Element :
                return GetElementInformation (nodeClass, ((EhrClasses.ELEMENT) currentNode.EhrObject).DataValue.DataConstraint, currentNode.EhrPath ());
              case ClassType.EventContext:
                // Event context nodes get no properties; the grid is emptied.
                return null;
              default :
                // Every other class is treated as a PathedObject and shown with its archetype
                // path. If the EhrObject is not a PathedObject, the cast throws
                // InvalidCastException.
                return GetNodeInformation (nodeClass, ((EhrClasses.PathedObject) currentNode.EhrObject).ArchetypePath);
            }
          }
          return null;
        }
        #region Node Property Grids
    
        /// <summary>
        /// Copies the slot's include and exclude patterns into fresh arrays and exposes only those
        /// two read-only properties. The adapter's CurrentNode is never set here, which holds only
        /// because none of the node-backed properties is placed in the collection.
        /// </summary>
        private object GetSlotInformation (ClassType a_class, EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_SLOT a_slot_constraint)
        {
          Node_Properties np = new Node_Properties ();
    
          // copy the regular expressions 
          Regex[] incl = new Regex [a_slot_constraint.Include.Count];
          // A constraint list with Count 0 gives an empty array, which ConstraintArray displays as
          // NotSet.
          for (int i = 0; i < a_slot_constraint.Include.Count; i++)
            incl [i] = a_slot_constraint.Include [i];
          np.Include = incl;
    
          Regex[] excl = new Regex [a_slot_constraint.Exclude.Count];
          for (int i = 0; i < a_slot_constraint.Exclude.Count; i++)
            excl [i] = a_slot_constraint.Exclude [i];
          np.Exclude = excl;
                
          // Create an empty property descriptor collection.
          PropertyDescriptorCollection coll = new PropertyDescriptorCollection (null);
    
          // Get the property descriptor collection for the object.
          PropertyDescriptorCollection props = TypeDescriptor.GetProperties (np);
    
          coll.Add (props ["Include"]);
          coll.Add (props ["Exclude"]);
                
          npCustomTypeDescriptor src = new npCustomTypeDescriptor (np, coll);
          return src;
        }
        
        /// <summary>
        /// Elements are shown like any other node. The constraint-specific entries are chosen
        /// inside GetNodeInformation by checking a_class.
        /// </summary>
        private object GetElementInformation (ClassType a_class, EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT a_constraint, string a_path) 
        {
          return GetNodeInformation (a_class, a_path);
        }
    
        /// <summary>
        /// Fills a Node_Properties for currentNode and exposes the properties common to every
        /// non-slot node. For elements it also exposes the value-set, unit or range editors that
        /// suit the element's data constraint type.
        /// </summary>
        private object GetNodeInformation (ClassType a_class, string a_path) 
        {
          Node_Properties np = new Node_Properties ();
          // CurrentNode must be assigned first. Its setter fills IsArchetyped and the raw
          // cardinality string, and the Annotation setter below writes through it.
          np.CurrentNode = currentNode;
          np.Node_Class = a_class.ToString ();
          // Going through the Annotation setter writes the same text back to the node and sets the
          // owning QueryTreeDisplay's IsDirty. So just selecting a node marks the display dirty.
          np.Annotation = currentNode.Annotation;
          // An archetyped node shows its archetype id wrapped in brackets instead of the path it
          // was given. The IsArchetyped value set just below repeats the flag that the CurrentNode
          // setter already stored.
          if (currentNode.EhrObject.IsArchetyped)
          {
            np.Path = "[" + ((EhrClasses.openEHR.Common.Archetyped) currentNode.EhrObject).ArchetypeID + "]";
          }
          else
          {
            np.Path = a_path;
          }
          np.IsArchetyped = currentNode.EhrObject.IsArchetyped;
    
          // Create an empty property descriptor collection.
          PropertyDescriptorCollection coll = new PropertyDescriptorCollection (null);
    
          // Get the property descriptor collection for the object.
          PropertyDescriptorCollection props = TypeDescriptor.GetProperties (np);
    
          // These entries are shared by all non-slot nodes. Cardinality, Name and the rest all
          // read currentNode through the adapter.
          coll.Add (props ["Cardinality"]);
          coll.Add (props ["IsArchetyped"]);
          coll.Add (props ["Node_Class"]);
          coll.Add (props ["Annotation"]);
          coll.Add (props ["Path"]);
          coll.Add (props ["ItemName"]);
          coll.Add (props ["Name"]);
          // Value and DataType appear only for elements. Any further entries depend on the
          // element's data constraint type.
          if (a_class == ClassType.Element)
          {
            coll.Add (props ["Value"]);
            coll.Add (props ["DataType"]);
            EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT constraint = ((EhrClasses.ELEMENT)currentNode.EhrObject).DataValue.DataConstraint;
            // For text constraints, the terminology kind gets a query binding; any other text kind
            // gets a plain list of values.
            if (constraint.DataConstraintType == EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT.ConstraintType.Text )
            {
              if (((EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_TEXT)constraint).TextType == EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_TEXT.TextConstraintType.Terminology)
              {
                // An editable TerminologyValueSet is offered when the node has no data-constraint
                // query yet or when its query came from the template. LimitToList is added only in
                // the second case.
                if (currentNode.HasDataConstraintQuery() == false || currentNode.DataConstraintQueryFromTemplate == true)
                {
                  coll.Add (props ["TerminologyValueSet"]);
                  if (currentNode.DataConstraintQueryFromTemplate)
                    coll.Add (props ["LimitToList"]);
                }
                else
                {
                  // Otherwise the query is bound in the archetype, so it is shown read-only
                  // through ValueSet_ReadOnly.
                  coll.Add (props ["ValueSet_ReadOnly"]);
                }
              }
              else
                coll.Add (props ["ListValueSet"]);
            }
            else if (constraint.DataConstraintType == EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT.ConstraintType.Coded)
            {
              // A coded constraint can be edited both as a terminology binding and as an explicit
              // list, with the list-limiting switch.
              coll.Add (props ["TerminologyValueSet"]);
              coll.Add (props ["ListValueSet"]);
              coll.Add (props ["LimitToList"]);
            }
    
            // These tests stand apart from the text/coded chain above. Each adds the single editor
            // that fits its constraint type.
            if (constraint.DataConstraintType == EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT.ConstraintType.Multiple )
            {
              coll.Add (props ["ListValueSet"]);
            }
            // QuanityUnit is the enum member as spelled. Both unit-bearing kinds share the
            // ListUnits editor.
            if (constraint.DataConstraintType == EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT.ConstraintType.QuanityUnit || constraint.DataConstraintType == EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT.ConstraintType.Proportion)
            {
              coll.Add (props ["ListUnits"]);
            }
            if (constraint.DataConstraintType == EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT.ConstraintType.QuantityNumeric)
            {
              coll.Add (props ["NumericRange"]);
            }
          }
    
          // The descriptor limits the grid to the chosen collection, while reads and writes still
          // go to np.
          npCustomTypeDescriptor src = new npCustomTypeDescriptor (np, coll);
                
          return src;
        }
        /// <summary>
        /// Adapter the grid edits for one node. Most properties read and write the QueryTreeEhrNode
        /// directly, with no copy, so a change takes effect at once. Only the archetyped flag,
        /// class name, annotation, path, raw cardinality string and slot patterns are held here.
        /// </summary>
        private class Node_Properties {
          private QueryTreeEhrNode _currentnode;
          private bool _is_archetyped;
          private string _nodeClass;
          private string _annotation;
          private string _datatype;
          private string _path;
          /// <summary>
          /// Raw cardinality text: two bracketed ranges joined by a comma. Cardinality's getter
          /// sums it up as one symbol, and RealConstraint returns it unchanged.
          /// </summary>
          private string _cardinality;
          
          private System.Text.RegularExpressions.Regex[] _include;
          private System.Text.RegularExpressions.Regex[] _exclude;
    
          [Browsable (false)]
          public QueryTreeEhrNode CurrentNode {
            get {
              return _currentnode;
            }
            set {
              _currentnode = value;
              _is_archetyped = _currentnode.EhrObject.IsArchetyped;
              // Joins the node's two constraint strings with a comma. That is the shape the
              // Cardinality regex splits into its a_con and n_con groups.
              _cardinality = string.Format("{0},{1}", _currentnode.BuildConstraintString(true), _currentnode.BuildConstraintString(false));
            }
          }
          
          [TTDescription ("NodeIsArchetyped")]
          [ReadOnly (true)]
          [TTCategory ("Technical")]
          public bool IsArchetyped {
            get {
              return _is_archetyped;
            }
            set {
              _is_archetyped = value;
            }
          }
    
          [TTDescription ("EHRNodeClass")]
          [ReadOnly (true)]
          [TTCategory ("Technical")]
          public string Node_Class {
            get {
              return _nodeClass;
            }
            set {
              _nodeClass = value;
            }
          }
    
          [TTCategory ("Common")]
          [TTDescription ("Annotation")]
          public string Annotation {
            get {
              return _annotation;
            }
            // Keeps a local copy for the getter, then pushes the text to the node and flags the
            // display dirty.
            set {
              _annotation = value;
              _currentnode.Annotation = value;
              SetTemplateDisplayIsDirty (_currentnode);
            }
          }
    
          [TTDescription ("ElementDataType")]
          [ReadOnly (true)]
          [TTCategory ("Common")]
          public string DataType {
            // Read live from the node; this getter does not use the _datatype field.
            get {
              return CurrentNode.DataType;
            }
          }
          
          [TTDescription ("PathToNode")]
          [ReadOnly (true)]
          [TTCategory ("Technical")]
          public string Path {
            get {
              return _path;
            }
            set {
              _path = value;
            }
          }
    
          [DefaultValue("!")]
          [TypeConverter(typeof(CardinalityConstraint))]
          [TTDescription ("Cardinality")]
          [TTCategory ("Constraints")]
          [Editor (typeof (CardinalityEditor), typeof (UITypeEditor))]
          public string Cardinality 
          {
            get
            {
              return ConstraintChanged ();
            }
            // Parses text such as "[1..1],[0..*]". Here n_min is "0" and n_max is "*", so
            // MaxOccurs becomes -1, HasMaxOccurs becomes false and MinOccurs becomes 0. Each min
            // group matches exactly one character, so a two-digit minimum fails to match. With no
            // match every group is empty, and Convert.ToInt32 of the empty n_max throws
            // FormatException before the node is touched.
            set {
              _cardinality = value;
              Regex regex = new Regex(@"(?<a_con>\[(?<a_min>.)\.\.(?<a_max>.*)\]),(?<n_con>\[(?<n_min>.)\.\.(?<n_max>.*)\])");
              Match match = regex.Match (value.ToString ());
              int n_max = 0;
              if (match.Groups ["n_max"].Value != "*") 
              {
                n_max = Convert.ToInt32 (match.Groups ["n_max"].Value);
                CurrentNode.HasMaxOccurs = true;
              }
              else
              {
                n_max = -1;
                CurrentNode.HasMaxOccurs = false;
              }
              // A maximum of 0 means the node cannot occur, so all its child nodes become Orphan.
              // Any other maximum returns the children to FromTemplate if this node came from the
              // template, or to Normal otherwise.
              if (n_max == 0)
              {
                // set all to orphan
                CurrentNode.SetChildNodesState (QueryTreeEhrNode.NodeState.Orphan);
              }
              else
              {
                if (CurrentNode.State == QueryTreeEhrNode.NodeState.FromTemplate)
                {
                  CurrentNode.SetChildNodesState (QueryTreeEhrNode.NodeState.FromTemplate);
                }
                else
                {
                  CurrentNode.SetChildNodesState (QueryTreeEhrNode.NodeState.Normal);
                }
              }
              // Here -1 stands for an unbounded maximum, matching HasMaxOccurs false. The minimum
              // is taken from the single n_min character.
              CurrentNode.MaxOccurs =  n_max;
              CurrentNode.MinOccurs =  Convert.ToInt32 (match.Groups ["n_min"].Value);
              SetTemplateDisplayIsDirty(_currentnode);
              // Redraws the tree so the changed occurrence and child states appear at once.
              CurrentNode.TreeView.Refresh ();
            }
          }
    
          [Editor (typeof (TermBindingEditor), typeof (UITypeEditor))]
          [TTCategory ("Constraints")]
          [TTDescription ("Constrain a value set to a terminology subset query")]
          [TypeConverter(typeof(TerminologyValueSetConstraint))]
          public string TerminologyValueSet 
          {
            get
            {
              return CurrentNode.DataConstraintQueryID;
            }
            set {
              // Clearing the query also clears the terminology id. A non-empty value changes only
              // the query id; TermBindingEditor sets the terminology id separately through
              // TerminologyID.
              if (value == string.Empty)
              {
                // wipe all target values
                CurrentNode.DataConstraintQueryID = string.Empty;
                CurrentNode.DataConstraintTerminologyID = string.Empty;
              }
              else
              {
                CurrentNode.DataConstraintQueryID = value;
              }
              SetTemplateDisplayIsDirty (CurrentNode);
              CurrentNode.TreeView.Refresh ();
            }
          }
    
          [TTDescription ("If true, the values may ONLY be selected from the list.  If false, users may also add other values.")]
          [TTCategory ("Constraints")]
          public bool LimitToList 
          {
            get
            {
              return CurrentNode.LimitTextToList;
            }
            set {
              CurrentNode.LimitTextToList = value;
              SetTemplateDisplayIsDirty (CurrentNode);
              CurrentNode.TreeView.Refresh ();
            }
          }
    
          [Editor (typeof (ListConstraintEditor), typeof (UITypeEditor))]
          [TTCategory ("Constraints")]
          [TypeConverter(typeof(ConstraintArray))]
          [TTDescription ("Value Set for this Element")]
          public ListValueItem[] ListValueSet {
            get {
              return CurrentNode.TemplateListValues.ToArray ();
            }
            set {
              CurrentNode.TemplateListValues = new List<ListValueItem>(value);
              SetTemplateDisplayIsDirty (CurrentNode);
              CurrentNode.TreeView.Refresh ();
            }
          }
          
          [Editor (typeof (ListConstraintEditor), typeof (UITypeEditor))]
          [TTCategory ("Constraints")]
          [TypeConverter(typeof(ConstraintArray))]
          [TTDescription ("Units for this quantity")]
          public ListValueItem[] ListUnits {
            get {
              return CurrentNode.TemplateUnits.ToArray ();
            }
            set {
              CurrentNode.TemplateUnits = new List<ListValueItem> (value);
              SetTemplateDisplayIsDirty (CurrentNode);
              CurrentNode.TreeView.Refresh ();
            }
          }
    
          [TTCategory ("Constraints")]
          [TTDescription ("Numeric range for this quantity and unit")]
          [Editor (typeof (NumericConstraintEditor), typeof (UITypeEditor))]
          public AbstractNumericConstraint NumericRange {
            get {
              return CurrentNode.TemplateNumericConstraint;
            }
            set {
              CurrentNode.TemplateNumericConstraint = value;
              SetTemplateDisplayIsDirty (CurrentNode);
              CurrentNode.TreeView.Refresh ();
            }
          }
    
          [Browsable (false)]
          public string TerminologyID {
            get {
              return CurrentNode.DataConstraintTerminologyID;
            }
            set {
              CurrentNode.DataConstraintTerminologyID = value;
              SetTemplateDisplayIsDirty (_currentnode);
            }
          }
    
          [Browsable (false)]
          public string TermLanguage {
            get {
              return CurrentNode.DataConstraintLanguageId;
            }
            set {
              CurrentNode.DataConstraintLanguageId = value;
              SetTemplateDisplayIsDirty (_currentnode);
            }
          }
    
          [ReadOnly (true)]
          [TTCategory ("Constraints")]
          [TTDescription ("The terminology subset query that provides the value set for this coded text. Bound in the Archetype.")]
          public string ValueSet_ReadOnly 
          {
            get
            {
              return ((EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_TEXT)((EhrClasses.ELEMENT)CurrentNode.EhrObject).DataValue.DataConstraint).QueryId;
            }
            set {
              ((EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT_TEXT)((EhrClasses.ELEMENT)CurrentNode.EhrObject).DataValue.DataConstraint).QueryId = value;
            }
          }
    
          [Browsable (false)]
          public string RealConstraint {
            get {
              return _cardinality;
            }
          }
    
          /// <summary>
          /// Returns "!" when both bracketed ranges are equal and "*" otherwise. For example,
          /// "[1..1],[1..1]" gives "!" and "[1..1],[0..*]" gives "*". If nothing matches, both
          /// groups are empty and equal, so the result is "!".
          /// </summary>
          private string ConstraintChanged ()
          {
            Regex regex = new Regex (@"(?<a_con>\[(?<a_min>.)\.\.(?<a_max>.*)\]),(?<n_con>\[(?<n_min>.)\.\.(?<n_max>.*)\])");
            Match match = regex.Match (_cardinality);
            if (match.Groups ["a_con"].Value == match.Groups ["n_con"].Value) 
            {
              return "!";
            }
    
            return "*";
          }
    
          private void SetTemplateDisplayIsDirty (QueryTreeEhrNode node)
          {
            // Assumes the tree view's parent control is a QueryTreeDisplay; any other parent makes
            // the cast throw. Unlike the TemplateMetaData version, it has no null check on the
            // node.
            QueryTreeDisplay q = (QueryTreeDisplay) node.TreeView.Parent;
            q.IsDirty = true;
          }
    
          #region Slot Node Constraint
    
          /// <summary>
          /// Read-only slot patterns, filled only by GetSlotInformation. ConstraintArray shows them
          /// in the grid as a count.
          /// </summary>
          [ReadOnly (true)]
          [Category ("Slot")]
          [Description ("SlotIncludeConstraint")]
          [TypeConverter(typeof(ConstraintArray))]
          public Regex[] Include {
            get {
              return _include;
            }
            set {
              _include = value;
            }
          }
          
          [Description ("Constraints for excluding archetypes in this Slot")]
          [Category ("Slot")]
          [ReadOnly (true)]
          [TypeConverter(typeof(ConstraintArray))]
          public Regex[] Exclude {
            get {
              return _exclude;
            }
            set {
              _exclude = value;
            }
          }
    
          #endregion
    
          #region Criteria
          
          [Category ("Criteria")]
          [Description ("The name criteria, e.g. ='HbA1c'")]
          public string Name
          {
            get 
            {
              return CurrentNode.NameCriteria;
            }
            set 
            {
              CurrentNode.NameCriteria = value;
            }
          }
    
          [Description ("Value criteria, e.g. \" > 140 \" is for a numeric number criteria; \" >'20060102'\" is for a date time criteria; and \" = 'code string value' \" is for text criteria.")]
          [Category ("Criteria")]
          public string Value
          {
            get
            {
              return CurrentNode.Value;
            }
            set
            {
              CurrentNode.Value = value;
            }
          }
          #endregion
    
        }

        /// <summary>
        /// Exposes a prepared subset of Node_Properties' property descriptors to the grid.
        /// Everything the grid edits still lands on the wrapped adapter.
        /// </summary>
        private class npCustomTypeDescriptor : ICustomTypeDescriptor
        {
            private Node_Properties _np;
            private PropertyDescriptorCollection _props;
    
            public npCustomTypeDescriptor(Node_Properties np, PropertyDescriptorCollection props)
            {
                _np = np;
                _props = props;
            }
    
            public AttributeCollection GetAttributes()
            {
                // Create an empty collection and return it.
                // You can replace this code to set runtime attributes for your custom properties. 
                return new AttributeCollection (null);
            }
    
            /// <summary>
            /// No class name, component name, converter, editor or default members are supplied, so
            /// the grid uses its own defaults for all of them.
            /// </summary>
            public string GetClassName()
            {
    
                return null;
            }
    
            public string GetComponentName()
            {
            
                return null;
            }
    
            public TypeConverter GetConverter()
            {
                return null;
            }
            public EventDescriptor GetDefaultEvent()
            {
                return null;
            }
    
            public PropertyDescriptor GetDefaultProperty()
            {
                return null;
            }
    
            public object GetEditor(Type editorBaseType)
            {
                return null;
            }
    
            /// <summary>
            /// No events are exposed, so the grid's events tab stays empty.
            /// </summary>
            public EventDescriptorCollection GetEvents()
            {
                return new EventDescriptorCollection(null);
            }
    
            public EventDescriptorCollection GetEvents(Attribute[] attributes)
            {
                return new EventDescriptorCollection(null);
            }
    
            public PropertyDescriptorCollection GetProperties()
            {
                return _props;
            }
    
            /// <summary>
            /// The attribute filter is ignored and the same prepared collection is returned, so the
            /// grid cannot widen the chosen subset.
            /// </summary>
            public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return _props;
            }
    
            /// <summary>
            /// Returns the adapter whatever descriptor is passed. That lets the grid's reads and
            /// writes land on Node_Properties, and lets editors and converters unwrap it by passing
            /// null.
            /// </summary>
            public object GetPropertyOwner(PropertyDescriptor pd)
            {
                return _np;
            }
        }
        /// <summary>
        /// Drop-down editor for NumericRange. It hosts a NumericConstraint control under the grid
        /// row.
        /// </summary>
        public class NumericConstraintEditor : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
              return UITypeEditorEditStyle.DropDown;
            }
    
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
              // With no editor service, the value comes back unchanged.
              IWindowsFormsEditorService edSvc = provider.GetService(typeof (IWindowsFormsEditorService)) as IWindowsFormsEditorService;
              if (edSvc != null )
              {
                NumericConstraint form = new NumericConstraint ();
                form.Constraint = (AbstractNumericConstraint) value;
                // DropDownControl returns once the drop-down closes, and the control's constraint
                // then becomes the new value.
                edSvc.DropDownControl ((Control) form);
                value = form.Constraint;
              }
              return value;
            }
        }
        /// <summary>
        /// Modal editor for TerminologyValueSet. It opens TermConstraintBindingSelect, seeded with
        /// the node's current query id, terminology id and language.
        /// </summary>
        public class TermBindingEditor : UITypeEditor
        {
            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.Modal;
            }
    
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                IWindowsFormsEditorService edSvc = provider.GetService(typeof (IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (edSvc != null )
                {
                    TermConstraintBindingSelect form = new TermConstraintBindingSelect();
                    // Each access unwraps the same adapter through the descriptor in
                    // context.Instance, so context.Instance must be an npCustomTypeDescriptor.
                    form.QueryID = ((Node_Properties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner (null)).TerminologyValueSet;
                    form.TermID = ((Node_Properties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner (null)).TerminologyID;
                    form.TermLanguage = ((Node_Properties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner (null)).TermLanguage;
                    edSvc.ShowDialog (form);
                    // The chosen query id becomes the new value, which the grid then passes to
                    // TerminologyValueSet. The terminology id and language are written directly
                    // through the adapter, and each of those writes marks the display dirty.
                    value = form.QueryID;
                    ((Node_Properties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner (null)).TerminologyID = form.TermID;
                    ((Node_Properties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner (null)).TermLanguage = form.TermLanguage;
                }
                return value;
            }
        }
        /// <summary>
        /// Display converter for TerminologyValueSet. It reads the query id and terminology id from
        /// the adapter rather than from the value passed in.
        /// </summary>
        internal class TerminologyValueSetConstraint : StringConverter
        {
            public override object ConvertTo (ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType) 
            {
                if (destinationType == typeof(string) &&  value is string) 
                {
                    if (((Node_Properties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner (null)).TerminologyValueSet == string.Empty)
                        return string.Empty;
                    // With query id Q and terminology id T, the grid shows "Q (T)". An empty query
                    // id shows as blank.
                    return string.Format ("{0} ({1})", ((Node_Properties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner (null)).TerminologyValueSet, ((Node_Properties)((npCustomTypeDescriptor)context.Instance).GetPropertyOwner (null)).TerminologyID);
                }
                return base.ConvertTo (context, culture, value, destinationType);
              }
        }
        /// <summary>
        /// Sums up array-valued properties in a single grid cell: slot patterns as a count, and
        /// strings or list items joined with "; ".
        /// </summary>
        internal class ConstraintArray : ArrayConverter
        {
            public override object ConvertTo (ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destType) 
            {
                // An empty array of any element type shows NotSet.
                if (((Array)value).Length > 0) 
                {
                    int size = 0;
                    if (destType == typeof(string) &&  value is Regex[]) 
                    {
                        size = ((Regex[])value).Length;
                        if (size != 0) 
                        {
                            return "Constraints: " + size;
                        }
                        else 
                        {
                            return "No Constraints";
                        }
                    } 
                    else if (destType == typeof(string) &&  value is string[]) 
                    {
                        StringBuilder sb = new StringBuilder ();
                        for (int i = 0; i < ((string[])value).Length; i++) 
                        {
                            if (((string[])value) [i].IndexOf ('|') >= 0)
                            {
                                // Only the text after the first '|' is kept. For example,
                                // "local|at0001" shows as "at0001", and a string without '|' is
                                // shown whole.
                                sb.AppendFormat("{0}; ", ((string[])value) [i].Substring (((string[])value) [i].IndexOf ('|') + 1));
                            }
                            else
                            {
                                sb.AppendFormat ("{0}; ", ((string[])value) [i]);
                            }
                        }
                        // Trims the trailing "; " left by the last item.
                        return sb.ToString (0, sb.Length - 2);
                    }
                    else if (destType == typeof(string) &&  value is ListValueItem[])
                    {
                        StringBuilder sb = new StringBuilder ();
                        for (int i = 0; i < ((ListValueItem[])value).Length; i++) 
                        {
                            // Only items in Normal or Added state are listed; items in any other
                            // state are left out.
                            if (((ListValueItem[])value) [i].StateOfValue == ListValueItem.ValueState.Normal || ((ListValueItem[])value) [i].StateOfValue == ListValueItem.ValueState.Added)
                            {
                              string tmp = ((ListValueItem[])value) [i].ToString ();
                              if (((ListValueItem[])value) [i].ToString ().IndexOf ('|') >= 0)
                              {
                                sb.AppendFormat("{0}; ", tmp.Substring (tmp.IndexOf ('|') + 1));
                              }
                              else
                              {
                                sb.AppendFormat ("{0}; ", tmp);
                              }
                            }
                        }

                        // If every item was filtered out, NotSet is shown instead of an empty
                        // cell.
                        if (sb.Length == 0)
                            return InternationalisationText.NotSet;
    
                        return sb.ToString (0, sb.Length - 2);
                    }
                    // Other element types or target types fall back to ArrayConverter's default
                    // text.
                    return base.ConvertTo (context, culture, value, destType);
                }
    
                return InternationalisationText.NotSet;
            }
        }
    
        #endregion
    
        #region Adapter Type Descriptor helper class
    
        /// <summary>
        /// Same pattern as npCustomTypeDescriptor but for ArchetypeMetaData. The ArchetypeMetaData
        /// getter depends on GetPropertyOwner returning the wrapped object.
        /// </summary>
        private class amCustomTypeDescriptor : ICustomTypeDescriptor
        {
            private ArchetypeMetaData _am;
            private PropertyDescriptorCollection _props;
    
            public amCustomTypeDescriptor(ArchetypeMetaData am, PropertyDescriptorCollection props)
            {
              _am = am;
              _props = props;
            }
    
            public AttributeCollection GetAttributes()
            {
                // Create an empty collection and return it.
                // You can replace this code to set runtime attributes for your custom properties. 
                return new AttributeCollection (null);
            }
    
            public string GetClassName()
            {
    
              return null;
            }
    
            public string GetComponentName()
            {
              return null;
            }
    
            public TypeConverter GetConverter()
            {
              return null;
            }
            public EventDescriptor GetDefaultEvent()
            {
              return null;
            }
    
            public PropertyDescriptor GetDefaultProperty()
            {
              return null;
            }
    
            public object GetEditor(Type editorBaseType)
            {
              return null;
            }
    
            public EventDescriptorCollection GetEvents()
            {
              return new EventDescriptorCollection(null);
            }
    
            public EventDescriptorCollection GetEvents(Attribute[] attributes)
            {
              return new EventDescriptorCollection(null);
            }
    
            public PropertyDescriptorCollection GetProperties()
            {
              return _props;
            }
    
            public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
              return _props;
            }
    
            public object GetPropertyOwner(PropertyDescriptor pd)
            {
              return _am;
            }
        }
        #endregion
    
        /// <summary>
        /// Grid adapter over a query TEMPLATE. It is placed in the grid directly, without a
        /// filtering descriptor, so every public property appears, grouped by its Category.
        /// </summary>
        public class TemplateMetaData
        {
          private TEMPLATE currentTemplate;
          private QueryTreeEhrNode currentNode;
          
          public TemplateMetaData(TEMPLATE template, QueryTreeEhrNode node)
          {
            currentNode = node;
            currentTemplate = template;
            // A null or empty id is replaced with a new GUID string, and the display is marked
            // dirty because the template has changed.
            if (currentTemplate.id == null | currentTemplate.id == "")
            {
              currentTemplate.id = Guid.NewGuid().ToString();
              SetTemplateDisplayIsDirty(node);
            }
            if (currentTemplate.description == null)
            {
              currentTemplate.description = new RESOURCE_DESCRIPTION();
              // A new description gets an empty details item, so Purpose, Use and Misuse can be
              // read without a null check.
              currentTemplate.description.details = new RESOURCE_DESCRIPTION_ITEM();
            }
            // Creates exactly 11 entries with fixed keys and empty values. CRE through Issues read
            // indexes 0 to 10 by position, so an existing other_details must hold at least 11
            // entries in this order.
            if (currentTemplate.description.other_details == null)
            {
              // create 11 element dictionary
              currentTemplate.description.other_details = Array.CreateInstance(typeof(dictionaryItem), 11) as dictionaryItem[];
              string key = "";
    
              for (int i = 0; i < 11; i++)
              {
                currentTemplate.description.other_details[i] = new dictionaryItem();
                switch (i)
                {
                  case 0:
                    key = "Clinical Record element";
                    break;
                  case 1:
                    key = "Business Process Level";
                    break;
                  case 2:
                    key = "User roles";
                    break;
                  case 3:
                    key = "Owner";
                    break;
                  case 4:
                    key = "Speciality";
                    break;
                  case 5:
                    key = "Care setting";
                    break;
                  case 6:
                    key = "Client group";
                    break;
                  case 7:
                    key = "Sign off";
                    break;
                  case 8:
                    key = "Copyright";
                    break;
                  case 9:
                    key = "Acknowledgements";
                    break;
                  case 10:
                    key = "Issues";
                    break;
                }
                // Each entry gets the key picked for its index and an empty value. The index, not
                // the key, is what the properties below rely on.
                currentTemplate.description.other_details[i].key = key;
                currentTemplate.description.other_details[i].value = "";
              }
            }
          }
    
          #region Properties
          /// <summary>
          /// Name and Purpose also refresh the node's tree view; the other setters only mark the
          /// display dirty.
          /// </summary>
          [Description("The name of this query.")]
          [Category("Query Identification")]
          public string Name
          {
            get
            {
              return currentTemplate.name;
            }
            set
            {
              currentTemplate.name = value;
              SetTemplateDisplayIsDirty (currentNode);
              currentNode.TreeView.Refresh ();
            }
          }
    
          [Description ("The readonly GUID of this query.")]
          [ReadOnly (true)]
          [Category ("Query Identification")]
          public string ID
          {
            // Read-only in the grid because it holds the identifying GUID. Code may still assign
            // it.
            get
            {
              return currentTemplate.id;
            }
            set 
            {
              currentTemplate.id = value;
            }
          }
    
          [Description("The description of the purpose of this query.")]
          [Category("Query Identification")]
          public string Purpose {
            get
            {
              return currentTemplate.description.details.purpose;
            }
            set
            {
              currentTemplate.description.details.purpose = value;
              SetTemplateDisplayIsDirty (currentNode);
              currentNode.TreeView.Refresh ();
            }
          }
    
          [Description ("Query use considerations.")]
          [Category ("Query Use")]
          public string Use {
            get
            {
              return currentTemplate.description.details.use;
            }
            set
            {
              currentTemplate.description.details.use = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
    
          [Category ("Query Use")]
          [Description ("The query should not be used in this way.")]
          public string Misuse {
            get
            {
              return currentTemplate.description.details.misuse;
            }
            set
            {
              currentTemplate.description.details.misuse = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
    
          /// <summary>
          /// Index 0 of other_details, the "Clinical Record element" entry.
          /// </summary>
          [Description ("The clinical record element.")]
          [Category ("Query Metadata")]
          public string CRE {
            get
            {
              return currentTemplate.description.other_details[0].value;
            }
            set
            {
              currentTemplate.description.other_details[0].value = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
          /// <summary>
          /// Index 1, "Business Process Level".
          /// </summary>
          [Description ("The enterprise level business process.")]
          [Category ("Query Metadata")]
          public string EnterpriseBusinessProcess {
            get
            {
              return currentTemplate.description.other_details[1].value;
            }
            set
            {
              currentTemplate.description.other_details[1].value = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
          [Category ("Query Use")]
          [Description ("User roles.")]
          public string UserRole {
            get
            {
              return currentTemplate.description.other_details[2].value;
            }
            set
            {
              currentTemplate.description.other_details[2].value = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
          [Category ("Query Metadata")]
          [Description ("Form owner or organisation.")]
          public string Owner {
            get
            {
              return currentTemplate.description.other_details[3].value;
            }
            set
            {
              currentTemplate.description.other_details[3].value = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
          [Category ("Query Use")]
          [Description ("The health speciality using the Query.")]
          public string Speciality {
            get
            {
              return currentTemplate.description.other_details[4].value;
            }
            set
            {
              currentTemplate.description.other_details[4].value = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
          [Description ("The care setting to which this query applies.")]
          [Category ("Query Use")]
          public string CareSetting {
            get
            {
              return currentTemplate.description.other_details[5].value;
            }
            set
            {
              currentTemplate.description.other_details[5].value = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
          [Category ("Query Use")]
          [Description ("The client group to which this query is orientated.")]
          public string ClientGroup {
            get
            {
              return currentTemplate.description.other_details[6].value;
            }
            set
            {
              currentTemplate.description.other_details[6].value = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
          /// <summary>
          /// Index 7, stored under the "Sign off" key.
          /// </summary>
          [Description ("The authority responsible for the sign off or maintenance of this query.")]
          [Category ("Query Metadata")]
          public string Authority {
            get
            {
              return currentTemplate.description.other_details[7].value;
            }
            set
            {
              currentTemplate.description.other_details[7].value = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
          [Description ("Any Copyright restrictions on this query.")]
          [Category ("Template Query")]
          public string Copyright {
            get
            {
              return currentTemplate.description.other_details[8].value;
            }
            set
            {
              currentTemplate.description.other_details[8].value = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
          [Description ("Acknowledgements relating to this query.")]
          [Category ("Template Query")]
          public string Acknowledgements {
            get
            {
              return currentTemplate.description.other_details[9].value;
            }
            set
            {
              currentTemplate.description.other_details[9].value = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
          [Description ("Any outstanding issues relating to the query.")]
          [Category ("Template Query")]
          public string Issues {
            get
            {
              return currentTemplate.description.other_details[10].value;
            }
            set
            {
              currentTemplate.description.other_details[10].value = value;
              SetTemplateDisplayIsDirty (currentNode);
            }
          }
    
          #endregion
    
          /// <summary>
          /// Null-guarded, since a template can be shown without a node. Assumes the tree view's
          /// parent control is a templateDisplay.
          /// </summary>
          private void SetTemplateDisplayIsDirty (QueryTreeEhrNode node)
          {
            if (node != null)
            {
              templateDisplay q = (templateDisplay) node.TreeView.Parent;
              q.IsDirty = true;
            }
          }
        }
        #endregion
    
        #region ITemplateToolWindow Members
        /// <summary>
        /// Lets the window manager identify this window as the query properties panel.
        /// </summary>
        public dockedFormType WindowType
            {
                get
                {return dockedFormType.QueryProperties;}
            }
        public WindowsManager WindowsManager
        {
          get
          {
            return windowsManager;
          }
          set
          {
            windowsManager = value;
          }
        }
        /// <summary>
        /// Always false, because edits are flagged on the tree display rather than on this window.
        /// </summary>
        public bool IsDirty
        {
            get 
            {
                return false;
            }
        }
        /// <summary>
        /// Only one query properties window is meant to exist at a time.
        /// </summary>
        public  bool SingleInstanceOnly
        {
            get
            {
                // this is a single form.
                return true;
            }
        }
        /// <summary>
        /// The window has no backing file, so it reports an empty name.
        /// </summary>
        public string FileName
        {
          get
          {
            return string.Empty;
          }
        }
        /// <summary>
        /// Nothing is saved from here; every save and open call returns false.
        /// </summary>
        public bool SaveFile ()
        {
            // no saving here
            return false;
        }
        public bool SaveFile (bool reqeustPermission)
        {
          return false;
        }
        public bool SaveFileAs ()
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
        /// <summary>
        /// Docks below the archetype repository window when one is open, and docks to the right of
        /// the panel otherwise.
        /// </summary>
        public void ShowDefault(DockPanel dockPanelTemplateTool) 
        {
            foreach (DockContent form in dockPanelTemplateTool.Contents)
            {
                // The cast assumes every docked content implements ITemplateToolWindow.
                if (((ITemplateToolWindow)form).WindowType == dockedFormType.ArchetypeRepository)
                {
                    // Splits the repository's pane, giving this window the bottom 0.35 of it, and
                    // stops at the first repository found.
                    this.Show(form.Pane, DockAlignment.Bottom, 0.35);
                    return;
                }
            }

            // Reached only when no repository window is docked.
            this.Show (dockPanelTemplateTool, DockState.DockRight);
        }

        #endregion

        /// <summary>
        /// Disposes the designer container, if one was created, along with the form.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent ()
        {
            // The grid's layout and the form's own settings come from the form's resources and are
            // applied before the grid is added to Controls.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (DockedQueryNodeProperties));
            this.QueryNodeProperties = new System.Windows.Forms.PropertyGrid ();
            this.SuspendLayout ();
            // 
            // QueryNodeProperties
            // 
            resources.ApplyResources (this.QueryNodeProperties, "QueryNodeProperties");
            this.QueryNodeProperties.Name = "QueryNodeProperties";
            // 
            // DockedQueryNodeProperties
            // 
            resources.ApplyResources (this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add (this.QueryNodeProperties);
            this.Name = "DockedQueryNodeProperties";
            this.ResumeLayout (false);
        }

        private void NodeProperties_PropertyValueChanged (object s, PropertyValueChangedEventArgs e)
        {

        }
  }
}
