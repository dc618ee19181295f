// Stand-in for Enterprise Library's Logging.Configuration (LoggingSettings and the elements it
// holds), which no package registry serves: the "loggingConfiguration" section, with its
// listeners, its category sources (each naming its listeners) and a default category.
using System.Configuration;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    public class LoggingSettings : SerializableConfigurationSection
    {
        public const string SectionName = "loggingConfiguration";
        private const string defaultCategoryProperty = "defaultCategory";
        private const string traceListenersProperty = "listeners";
        private const string categorySourcesProperty = "categorySources";

        [ConfigurationProperty(defaultCategoryProperty, IsRequired = false)]
        public string DefaultCategory
        {
            get { return (string)this[defaultCategoryProperty]; }
        }

        [ConfigurationProperty(traceListenersProperty, IsRequired = true)]
        public NameTypeConfigurationElementCollection<TraceListenerData> TraceListeners
        {
            get { return (NameTypeConfigurationElementCollection<TraceListenerData>)this[traceListenersProperty]; }
        }

        [ConfigurationProperty(categorySourcesProperty, IsRequired = true)]
        public NamedElementCollection<TraceSourceData> TraceSources
        {
            get { return (NamedElementCollection<TraceSourceData>)this[categorySourcesProperty]; }
        }
    }

    /// <summary>
    /// One listener; its "type" names the listener class, whose [ConfigurationElementType] names
    /// the subclass of this element that reads the listener's attributes.
    /// </summary>
    public class TraceListenerData : NameTypeConfigurationElement
    {
        internal virtual TraceListener CreateListener()
        {
            return (TraceListener)System.Activator.CreateInstance(Type);
        }
    }

    public class TraceSourceData : NamedConfigurationElement
    {
        private const string traceListenersProperty = "listeners";

        [ConfigurationProperty(traceListenersProperty, IsRequired = true)]
        public NamedElementCollection<TraceListenerReferenceData> TraceListeners
        {
            get { return (NamedElementCollection<TraceListenerReferenceData>)this[traceListenersProperty]; }
        }
    }

    public class TraceListenerReferenceData : NamedConfigurationElement
    {
    }
}
