using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using EhrReaders.Template;
using Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders
{
    /// <summary>
    /// Builds a template's artefacts: its operational template, run through an XSL transform
    /// (an HTML view, CSV, schema, code, form model).
    /// </summary>
    public static class TemplateArtefactBuilder
    {
        /// <summary>
        /// Builds the operational template of the template over the repository's archetypes and
        /// writes the transform's output over it to the stream. The transform is a file when one
        /// exists at that name, otherwise a resource embedded with this class; the template file
        /// id reaches it as the parameter "templateFileId".
        /// </summary>
        public static void Build(TEMPLATE template, string templateFileId, string transformName, Stream output,
            TemplateRepository repository, CultureInfo culture, XsltArgumentList arguments, bool useIntegrityChecks)
        {
            MemoryStream xml = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(xml))
            {
                OperationalTemplateBuilder.BuildXml(repository, template, culture, useIntegrityChecks, false, writer);
            }
            xml.Position = 0;
            XPathDocument operationalTemplate = new XPathDocument(xml);

            XslCompiledTransform transform = new XslCompiledTransform();
            if (File.Exists(transformName))
            {
                transform.Load(transformName);
            }
            else
            {
                Stream xsl = Assembly.GetExecutingAssembly().GetManifestResourceStream(transformName);
                if (xsl == null)
                {
                    throw new FileNotFoundException(string.Format("The transform '{0}' was not found.", transformName));
                }
                using (XmlReader reader = XmlReader.Create(xsl))
                {
                    transform.Load(reader);
                }
            }

            if (arguments.GetParam("templateFileId", "") == null)
            {
                arguments.AddParam("templateFileId", "", templateFileId ?? "");
            }
            transform.Transform(operationalTemplate, arguments, output);
        }

        /// <summary>
        /// Annotations that earlier versions wrote as an XML element holding only text become
        /// the plain text value the template schema has; annotations of real XML content stay.
        /// </summary>
        public static void ConvertNonstandardAnnotations(TEMPLATE template)
        {
            if (template.annotations == null)
            {
                return;
            }
            foreach (RESOURCE_ANNOTATIONS annotations in template.annotations)
            {
                if (annotations.items == null)
                {
                    continue;
                }
                foreach (dictionaryAnyItem item in annotations.items)
                {
                    XmlElement element = item.Item as XmlElement;
                    if (element != null && element.SelectSingleNode("*") == null)
                    {
                        item.Item = element.InnerText;
                    }
                }
            }
        }
    }
}
