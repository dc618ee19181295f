/*
 * Deep-copies an operational template by writing it to an in-memory XML stream and reading it
 * back.
 */
using System.IO;
using OpenEhr.V1.Its.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    public static class OperationalTemplateExtensions
    {
        public static OPERATIONAL_TEMPLATE Clone(this OPERATIONAL_TEMPLATE template)
        {
            OPERATIONAL_TEMPLATE clonedTemplate = null;
            using (MemoryStream ms = new MemoryStream())
            {
                XmlSerializer.Serialize(ms, template);
                // Rewinds the stream so deserialization reads from the start of what was just
                // written.
                ms.Position = 0;
                clonedTemplate = XmlSerializer.DeserializeOperationalTemplate(ms);
            }
            return clonedTemplate;
        }
    }

}
