// Stand-in for Enterprise Library's Logging (LogEntry), which no package registry serves: one
// message to log, with its time (UTC when created) and its categories.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        private DateTime timeStamp = DateTime.UtcNow;
        private readonly ICollection<string> categories = new List<string>();
        private string message = string.Empty;

        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        public ICollection<string> Categories
        {
            get { return categories; }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public override string ToString()
        {
            return "Timestamp: " + timeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + Environment.NewLine
                + "Category: " + string.Join(", ", new List<string>(categories).ToArray()) + Environment.NewLine
                + "Message: " + message;
        }
    }
}
