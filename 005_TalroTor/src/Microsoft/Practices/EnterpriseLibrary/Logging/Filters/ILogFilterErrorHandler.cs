/*
 * Handler given the exception, log entry and filter, returning a bool decision.
 */
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Filters
{
    public interface ILogFilterErrorHandler
    {
        bool FilterCheckingFailed(Exception ex, LogEntry logEntry, ILogFilter filter);
    }
}
