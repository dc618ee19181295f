/*
 * Base for objects that send LogEntry records to one message queue fixed at construction.
 * WriteEntry wraps the source, message and type in a LogEntry and sends it. The static helpers
 * test for the MSMQ service and forward queue-path lookups to LogEntryMessageConsumer.
 */
namespace TalroTor.Logging
{
    using System;
    using System.Diagnostics;
    using System.Messaging;
    using System.Security.Permissions;
    using System.ServiceProcess;

    public abstract class LogEntryMessageProducerBase
    {
        private MessageQueue queue;

        protected LogEntryMessageProducerBase(string queuePath)
        {
            this.queue = new MessageQueue(queuePath);
        }

        /// <summary>
        /// Reading Status throws InvalidOperationException when no service named MSMQ exists, so a
        /// successful read counts as installed. Whether the service is running is not checked.
        /// </summary>
        public static bool IsMsmqServiceInstalled()
        {
            ServiceController controller = new ServiceController("MSMQ");
            try
            {
                ServiceControllerStatus status = controller.Status;
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        public static string DefaultQueuePath
        {
            get { return LogEntryMessageConsumer.DefaultQueuePath; }
        }

        public static string CreateQueuePath(string queueName)
        {
            return LogEntryMessageConsumer.CreateQueuePath(queueName);
        }

        /// <summary>
        /// Defaults the entry type to Information.
        /// </summary>
        public void WriteEntry(string source, string message)
        {
            this.WriteEntry(source, message, EventLogEntryType.Information);
        }

        public void WriteEntry(string source, string message, EventLogEntryType type)
        {
            if (this.queue == null)
            {
                throw new InvalidOperationException("Message log queue not initialised");
            }
            LogEntry entry = new LogEntry(source, message, type);
            this.queue.Send(entry);
        }
    }
}
