using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DesignByContract;
using TalroTor.OpenEhrV1.Common.ChangeControl;

namespace TalroTor.OpenEhrV1.Extract.Common.XmlSerializable
{
    /// <summary>
    /// A version of any data type that System.Xml.Serialization.XmlSerializer reads and writes as
    /// openEHR XML; the data's xsi:type decides the type of the version read.
    /// </summary>
    public class XmlSerializableVersion : IXmlSerializable
    {
        private IVersion version;

        public XmlSerializableVersion()
        {
        }

        public XmlSerializableVersion(IVersion version)
        {
            Check.Require(version != null, "version must not be null");
            this.version = version;
        }

        public IVersion Version
        {
            get { return version; }
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            version = TalroTor.OpenEhrV1.XmlSerializer.DeserializeVersion(reader);
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            TalroTor.OpenEhrV1.XmlSerializer.WriteContent(writer, version);
        }
    }

    /// <summary>
    /// An original version as it is sent to be committed.
    /// </summary>
    public class XmlSerializableOriginalVersion : XmlSerializableVersion
    {
        public XmlSerializableOriginalVersion()
        {
        }

        public XmlSerializableOriginalVersion(IVersion version)
            : base(version)
        {
        }
    }
}
