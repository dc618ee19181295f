/*
 * Keeps one process-wide Enterprise Library LogWriter and offers static helpers that write error,
 * debug and information entries through it. Create builds the writer lazily under double-checked
 * locking on sync, and reading Writer calls Create on first access. The configuration source used
 * for the build is kept in globalConfigSource. Each helper tags a new entry with one category and
 * a local-time timestamp before writing it. LogException formats the exception with
 * ProcessException, and failures are reported through TryLogFailure.
 */
namespace TalroTor.Logging
{
    using System;
    using System.Diagnostics;
    using System.Messaging;
    using System.Net;
    using System.ServiceProcess;
    using System.Text;
    using System.Web.Services.Protocols;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Instrumentation;

    public class CybeVex
    {
        /// <summary>
        /// Volatile so the unlocked null checks in Create and Writer see a writer fully published
        /// by another thread.
        /// </summary>
        private static volatile LogWriter writer;
        private static volatile IConfigurationSource globalConfigSource;

        /// <summary>
        /// Lock object that serialises writer construction, so only one thread runs the factory.
        /// </summary>
        private static object sync = new object();

        /// <summary>
        /// Builds the shared writer once; calls made after it exists do nothing. A null argument
        /// falls back to ConfigurationSourceFactory.Create(). Once globalConfigSource is set, later
        /// arguments are ignored, even if the earlier build failed.
        /// </summary>
        public static void Create(IConfigurationSource configSource)
        {
            if (writer == null)
            {
                lock (sync)
                {
                    if (writer == null)
                    {
                        if (globalConfigSource == null)
                        {
                            if (configSource == null)
                            {
                                globalConfigSource = ConfigurationSourceFactory.Create();
                            }
                            else
                            {
                                globalConfigSource = configSource;
                            }
                        }

                        // If the factory throws, writer stays null, so the failure is reported and
                        // rethrown, and the next call retries with the same stored source.
                        try
                        {
                            LogWriterFactory factory = new LogWriterFactory(globalConfigSource);
                            writer = factory.Create();
                        }
                        catch (Exception exception)
                        {
                            CybeVex.TryLogFailure(exception);
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A build failure propagates from here to every caller, including LogError, LogDebug and
        /// LogInformation, which have no catch.
        /// </summary>
        public static LogWriter Writer
        {
            get
            {
                if (writer == null)
                {
                    Create(ConfigurationSourceFactory.Create());
                }

                return writer;
            }
        }

        public static IConfigurationSource ConfigurationSource
        {
            get { return globalConfigSource; }
        }

        public static void LogError(string message)
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry logEntry = new Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry();
            // Converts the new entry's starting timestamp to local time before it is written.
            logEntry.TimeStamp = logEntry.TimeStamp.ToLocalTime();
            logEntry.Categories.Add("Error");
            logEntry.Message = message;
            Writer.Write(logEntry);
        }

        /// <summary>
        /// Does not let formatting or write failures escape: they go to TryLogFailure and are
        /// swallowed.
        /// </summary>
        public static void LogException(Exception exception)
        {
            try
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry logEntry = new Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry();
                logEntry.TimeStamp = logEntry.TimeStamp.ToLocalTime();
                logEntry.Categories.Add("Error");
                logEntry.Message = ProcessException(exception);
                Writer.Write(logEntry);
            }
            catch (Exception myException)
            {
                TryLogFailure(myException);
            }
        }

        public static void LogDebug(string message)
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry logEntry = new Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry();
            logEntry.TimeStamp = logEntry.TimeStamp.ToLocalTime();
            logEntry.Categories.Add("Debug");
            logEntry.Message = message;
            Writer.Write(logEntry);
        }

        public static void LogInformation(string information)
        {
            Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry logEntry = new Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry();
            logEntry.Categories.Add("Information");
            logEntry.Message = information;
            logEntry.TimeStamp = logEntry.TimeStamp.ToLocalTime();
            Writer.Write(logEntry);
        }

        /// <summary>
        /// Returns an empty string for null. Otherwise it gives the source, then the type name or a
        /// SOAP fault header, then the message, the recursively formatted inner exception and the
        /// stack trace. For example, an InvalidOperationException from source App with message x,
        /// no inner exception and no stack trace yields (App) System.InvalidOperationException:x.
        /// </summary>
        private static string ProcessException(Exception e)
        {
            string sExceptionFormatted = "";

            if (e != null)
            {
                sExceptionFormatted = "(" + e.Source + ") ";

                // This path skips the inner-exception and stack-trace steps below; without a
                // response it appends e.ToString() instead.
                if ((e is WebException))
                {
                    WebException webErr = (e as WebException);

                    if (webErr.Response != null)
                    {
                        WebResponse webResponse = webErr.Response;
                        // This is a plain assignment, so the source prefix is replaced by the
                        // message, and the response body read as UTF-8 is appended after it.
                        sExceptionFormatted = webErr.Message;
                        System.IO.Stream httpResponseStream = webResponse.GetResponseStream();

                        if (httpResponseStream.CanRead)
                        {
                            System.IO.StreamReader reader = new System.IO.StreamReader(httpResponseStream, System.Text.Encoding.UTF8);
                            string sHttpResponseStreamContent = reader.ReadToEnd();
                            sExceptionFormatted += Environment.NewLine + "Web Exception Occured: " + sHttpResponseStreamContent;
                        }
                        else
                        {
                            sExceptionFormatted += Environment.NewLine + "Web Exception Occured: " + e.ToString();
                        }
                    }
                    else
                    {
                        sExceptionFormatted += Environment.NewLine + "Web Exception Occured: " + e.ToString();
                    }
                }
                else
                {
                    if ((e is SoapException))
                    {
                        SoapException soapErr = (e as SoapException);

                        sExceptionFormatted += Environment.NewLine;
                        sExceptionFormatted += "System.Web.Services.Protocols.SoapException:";
                        sExceptionFormatted += Environment.NewLine;
                        sExceptionFormatted += "SOAP-Fault code: " + soapErr.Code.ToString();
                        sExceptionFormatted += Environment.NewLine;
                    }
                    else
                    {
                        sExceptionFormatted += e.GetType().FullName + ":";
                    }

                    sExceptionFormatted += e.Message;

                    // The recursion means a nested WebException or SoapException gets its own
                    // formatting, bracketed by the arrow and the end marker.
                    if (e.InnerException != null)
                    {
                        sExceptionFormatted += " ---> ";
                        sExceptionFormatted += ProcessException(e.InnerException);
                        sExceptionFormatted += Environment.NewLine;
                        sExceptionFormatted += "--- End of Inner Exception ---";
                    }

                    if (e.StackTrace != null)
                    {
                        sExceptionFormatted += Environment.NewLine;
                        sExceptionFormatted += e.StackTrace;
                    }
                }
            }

            return sExceptionFormatted;
        }

        /// <summary>
        /// The exception text goes to Trace first, then to the library's event logger. If building
        /// or using that logger throws, the new error is written to Trace instead of propagating.
        /// </summary>
        internal static void TryLogFailure(Exception exception)
        {
            try
            {
                Trace.WriteLine(exception.ToString());
                DefaultLoggingEventLogger eventLogger = EnterpriseLibraryFactory.BuildUp<DefaultLoggingEventLogger>();
                eventLogger.LogConfigurationError(exception);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }
    }
}
