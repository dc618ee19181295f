using System.Xml;
using TalroTor.OpenEhrV1.OperationalTemplate;

namespace Lanrafen.KnowledgeRepositoryClient.EhrMetaData
{
    /// <summary>
    /// Reads an operational template (.opt) file; each file is read once while it is unchanged.
    /// </summary>
    public class CachedOperationalTemplateReader : MemoryCachedFileItemReader<OperationalTemplate>
    {
        protected override string Key
        {
            get { return "OperationalTemplate"; }
        }

        protected override OperationalTemplate Read(string fileNamePath)
        {
            using (XmlReader reader = XmlReader.Create(fileNamePath))
            {
                return OperationalTemplate.Read(reader);
            }
        }
    }
}
