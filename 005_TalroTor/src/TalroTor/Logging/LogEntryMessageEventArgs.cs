/*
 * Read-only event arguments pairing a LogEntry with the sent time the caller supplies.
 */
namespace TalroTor.Logging
{
    using System;

    public class LogEntryMessageEventArgs : EventArgs
    {
        private DateTime sentTime;
        private TalroTor.Logging.LogEntry entry;

        public LogEntryMessageEventArgs(DateTime sentTime, LogEntry entry)
        {
            this.sentTime = sentTime;
            this.entry = entry;
        }

        public LogEntry Entry
        {
            get { return this.entry; }
        }

        public DateTime SentTime
        {
            get { return this.sentTime; }
        }
    }
}
