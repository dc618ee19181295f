// Stand-in for Enterprise Library's Logging.Instrumentation (DefaultLoggingEventLogger), which no
// package registry serves: reports a failure to configure logging in the system event log.
using System;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Instrumentation
{
    public class DefaultLoggingEventLogger
    {
        private const string EventLogSource = "Enterprise Library Logging";

        public void LogConfigurationError(Exception exception)
        {
            EventLog.WriteEntry(EventLogSource, "Logging could not be configured: " + exception, EventLogEntryType.Error);
        }
    }
}
