/*
 * Exposes a single EhrContextView as a bindable one-item list whose columns are produced at run
 * time. Each named list the view enumerates becomes a ContextPropertyDescriptor. For a
 * BindingListProxy, the column is typed by the proxy's current subject list. Reading a column
 * returns the view's entry with that name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Lanrafen.KnowledgeRepositoryClient;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;

namespace TalroTor.EhrGateApi.EhrContext
{
    /// <summary>
    /// This class manages a collection of EhrContexView, created based on supplied 
    /// EhrContext. In the current design stage there is only 1 EhrContextView the 
    /// object contains at any time.
    /// </summary>
    internal class EhrContextViewManager : BindingListView<EhrContextView>, ITypedList
    {
        #region constructor
        public EhrContextViewManager(EhrContextView contextView)
        {
            Check.Require(contextView != null, "Context View must not be null");
            this.Add(contextView);
        }



        #endregion



        #region ITypedList Members

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            // Columns are taken from the view at index 0, so the list must hold exactly one item
            // whenever binding asks for them.
            Check.Require(this.Count == 1, "Context View Manager must contain exact 1 item");

            if (listAccessors == null)
            {
                List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
                foreach (KeyValuePair<string, IBindingList> kvpair in this[0])
                {
                    // a workaround to get the reference ContextView type rather than 
                    // BindingListProxy
                    BindingListProxy proxy = kvpair.Value as BindingListProxy;
                    ContextPropertyDescriptor descriptor;
                    // A proxy's own type would hide the real list behind it, so the type of its
                    // current Subject is reported instead.
                    if (proxy == null)
                        descriptor = new ContextPropertyDescriptor(kvpair.Key,
                            kvpair.Value.GetType(), this.GetType());
                    else
                        descriptor = new ContextPropertyDescriptor(kvpair.Key,
                            proxy.Subject.GetType(), this.GetType());

                    descriptors.Add(descriptor);
                }
                return new PropertyDescriptorCollection(descriptors.ToArray());
            }
            else
            {
                // For nested binding only the first accessor is used; its property type supplies
                // the columns of the next level.
                return ListBindingHelper.GetListItemProperties(listAccessors[0].PropertyType);
            }
        }

        string ITypedList.GetListName(PropertyDescriptor[] listAccessors)
        {
            return "EhrContext";
        }

        #endregion
    }


    /// <summary>
    /// A ContextPropertyDescriptor is used to refer a single object. In this context,
    /// it is an object within a ContextView. 
    /// </summary>
    public class ContextPropertyDescriptor : PropertyDescriptor
    {
        Type propertyType;
        Type declaringType;

        /// <summary>
        /// No attributes are passed to the base. The name is the key used to look up the entry in
        /// an EhrContextView.
        /// </summary>
        public ContextPropertyDescriptor(
            string name, Type propertyType, Type declaringType)
            : base(name, null)
        {
            this.declaringType = declaringType;
            this.propertyType = propertyType;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return declaringType; }
        }

        /// <summary>
        /// Only EhrContextView components are supported. The value returned is the view's entry
        /// under this descriptor's Name.
        /// </summary>
        public override object GetValue(object component)
        {
            EhrContextView context = component as EhrContextView;
            if (context != null)
                return context[this.Name];
            else
                throw new NotImplementedException(
                    component.GetType().ToString() + " context not implemented");
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return propertyType; }
        }

        public override void ResetValue(object component)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Assignments have no effect.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            return;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }

}
