// Stand-in for Enterprise Library's Logging (LogWriterFactory), which no package registry serves:
// builds a LogWriter from the "loggingConfiguration" section of a configuration source.
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogWriterFactory
    {
        private readonly IConfigurationSource configurationSource;

        public LogWriterFactory(IConfigurationSource configurationSource)
        {
            this.configurationSource = configurationSource;
        }

        /// <summary>
        /// Only the listeners, the category sources and the default category are read. Unlike
        /// Enterprise Library's factory, this stub sets up no log filters, no special sources and
        /// no per-source levels.
        /// </summary>
        public LogWriter Create()
        {
            LoggingSettings settings = (LoggingSettings)configurationSource.GetSection(LoggingSettings.SectionName);
            if (settings == null)
            {
                throw new ConfigurationErrorsException("The " + LoggingSettings.SectionName + " section is missing.");
            }

            Dictionary<string, TraceListener> listeners = new Dictionary<string, TraceListener>();
            foreach (TraceListenerData listenerData in settings.TraceListeners)
            {
                listeners.Add(listenerData.Name, listenerData.CreateListener());
            }

            Dictionary<string, List<TraceListener>> categorySources = new Dictionary<string, List<TraceListener>>();
            foreach (TraceSourceData sourceData in settings.TraceSources)
            {
                List<TraceListener> sourceListeners = new List<TraceListener>();
                foreach (TraceListenerReferenceData reference in sourceData.TraceListeners)
                {
                    TraceListener listener;
                    if (!listeners.TryGetValue(reference.Name, out listener))
                    {
                        throw new ConfigurationErrorsException("The category source '" + sourceData.Name
                            + "' names the listener '" + reference.Name + "', which is not configured.");
                    }
                    sourceListeners.Add(listener);
                }
                categorySources.Add(sourceData.Name, sourceListeners);
            }
            return new LogWriter(categorySources, settings.DefaultCategory);
        }
    }
}
