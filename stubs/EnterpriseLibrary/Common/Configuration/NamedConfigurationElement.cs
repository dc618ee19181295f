// Stand-in for Enterprise Library's Common.Configuration (NamedConfigurationElement), which no
// package registry serves: a configuration element keyed by its "name" attribute.
using System.Configuration;
using System.Xml;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class NamedConfigurationElement : ConfigurationElement
    {
        internal const string nameProperty = "name";

        public NamedConfigurationElement()
        {
        }

        public NamedConfigurationElement(string name)
        {
            Name = name;
        }

        [ConfigurationProperty(nameProperty, IsKey = true, DefaultValue = "", IsRequired = true)]
        public string Name
        {
            get { return (string)this[nameProperty]; }
            set { this[nameProperty] = value; }
        }

        /// <summary>
        /// Lets a collection read an element whose class it chose itself.
        /// </summary>
        internal void DeserializeElement(XmlReader reader)
        {
            base.DeserializeElement(reader, false);
        }
    }
}
