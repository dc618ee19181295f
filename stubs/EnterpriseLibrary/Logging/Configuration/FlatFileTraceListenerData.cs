// Stand-in for Enterprise Library's Logging.Configuration (FlatFileTraceListenerData), which no
// package registry serves: a listener writing to the file its "fileName" attribute names.
using System.Configuration;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    public class FlatFileTraceListenerData : TraceListenerData
    {
        private const string fileNameProperty = "fileName";

        [ConfigurationProperty(fileNameProperty, IsRequired = true)]
        public string FileName
        {
            get { return (string)this[fileNameProperty]; }
        }

        internal override TraceListener CreateListener()
        {
            return new FlatFileTraceListener(FileName);
        }
    }
}
