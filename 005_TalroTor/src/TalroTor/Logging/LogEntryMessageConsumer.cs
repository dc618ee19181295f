/*
 * Listens asynchronously to a private MSMQ queue of log entries and turns each received message
 * into events. The constructor creates the queue if it is missing and attaches the completion
 * handler, but nothing is read until BeginReceive is called. Each completed receive raises
 * MessageReceived with the sent time and entry, then starts the next receive, so one receive is
 * pending at a time. Failures are reported through IncidentOccurred as error text, and Dispose
 * releases the queue, after which a failed receive is no longer restarted.
 */
using System;
using System.Diagnostics;
using System.Messaging;

namespace TalroTor.Logging
{
    /// <summary>
    /// 对媒介中的消息异步监测者。
    /// </summary>
    public class LogEntryMessageConsumer : IDisposable
    {
        /// <summary>
        /// Set to null by Dispose; the receive handler checks this to decide whether to keep
        /// receiving.
        /// </summary>
        private MessageQueue queue;
        public event LogEntryMessageEventHandler MessageReceived;
        public event LogEntryEventHandler IncidentOccurred;

        /// <summary>
        /// 初始化 TalroTor.Logging.LogEntryMessageConsumer 类的新实例。
        /// </summary>
        public LogEntryMessageConsumer() : this(DefaultQueuePath) { }

        /// <summary>
        /// 使用给定的路径初始化 TalroTor.Logging.LogEntryMessageConsumer 类的新实例。
        /// </summary>
        /// <param name="queuePath">媒介地址。</param>
        public LogEntryMessageConsumer(string queuePath)
        {
            // The queue is created first so the MessageQueue below refers to an existing queue.
            EnsureQueueExists(queuePath);
            queue = new MessageQueue(queuePath);
            queue.ReceiveCompleted += new ReceiveCompletedEventHandler(queue_ReceiveCompleted);
        }

        /// <summary>
        /// 析构函数。
        /// </summary>
        ~LogEntryMessageConsumer()
        {
            this.Dispose();
        }

        /// <summary>
        /// 确定指定的媒介是否存在。如果媒介不存在，则创建媒介。
        /// </summary>
        public static void EnsureQueueExists(string queuePath)
        {
            if (MessageQueue.Exists(queuePath) == false)
            {
                MessageQueue.Create(queuePath);
            }
        }

        /// <summary>
        /// 获取默认的媒介地址。
        /// </summary>
        public static string DefaultQueuePath
        {
            get
            {
                // Yields ".\Private$\LogEntry_Queue$" through CreateQueuePath.
                return CreateQueuePath("LogEntry");
            }
        }

        /// <summary>
        /// 依据指定的媒介名称，获取完整的媒介地址。
        /// </summary>
        public static string CreateQueuePath(string queueName)
        {
            return @".\Private$\" + queueName + "_Queue$";
        }

        /// <summary>
        /// 开始异步获取指定地址中的媒介消息。
        /// </summary>
        public void BeginReceive()
        {
            // Without this filter the SentTime passed to MessageReceived is not read from the
            // message.
            queue.MessageReadPropertyFilter.SentTime = true;
            XmlMessageFormatter formatter = queue.Formatter as XmlMessageFormatter;
            formatter.TargetTypes = new Type[] { typeof(LogEntry) };
            queue.BeginReceive();
        }

        /// <summary>
        /// 异步获取路径中的消息事件处理程序。
        /// </summary>
        private void queue_ReceiveCompleted(object sender, ReceiveCompletedEventArgs e)
        {
            try
            {
                MessageQueue source = sender as MessageQueue;
                Message message = source.EndReceive(e.AsyncResult);
                // The message gets its own formatter so Body deserializes as LogEntry; a body of
                // another type gives a null entry through the as cast.
                message.Formatter = new XmlMessageFormatter(new Type[] { typeof(LogEntry) });
                OnMessageReceived(message.SentTime, message.Body as LogEntry);
                // Receiving is re-armed after the message is handled; after an exception it is
                // re-armed in the catch block while the queue is not disposed.
                source.BeginReceive();
            }
            catch (Exception ex)
            {
                this.OnIncidentOccurred(ex.ToString());
                // After Dispose the field is null, so a failure during or after disposal does not
                // restart receiving.
                if (this.queue != null)
                    this.queue.BeginReceive();
            }
        }
        
        protected void OnMessageReceived(DateTime sentTime, LogEntry entry) 
        {
            LogEntryMessageEventArgs e = new LogEntryMessageEventArgs(sentTime, entry);
            if (this.MessageReceived != null)
                this.MessageReceived.Invoke(this, e);
        }

        protected void OnIncidentOccurred(string message)
        {
            // Every incident is raised as an Error entry whose text is the full exception string.
            LogEntryEventArgs e = new LogEntryEventArgs(message, EventLogEntryType.Error);
            if (this.IncidentOccurred != null)
                this.IncidentOccurred.Invoke(this, e);
        }

        #region IDisposable 成员
        /// <summary>
        /// Nulling the field makes repeated calls do nothing and signals the receive handler to
        /// stop.
        /// </summary>
        public void Dispose()
        {
            if (this.queue != null)
            {
                this.queue.Dispose();
                this.queue = null;
            }
        }
        #endregion
    }
}
