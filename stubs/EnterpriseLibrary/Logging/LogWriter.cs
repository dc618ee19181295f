// Stand-in for Enterprise Library's Logging (LogWriter), which no package registry serves: writes
// each entry to the listeners of its categories' sources, or of the default category when none of
// its categories has a source.
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>
    /// Writes each entry as its ToString text through WriteLine and applies no filters, unlike
    /// Enterprise Library's LogWriter, which first checks its configured filters and hands each
    /// listener the LogEntry itself through TraceData.
    /// </summary>
    public class LogWriter
    {
        private readonly Dictionary<string, List<TraceListener>> categorySources;
        private readonly string defaultCategory;

        internal LogWriter(Dictionary<string, List<TraceListener>> categorySources, string defaultCategory)
        {
            this.categorySources = categorySources;
            this.defaultCategory = defaultCategory;
        }

        public void Write(LogEntry log)
        {
            List<TraceListener> listeners = new List<TraceListener>();
            foreach (string category in log.Categories)
            {
                List<TraceListener> categoryListeners;
                if (categorySources.TryGetValue(category, out categoryListeners))
                    AddDistinct(listeners, categoryListeners);
            }
            if (listeners.Count == 0 && defaultCategory != null && categorySources.ContainsKey(defaultCategory))
                AddDistinct(listeners, categorySources[defaultCategory]);

            lock (this)
            {
                foreach (TraceListener listener in listeners)
                {
                    listener.WriteLine(log.ToString());
                    listener.Flush();
                }
            }
        }

        private static void AddDistinct(List<TraceListener> listeners, List<TraceListener> added)
        {
            foreach (TraceListener listener in added)
            {
                if (!listeners.Contains(listener))
                    listeners.Add(listener);
            }
        }
    }
}
