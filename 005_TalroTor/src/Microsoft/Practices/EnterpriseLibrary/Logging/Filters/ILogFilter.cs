/*
 * Contract for a named filter that returns a yes-or-no verdict on each log entry.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Filters
{
    public interface ILogFilter
    {
        bool Filter(LogEntry log);
        string Name { get; }
    }
}
