using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalroTor.ComposEhr.WinControls.EhrGateBinding
{
    /// <summary>
    /// Describes the items of an EhrBindingSource's list with the source's EhrBinding properties
    /// besides their own. A control's Binding under Mono looks for the property it binds to among
    /// the current item's properties (TypeDescriptor.GetProperties), not among those the list
    /// gives through ITypedList; items of other lists are described as before.
    /// </summary>
    internal class EhrBindingTypeDescriptionProvider : TypeDescriptionProvider
    {
        private BindingSource bindingSource;

        public EhrBindingTypeDescriptionProvider(BindingSource bindingSource, Type itemType)
            : base(TypeDescriptor.GetProvider(itemType))
        {
            this.bindingSource = bindingSource;
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            ICustomTypeDescriptor descriptor = base.GetTypeDescriptor(objectType, instance);
            if (instance != null && IsItemOfList(instance))
                return new EhrBindingTypeDescriptor(descriptor, (ITypedList)bindingSource);
            return descriptor;
        }

        /// <summary>
        /// By reference: the EHR context's list looks its items up by their uid, which a
        /// composition not yet committed doesn't have.
        /// </summary>
        private bool IsItemOfList(object instance)
        {
            foreach (object item in bindingSource.List)
                if (ReferenceEquals(item, instance))
                    return true;
            return false;
        }

        private class EhrBindingTypeDescriptor : CustomTypeDescriptor
        {
            private ITypedList bindingSource;

            public EhrBindingTypeDescriptor(ICustomTypeDescriptor parent, ITypedList bindingSource)
                : base(parent)
            {
                this.bindingSource = bindingSource;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                List<PropertyDescriptor> properties = new List<PropertyDescriptor>();
                foreach (PropertyDescriptor property in base.GetProperties(attributes))
                    properties.Add(property);
                foreach (PropertyDescriptor property in bindingSource.GetItemProperties(null))
                    properties.Add(property);
                return new PropertyDescriptorCollection(properties.ToArray());
            }
        }
    }
}
