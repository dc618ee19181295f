using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TalroTor.OpenEhrV1.Extract.Common.XmlSerializable
{
    /// <summary>
    /// A versioned object of an extract that System.Xml.Serialization.XmlSerializer reads and
    /// writes as openEHR XML.
    /// </summary>
    public class XmlSerializableXVersionedObject<T> : XVersionedObject<T>, IXmlSerializable
        where T : class
    {
        XmlSchema IXmlSerializable.GetSchema()
        {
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
