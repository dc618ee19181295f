/*
 * Contract for anything that accepts an Enterprise Library log entry for writing.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace TalroTor.Logging
{
    public interface ILogWriter
    {
        void Write(Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry logEntry);
    }
}
