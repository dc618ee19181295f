// Stand-in for Enterprise Library's Common.Configuration (ConfigurationElementTypeAttribute),
// which no package registry serves: names, on a configurable class, the element class that holds
// its configuration.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ConfigurationElementTypeAttribute : Attribute
    {
        private readonly Type configurationType;

        public ConfigurationElementTypeAttribute(Type configurationType)
        {
            this.configurationType = configurationType;
        }

        public Type ConfigurationType
        {
            get { return configurationType; }
        }
    }
}
