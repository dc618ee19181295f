using System;
using System.ComponentModel;
using System.Windows.Forms;

using TalroTor.ComposEhr.WinControls.EhrGateBinding;

namespace TalroTor.ComposEhr.WinControls
{        /// 
    /// EhrBindingSource
    /// 
    /// 
    /// 
    /// The purpose of the EhrBindingSource is to allow binding XmlDataDocuments to the new Winforms DataBinding
    /// mechanisms.  Objects are mapped to entries in the EhrBindings collection. The idea is that the xpath in
    /// mapping is a short-hand for a query over in the Ehr document. This bindingSource will go off and 
    /// find the relevant information and populate it to the bound object somewhere else.
    /// 
    /// To begin with all the logic and
    /// comms will go in this object. In future it is possible that only some of it will happen in 
    /// this object and some will happen in the underlying middleware ehrgate.
    /// 
    /// This class can be constructed in the designer. There you need to load an ehr doc you are going to be
    /// using into the DataSource, and map as many EhrBinddings as you need.
    /// 
    public class EhrBindingSource : BindingSource, ITypedList, ISupportInitialize
    {
        private EhrBindingCollection ehrBindings = new EhrBindingCollection();

        /// Empty constructor
        public EhrBindingSource()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// PROBLEM WITH MULTITHREADS: this constructor calls the base class constructor which triggers the
        /// databinding and some Cross threading exceptions occur. The solution to CTExn problems is to use the first contructor.
        /// </summary>        
        public EhrBindingSource(System.ComponentModel.IContainer container)
            :base()
        {
            // container is whatever you putting the binding source in: usually a form or control or something
            container.Add(this);
            // Registers with the container before InitializeComponent, so container disposal also
            // disposes this source.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor to construct object on the fly: before you use it you need to add some EhrBindings. You'll probably
        /// also have to set the position to add the attributes to the right object
        /// </summary>        
        public EhrBindingSource(object dataSource, string dataMember)
            :base(dataSource, dataMember)
        {
            InitializeComponent();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)] 
        public EhrBindingCollection EhrBindings
        {           
            get { return ehrBindings; }
            set { ehrBindings = value; }
        }

        [Category("Data"), DefaultValue(""), Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
        public string DataMember
        {
            get
            {
                // Between BeginInit and EndInit the value is only cached here, so the designer can
                // set DataMember before DataSource without the base class rebinding against a
                // half-set pair.
                if (initialising)
                    return dataMember;
                else
                    return base.DataMember;
            }
            set
            {
                if (initialising)
                    dataMember = value;
                else
                    base.DataMember = value;
            }
        }

        [Category("Data"), TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design"), DefaultValue(null)]
        public object DataSource
        {
            get
            {
                // Same caching as DataMember: reads during initialisation return the pending
                // value, not the one the base class holds.
                if (initialising)
                    return dataSource;
                else
                    return base.DataSource;
            }
            set
            {
                if (initialising)
                    dataSource = value;
                else
                    base.DataSource = value;
            }
        }


        /// <summary>
        /// Overrides the BindingSource find to allow findining by the ehr path name. Because it is implemented
        /// like this, there is a problem that any parent databindings are not maintained (ie. The Version_uid databinding[]
        /// in the BindingSource's constructor is now no longer available)
        /// </summary>
        public new int Find(string propertyName, object key)
        {
            // Resolves the name against this source's own descriptors (EhrBindings plus
            // VersionOwnerId), not the underlying list's properties, so EhrBinding names can be
            // used as keys.
            PropertyDescriptorCollection prop = ((ITypedList)this).GetItemProperties(null);
            PropertyDescriptor descriptor = prop.Find(propertyName, true);
            // Returns -1 when nothing matches; descriptor is null when propertyName names no
            // binding, and the call to base.Find is made regardless.
            int i = base.Find(descriptor, key);
            return i;
        }

        /// <summary>
        /// Once the list's item type is known, its items are also described with the EhrBindings
        /// (see EhrBindingTypeDescriptionProvider).
        /// </summary>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            Type itemType = ListBindingHelper.GetListItemType(base.DataSource, base.DataMember);
            if (itemType != null && itemType != describedItemType)
            {
                if (itemTypeProvider != null)
                    TypeDescriptor.RemoveProvider(itemTypeProvider, describedItemType);
                itemTypeProvider = new EhrBindingTypeDescriptionProvider(this, itemType);
                TypeDescriptor.AddProvider(itemTypeProvider, itemType);
                describedItemType = itemType;
            }
            base.OnListChanged(e);
        }

        private Type describedItemType;
        private TypeDescriptionProvider itemTypeProvider;

        #region ITypedList interface
        // this is called by the binding API (ie. ControlBindingsCollection in DataBindings) to find what things to bind to
        // so this is where we add the actual binding. In build pre-dating the introduction of .Net 2.0 the abstract class
        // ConrolBinding would call GetItemProperties on the object holding this object (EhrBindingSource) and expect the actual
        // databinding to be held here, which wasn't what we wanted so this is re-implemented
        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            
            // listAccessors probably relates to the object to which the databinding is assigned, and is normally
            // null in this case as we probably want to establish bindings based on what's in here
            // listAccessors will be the document if GeItemProperties is called by a form, and some composition if
            // it is called from another bindingsource (like the document one).
            if (listAccessors == null)
            {
                System.Collections.Generic.List<EhrGateBinding.CompositionPropertyDescriptor> eprop = new System.Collections.Generic.List<EhrGateBinding.CompositionPropertyDescriptor>();
                EhrGateBinding.CompositionPropertyDescriptor prop;

                // this is here to handle the KeyValuePair* type DataSources. KeyValuePair is probably too
                // tightly coupled to manipulate in this way
                // * KeyValuePair is a DataSource used by the EhrGateBinding.CompositionBindingSource in cases
                // where we need to track versions and need to populate the VersionOwnerUid
                Type dataSourceType = ListBindingHelper.GetListItemType(this.DataSource, this.DataMember);
                // Only when the list items are KeyValuePair<string, IComposition> is a
                // VersionOwnerId descriptor added ahead of the EhrBinding ones.
                if (dataSourceType == typeof(System.Collections.Generic.KeyValuePair<string, TalroTor.OpenEhrV1.Composition.IComposition>))
                {
                    prop = new EhrGateBinding.CompositionPropertyDescriptor("VersionOwnerId", null, typeof(string), this.GetType());
                    eprop.Add(prop);
                }

                // Add the propertyDescriptors (finally)
                // foreach in BindingsCollection is implementated so that it iterates through the list of ehrbinding objects
                // in the collection, not the actual collection
                foreach (EhrGateBinding.EhrBinding b in ehrBindings)
                {
                    // make a PropertyDescriptor from the EhrBinding
                    // PropertyDescriptors are what are databound to, and are made up of a name (to bind to) and the object from which to take the value
                    // these are taken from all the EhrBindings so that the list passed back contains all
                    // the possible bindings for this object and it's dependents
                    prop = new EhrGateBinding.CompositionPropertyDescriptor(b.Name, b.EhrPath, b.EhrType, this.GetType());

                    // add prop to the temporary (because EhrBindingSource.Find needs the collection in this format) list of PropertyDescriptors which will make up all the bindings available to anything bound to this instance
                    eprop.Add(prop);
                }
                // Built fresh on every call, so EhrBindings added after construction show up on
                // the next binding lookup.
                PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(eprop.ToArray());
                return pdc;
            }
            else
            {
                // delegates to default implementation
                PropertyDescriptorCollection pdc = ListBindingHelper.GetListItemProperties(listAccessors[0].PropertyType);
                // Only the first accessor is used; deeper accessor chains are not followed.
                return pdc;
            }
        }
        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return base.GetListName(listAccessors);
        }

        #endregion
       
        #region ISupportInitialize
        private bool initialising = false;
        private string dataMember;
        private object dataSource;


        void ISupportInitialize.BeginInit()
        {
            this.initialising = true;
        }

        void ISupportInitialize.EndInit()
        {
            try
            {
                // DataMember is applied before DataSource so that the member is already set when
                // the source arrives and triggers binding.
                base.DataMember = this.dataMember;
                base.DataSource = this.dataSource;
            }
            finally
            {
                // Cleared in finally so that a throwing assignment does not leave the property
                // getters reading the stale cached fields for good.
                this.initialising = false;
            }
        }

        #endregion

        public override string ToString()
        {
            // Gives a readable "source - member" label, falling back to the base text when no
            // DataSource is set.
            if (this.DataSource != null)
            {
                string dataSourceString = this.DataSource.ToString();
                if (!string.IsNullOrEmpty(this.DataMember))
                    dataSourceString += " - " + this.DataMember;
                return dataSourceString;
            }
            return base.ToString();
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (itemTypeProvider != null)
                {
                    TypeDescriptor.RemoveProvider(itemTypeProvider, describedItemType);
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion


    }
}
