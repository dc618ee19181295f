/*
 * Queue producer that defaults to LogEntryMessageConsumer's queue path and checks MSMQ before use.
 */
namespace TalroTor.Logging
{
    using System;

    public class LogEntryMessageProducer : LogEntryMessageProducerBase
    {
        public LogEntryMessageProducer() : this(LogEntryMessageConsumer.DefaultQueuePath)
        {
        }

        /// <summary>
        /// The base constructor has already created the queue object. This one then throws if MSMQ
        /// is missing and ensures the queue exists before any write.
        /// </summary>
        public LogEntryMessageProducer(string queuePath) : base(queuePath)
        {
            if (!LogEntryMessageProducerBase.IsMsmqServiceInstalled())
            {
                throw new InvalidOperationException("Microsoft Message Queue service is not installed.  Cannot use LogQueueProducer without MSMQ service");
            }
            LogEntryMessageConsumer.EnsureQueueExists(queuePath);
        }
    }
}
