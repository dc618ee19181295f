namespace OpenEhr.V1.Its.Xml
{

	using System.IO;
	using OpenEhr.V1.Its.Xml.AM;

	/// <summary>
	/// Reads and writes openEHR operational templates in the http://schemas.openehr.org/v1 schema.
	/// </summary>
	public static class XmlSerializer
	{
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
