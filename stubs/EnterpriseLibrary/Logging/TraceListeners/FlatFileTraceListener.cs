// Stand-in for Enterprise Library's Logging.TraceListeners (FlatFileTraceListener), which no
// package registry serves: appends entries to a file; a relative file name is taken from the
// program's folder, and the file's folder is created when missing.
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    [ConfigurationElementType(typeof(FlatFileTraceListenerData))]
    public class FlatFileTraceListener : TextWriterTraceListener
    {
        public FlatFileTraceListener(string fileName)
            : base(RootFileNameAndEnsureTargetFolderExists(fileName))
        {
        }

        private static string RootFileNameAndEnsureTargetFolderExists(string fileName)
        {
            string rootedFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(rootedFileName));
            return rootedFileName;
        }
    }
}
