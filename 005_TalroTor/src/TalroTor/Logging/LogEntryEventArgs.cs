/*
 * Immutable event arguments carrying a message and an event-log entry type.
 */
namespace TalroTor.Logging
{
    using System;
    using System.Diagnostics;

    public class LogEntryEventArgs : EventArgs
    {
        private string message;
        private EventLogEntryType type;

        public LogEntryEventArgs(string message)
        {
            this.message = message;
            this.type = EventLogEntryType.Information;
        }

        /// <summary>
        /// Runs after the one-argument constructor, overwriting its Information default with the
        /// given type.
        /// </summary>
        public LogEntryEventArgs(string message, EventLogEntryType type) : this(message)
        {
            this.type = type;
        }

        public string Message
        {
            get { return this.message; }
        }

        public EventLogEntryType Type
        {
            get { return this.type; }
        }
    }
}
