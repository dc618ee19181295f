using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TemplateTool
{
	/// <summary>
	/// Shows a template part (such as a node's condition) in the property grid as the XML the
	/// template holds it as; nothing set shows as empty.
	/// </summary>
	internal class XmlConverter : TypeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null)
					return string.Empty;
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.OmitXmlDeclaration = true;
				XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
				namespaces.Add(string.Empty, string.Empty);
				using (StringWriter text = new StringWriter(CultureInfo.InvariantCulture))
				{
					using (XmlWriter writer = XmlWriter.Create(text, settings))
						new XmlSerializer(value.GetType()).Serialize(writer, value, namespaces);
					return text.ToString();
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
