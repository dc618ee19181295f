/*
 * Lets XmlSerializer read and write an extract by routing the IXmlSerializable read and write
 * calls to the program's own XmlSerializer class.
 */
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Extract.Common.XmlSerializable
{
    /// <summary>
    /// An extract that System.Xml.Serialization.XmlSerializer writes as openEHR XML.
    /// </summary>
    public class XmlSerializableExtract : Extract, IXmlSerializable
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor so it can create the object
        /// before ReadXml fills it.
        /// </summary>
        public XmlSerializableExtract()
        {
        }

        public XmlSerializableExtract(string archetypeNodeId, DvText name, HierObjectId systemId, ExtractChapter[] chapters)
            : base(archetypeNodeId, name, systemId, chapters)
        {
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            // Returns null, the expected value for this method; no schema is supplied.
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            TalroTor.OpenEhrV1.XmlSerializer.ReadContentInto(reader, this);
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            TalroTor.OpenEhrV1.XmlSerializer.WriteContent(writer, this);
        }
    }
}
