/*
 * Serialisable record of a source, a message and an event-log entry type. It is the object
 * LogEntryMessageProducerBase sends onto a message queue.
 */
namespace TalroTor.Logging
{
    using System;
    using System.Diagnostics;
    using System.Messaging;
    using System.Runtime.CompilerServices;

    public class LogEntry
    {
        private string message;
        private string source;
        private EventLogEntryType type;

        /// <summary>
        /// Leaves Type at the enum's zero default rather than Information. The public parameterless
        /// constructor and settable properties let the queue's XML formatter rebuild an entry.
        /// </summary>
        public LogEntry()
        {
        }

        /// <summary>
        /// Every message-taking constructor chains here, so Type starts as Information until the
        /// three-argument form overrides it.
        /// </summary>
        private LogEntry(string message)
        {
            this.message = message;
            this.type = EventLogEntryType.Information;
        }

        public LogEntry(string source, string message) : this(message)
        {
            this.source = source;
        }

        public LogEntry(string source, string message, EventLogEntryType type) : this(source, message)
        {
            this.type = type;
        }

        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        public string Source
        {
            get { return this.source; }
            set { this.source = value; }
        }

        public EventLogEntryType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }
    }
}
