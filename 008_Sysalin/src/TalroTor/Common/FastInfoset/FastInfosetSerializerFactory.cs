using System.IO;
using System.Xml;
using Sysalin.FastInfoset;

namespace TalroTor.Common.FastInfoset
{
    /// <summary>
    /// Creates readers and writers for Fast Infoset encoded XML.
    /// </summary>
    public static class FastInfosetSerializerFactory
    {
        /// <summary>
        /// Creates a reader for Fast Infoset encoded XML from the given stream.
        /// </summary>
        public static XmlReader CreateXmlReader(Stream input, bool closeInput)
        {
            // closeInput is passed through unchanged; the reader decides whether the stream is
            // closed along with it.
            return new XmlFastInfosetReader(input, closeInput);
        }

        /// <summary>
        /// Creates a writer that writes Fast Infoset encoded XML to the given stream.
        /// </summary>
        public static XmlWriter CreateXmlWriter(Stream output, bool closeOutput)
        {
            // closeOutput is passed through unchanged; the writer decides whether the stream is
            // closed along with it.
            return new XmlFastInfosetWriter(output, closeOutput);
        }
    }
}
