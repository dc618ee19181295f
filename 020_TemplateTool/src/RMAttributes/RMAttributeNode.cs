using System;
using TemplateTool.Annotations;

namespace TemplateTool.RMAttributes
{
    /// <summary>
    /// Represent an RM attribute that can use to annotate an archetype or template
    /// </summary>
    public class RMAttributeNode : TreeEhrNode
    {
        #region Fields

        private readonly RMAttribute attribute;
        private bool visible;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RMAttributeNode"/> class.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <param name="parent">The parent.</param>
        public RMAttributeNode(RMAttribute attribute, TreeEhrNode parent) : base(attribute.Name)
        {
            _ehr_type = EhrType.RMAttribute;
            this.attribute = attribute;
            ParentEhrNode = parent;

            SelectImage();
        }

        #endregion
                               
        #region Methods

        public override string BuildConstraintString(bool useArchetypeValues)
        {
            return attribute.CardinalityString;
        }

        private void SelectImage()
        {
            int index;
            switch (attribute.Type)
            {
                case "ITEM_STRUCTURE":
                    index = 22;
                    break;
                case "DV_DURATION":
                    index = 5;
                    break;
                case "PARTICIPATION":
                    index = 100;
                    break;
                case "CODE_PHRASE":
                    index = 11;
                    break;
                case "OBJECT_REF":
                    index = 98;
                    break;
                case "DV_PARSABLE":
                    index = 88;
                    break;
                case "DV_DATE_TIME":
                    index = 4;
                    break;
                case "DV_CODED_TEXT":
                case "DV_TEXT":
                    index = 11;
                    break;
                case "LINK":
                    index = 97;
                    break;
                case "FEEDER_AUDIT":
                    index = 109;
                    break;
                case "PARTY_PROXY":
                    index = 102;
                    break;
                case "DV_URI":
                    index = 13;
                    break;
                case "TERM_MAPPING":
                    index = 111;
                    break;
                case "DV_ORDERED<DV_INTERVAL>":
                    index = 6;
                    break;
                case "Double":
                    index = 117;
                    break;
                case "DV_AMOUNT":
                    index = 115;
                    break;
                case "DV_ORDERED<REFERENCE_RANGE>":
                    index = 112;
                    break;
                case "String":
                    index = 110;
                    break;
                case "Real":
                    index = 113;
                    break;
                case "Integer":
                    index = 114;
                    break;
                case "Boolean":
                    index = 12;
                    break;
                case "Octet":
                    index = 116;
                    break;
                default:
                    index = 94;
                    break;
            }

            // The image index is chosen only from attribute.Type, and unlisted types get the
            // default 94. Several types share an index, for example both text types and
            // CODE_PHRASE use 11.
            this.SelectedImageIndex = this.ImageIndex = index;
        }

        #endregion
        
        #region Properties

        /// <summary>
        /// Gets the parent ERH node.
        /// </summary>
        /// <value>The parent ERH node.</value>
        public TreeEhrNode ParentEhrNode { get; private set; }

        internal override string PathPrefix
        {
            get { return attribute.Name; }
        }

        public string Label
        {
            get { return base.Text; }
            set
            {
                // When a visible node is renamed, the stored VisibleInView constraint is rewritten
                // so that it carries the new label.
                if (value != base.Text)
                {
                    base.Text = value;

                    if (visible)
                    {
                        // Here the tree is assumed to be an AnnotatedTemplateTree, and a null cast
                        // throws. The hide path checks for null first.
                        var tree = this.TreeView as AnnotatedTemplateTree;

                        tree.ViewConstraints.AddConstraint(TemplatePath, "VisibleInView", base.Text);
                    }
                }
            }
        }

        public RMAttribute RMAttribute
        {
            get
            {
                return attribute;
            }
        }

        public string ModifiedLabel
        {
            get { return String.Format("RM Attribute name (from '{0}')", attribute.Name); }
        }

        public bool LabelModified
        {
            get
            {
                // Compares the label with the attribute name. Any rename counts as modified.
                return this.Label != attribute.Name;
            }
        }

        protected override TreeEhrNode TreeEhrParent
        {
            
            get
            {
                // A node that is not attached falls back to the parent it was constructed with.
                // Visible depends on this when it inserts the node.
                return Parent != null ? base.TreeEhrParent : this.ParentEhrNode;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RMAttributeNode"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        public bool Visible
        {
            get { return visible; }
            set
            {
                // Setting the same value is ignored, so no duplicate insert or constraint is
                // written.
                if (value == visible)
                {
                    return;
                }

                visible = value;
                if (visible)
                {
                    // insert into parent nodes
                    TreeNodeCollectionHelper.InsertSorted(this.TreeEhrParent.Nodes, this);

                    // whenever we make it visible
                    // add to annotations as property for the head node
                    var tree = this.TreeView as AnnotatedTemplateTree;
                    if (tree != null)
                    {
                        tree.ViewConstraints.AddConstraint(TemplatePath, "VisibleInView", base.Text);
                    }

                    // sync states
                    State = TreeEhrParent.State;
                }
                else if (!visible)
                {
                    // whenever we hid it write out this change to annotations if appropriate
                    // add to annotations as property for the head node
                    var tree = this.TreeView as AnnotatedTemplateTree;
                    if (tree != null)
                    {
                        // Constraint and node are removed only when the node is in an
                        // AnnotatedTemplateTree. Otherwise visible becomes false while the node
                        // stays where it is.
                        tree.ViewConstraints.RemoveConstraint(TemplatePath, "VisibleInView");

                        TreeEhrParent.Nodes.Remove(this);
                    }
                }
            }
        }

        #endregion
    }

    public class ElementValueRMAttributeNode : RMAttributeNode
    {
        #region Constructors

        public ElementValueRMAttributeNode(RMAttribute attribute, string valueType, TreeEhrNode parent)
            : base(attribute, parent)
        {
            // Changes ClassName on the shared RMAttribute object, not on a copy.
            this.RMAttribute.ClassName = String.Format("ELEMENT.value ({0})", valueType);
        }

        #endregion

        #region Properties

        internal override string PathPrefix
        {
            // Adds a value/ prefix to the path segment, for example "value/magnitude".
            get { return String.Format("value/{0}", this.RMAttribute.Name); }
        }
        #endregion
    }

    /// <summary>
    /// Keeps a list of RM attributes to exclude from creating an assertion/existence constraint.
    /// 
    /// List is written out to an rmAttributeExcludes.xml file stored in the user's application data directory.
    /// </summary>
    public class ExcludeList
    {
        #region Fields

        /// <summary>
        /// The list is loaded on first access and not when the object is constructed.
        /// </summary>
        private readonly TalroTor.Common.Lazy<RMAttributes.AttributeNameList>
            attributes = new TalroTor.Common.Lazy<AttributeNameList>(() => { return GetList(); });

        /// <summary>
        /// Only Add and Remove set dirty, and Save writes the file only when it is set.
        /// </summary>
        private bool dirty = false;

        private static readonly TalroTor.Common.Lazy<System.Xml.Serialization.XmlSerializer>
            serializer = new TalroTor.Common.Lazy<System.Xml.Serialization.XmlSerializer>(() =>
            {
                return new System.Xml.Serialization.XmlSerializer(typeof(RMAttributes.AttributeNameList));
            });

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the specified attribute is excluded.
        /// </summary>
        /// <param name="attribute">The RM attribute.</param>
        /// <returns>
        /// 	<c>true</c> if the attribute is excluded; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(RMAttribute attribute)
        {
            return Attributes.List.Contains(attribute.FullName);
        }

        /// <summary>
        /// Adds the attribute to the list of excludes.
        /// </summary>
        /// <param name="attribute">The RM attribute.</param>
        public void Add(RMAttribute attribute)
        {
            // Duplicates are ignored so that each full name appears only once.
            if (!Attributes.List.Contains(attribute.FullName))
            {
                Attributes.List.Add(attribute.FullName);
                dirty = true;
            }
        }
        /// <summary>
        /// Removes the specified RM attribute to the list of excluded attributes.
        /// </summary>
        /// <param name="attribute">The RM attribute.</param>
        public void Remove(RMAttribute attribute)
        {
            if (Attributes.List.Contains(attribute.FullName))
            {
                Attributes.List.Remove(attribute.FullName);
                dirty = true;
            }
        }

        /// <summary>
        /// Gets the exclude list.
        /// </summary>
        /// <returns></returns>
        private static AttributeNameList GetList()
        {
            // deserialise from xml file
            RMAttributes.AttributeNameList attributes = null;

            // With no user file, the embedded default list is used. A user file that cannot be
            // read also falls back to this default.
            if (!System.IO.File.Exists(ExcludeListFileName))
            {
                attributes = GetListFromResource();
            }
            else
            {
                try { attributes = GetListFromFile(); }
                catch (Exception) { attributes = GetListFromResource(); }
            }

            return attributes;
        }

        private static RMAttributes.AttributeNameList GetListFromFile()
        {
            RMAttributes.AttributeNameList attributes = null;

            using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(ExcludeListFileName))
            {
                attributes = Serializer.Deserialize(reader) as RMAttributes.AttributeNameList;
            }

            return attributes;
        }

        private static RMAttributes.AttributeNameList GetListFromResource()
        {
            RMAttributes.AttributeNameList attributes = null;

            using (System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("TemplateTool.RMAttributes.rmAttributeExcludes.xml"))
            {
                attributes = Serializer.Deserialize(stream) as RMAttributes.AttributeNameList;
            }

            return attributes;
        }

        /// <summary>
        /// Saves the exclude list,
        /// </summary>
        public void Save()
        {
            try
            {
                // save changes
                if (dirty)
                {
                    using (var writer = System.Xml.XmlWriter.Create(ExcludeListFileName, new System.Xml.XmlWriterSettings() { Indent = true }))
                    {
                        Serializer.Serialize(writer, Attributes);
                    }
                }
                // The flag is cleared only after a successful write. If the write fails, the list
                // stays dirty and the wrapped exception is thrown.
                dirty = false;
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Unable to save file " + ExcludeListFileName, ex);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the exclude file.
        /// </summary>
        /// <value>The name of the exclude file.</value>
        private static string ExcludeListFileName
        {
            get
            {
                // Per-user application data folder, keyed by the application's company and product
                // names.
                string userDataPath = Lanrafen.KnowledgeTools.Common.Utils.CsidlPathUtil.GetAppDataPath(System.Windows.Forms.Application.CompanyName, System.Windows.Forms.Application.ProductName);
                string file = System.IO.Path.Combine(userDataPath, "rmAttributeExcludes.xml");
                return file;
            }
        }
        
        /// <summary>
        /// Gets the attribute list.
        /// </summary>
        /// <value>The attribute list.</value>
        private AttributeNameList Attributes
        {
            get
            {
                return attributes.Value;
            }
        }

        private static System.Xml.Serialization.XmlSerializer Serializer
        {
            get
            {
                return serializer.Value;
            }
        }
        #endregion
    }

    public class ExcludeListEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Gets the edit style.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
        }
        /// <summary>
        /// Edits the value.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            System.Windows.Forms.Design.IWindowsFormsEditorService editorService =
                provider.GetService(
                    typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
                as System.Windows.Forms.Design.IWindowsFormsEditorService;

            if (editorService != null)
            {
                // use a new tree view to show our list
                ExcludeList list = value as ExcludeList;
                if (list != null)
                {
                    ExcludeListDropDown dropDown = new ExcludeListDropDown(list);
                    // DropDownControl blocks until the drop-down closes. The list is changed in
                    // place, so the same instance is returned.
                    editorService.DropDownControl(dropDown);
                }
            }
            return value;
        }
    }
}
