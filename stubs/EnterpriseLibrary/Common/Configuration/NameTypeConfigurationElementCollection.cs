// Stand-in for Enterprise Library's Common.Configuration (NameTypeConfigurationElementCollection<T>),
// which no package registry serves. Each <add> names a class in its "type" attribute; the
// collection loads that class and reads the entry into the element class that the class's
// [ConfigurationElementType] names, so that each entry's own attributes are read.
using System;
using System.Configuration;
using System.Xml;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class NameTypeConfigurationElementCollection<T> : NamedElementCollection<T>
        where T : NameTypeConfigurationElement, new()
    {
        protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
        {
            if (elementName != "add")
            {
                return base.OnDeserializeUnrecognizedElement(elementName, reader);
            }

            T element = (T)Activator.CreateInstance(RetrieveConfigurationElementType(reader));
            element.DeserializeElement(reader);
            BaseAdd(element);
            return true;
        }

        private static Type RetrieveConfigurationElementType(XmlReader reader)
        {
            string typeName = reader.GetAttribute(NameTypeConfigurationElement.typeProperty);
            if (typeName == null)
            {
                throw new ConfigurationErrorsException("The configuration element has no type attribute.", reader);
            }

            Type configuredType = Type.GetType(typeName, false);
            if (configuredType == null)
            {
                throw new ConfigurationErrorsException("The type '" + typeName + "' could not be loaded.", reader);
            }

            ConfigurationElementTypeAttribute attribute = (ConfigurationElementTypeAttribute)
                Attribute.GetCustomAttribute(configuredType, typeof(ConfigurationElementTypeAttribute));
            if (attribute == null)
            {
                throw new ConfigurationErrorsException("The type '" + configuredType.Name
                    + "' has no ConfigurationElementType attribute.", reader);
            }

            return attribute.ConfigurationType;
        }
    }
}
