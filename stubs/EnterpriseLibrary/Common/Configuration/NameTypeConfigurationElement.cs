// Stand-in for Enterprise Library's Common.Configuration (NameTypeConfigurationElement), which no
// package registry serves: a named element that also names, in its "type" attribute, the class
// it configures.
using System;
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class NameTypeConfigurationElement : NamedConfigurationElement
    {
        internal const string typeProperty = "type";

        public NameTypeConfigurationElement()
        {
        }

        public NameTypeConfigurationElement(string name, Type type)
            : base(name)
        {
            Type = type;
        }

        /// <summary>
        /// The configured class; the attribute holds its assembly-qualified name.
        /// </summary>
        public Type Type
        {
            get { return Type.GetType(TypeName, true); }
            set { TypeName = value.AssemblyQualifiedName; }
        }

        [ConfigurationProperty(typeProperty, IsRequired = true)]
        public string TypeName
        {
            get { return (string)this[typeProperty]; }
            set { this[typeProperty] = value; }
        }
    }
}
