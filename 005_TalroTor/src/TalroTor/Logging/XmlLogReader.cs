/*
 * Loads a file of log4net XML event elements into the events object model. The file has no root
 * element, so GetStream wraps it in an XML declaration and a log4net:events root before the shared
 * serializer reads it.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

using TalroTor.Logging.DOM;

namespace TalroTor.Logging
{
    public static class XmlLogReader
    {
        /// <summary>
        /// Built once on first use, because creating an XmlSerializer for a type is costly.
        /// </summary>
        static Lazy<XmlSerializer> serializer = new Lazy<XmlSerializer>(() => new XmlSerializer(typeof(events)));

        public static XmlSerializer Serializer
        {
            get
            {
                return serializer.Value;
            }
        }

        private static Stream GetStream(string logFileName)
        {
            // Holds the whole file in memory, then re-encodes it as UTF-8 inside the wrapper.
            string logData = File.ReadAllText(@logFileName);
            UTF8Encoding encoding = new UTF8Encoding();
            Stream stream = new MemoryStream(encoding.GetBytes("<?xml version=\"1.0\" ?>\r\n" + "<log4net:events xmlns:log4net=\"http://log4net.sourceforge.net/\">\r\n" + logData + "</log4net:events>"));

            return stream;
        }

        public static events Read(string logFileName)
        {
            object deserializedDocument = Serializer.Deserialize(GetStream(logFileName));
            events response = deserializedDocument as events;

            return response;
        }
    }
}
