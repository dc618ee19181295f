namespace OpenEhr.V1.Its.Xml
{

	using System.Collections.Generic;
	using System.IO;
	using System.Xml;
	using System.Xml.Schema;
	using OpenEhr.V1.Its.Xml.AM;
	using OpenEhr.V1.Its.Xml.RM;

	/// <summary>
	/// Reads and writes openEHR operational templates in the http://schemas.openehr.org/v1 schema,
	/// and reads versions of it.
	/// </summary>
	public static class XmlSerializer
	{
		private const string Namespace = "http://schemas.openehr.org/v1";
		private const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

		// A version document: a "version" element of the openEHR namespace, of type VERSION or
		// ORIGINAL_VERSION; the attributes of its RM type are taken as they stand.
		private const string versionSchemaText =
			"<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' xmlns:oe='" + Namespace + "' targetNamespace='" + Namespace + "' elementFormDefault='qualified'>" +
			"<xs:complexType name='VERSION'><xs:sequence>" +
			"<xs:any namespace='##any' processContents='skip' minOccurs='0' maxOccurs='unbounded'/>" +
			"</xs:sequence><xs:anyAttribute namespace='##any' processContents='skip'/></xs:complexType>" +
			"<xs:complexType name='ORIGINAL_VERSION'><xs:complexContent><xs:extension base='oe:VERSION'/></xs:complexContent></xs:complexType>" +
			"<xs:element name='version' type='oe:VERSION'/>" +
			"</xs:schema>";

		private static XmlSchema versionSchema;

		public static XmlSchema VersionSchema
		{
			get
			{
				if (versionSchema == null)
					versionSchema = XmlSchema.Read(new StringReader(versionSchemaText), null);
				return versionSchema;
			}
		}

		/// <summary>
		/// Reads the version element the reader is on (or the document element): an
		/// ORIGINAL_VERSION where its xsi:type says so, else a VERSION.
		/// </summary>
		public static VERSION DeserializeVersion(XmlReader reader)
		{
			reader.MoveToContent();
			XmlDocument document = new XmlDocument();
			XmlElement element = (XmlElement)document.ReadNode(reader);

			string type = element.GetAttribute("type", XsiNamespace);
			VERSION version = type.EndsWith("ORIGINAL_VERSION") ? new ORIGINAL_VERSION() : new VERSION();
			List<XmlElement> elements = new List<XmlElement>();
			foreach (XmlNode node in element.ChildNodes)
			{
				if (node is XmlElement)
					elements.Add((XmlElement)node);
			}
			List<XmlAttribute> attributes = new List<XmlAttribute>();
			foreach (XmlAttribute attribute in element.Attributes)
			{
				if (attribute.NamespaceURI != XsiNamespace && attribute.Prefix != "xmlns" && attribute.Name != "xmlns")
					attributes.Add(attribute);
			}
			version.Any = elements.ToArray();
			version.AnyAttr = attributes.ToArray();
			return version;
		}

		private static readonly System.Xml.Serialization.XmlSerializer operationalTemplateSerializer =
			new System.Xml.Serialization.XmlSerializer(typeof(OPERATIONAL_TEMPLATE));

		public static void Serialize(Stream stream, OPERATIONAL_TEMPLATE template)
		{
			operationalTemplateSerializer.Serialize(stream, template);
		}

		public static OPERATIONAL_TEMPLATE DeserializeOperationalTemplate(Stream stream)
		{
			return (OPERATIONAL_TEMPLATE)operationalTemplateSerializer.Deserialize(stream);
		}
	}
}
