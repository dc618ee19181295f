using System.IO;
using Adl;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using OpenEhr.V1.Its.Xml.AM;
using TalroTor.OpenEhrV1.OperationalTemplate;
using TalroTor.OpenEhrV1.Support.Identification;

namespace Lanrafen.KnowledgeRepositoryClient.EhrMetaData
{
    /// <summary>
    /// Reads an archetype (.adl) file of an archetype repository as the root of an operational
    /// template made of that archetype alone, its nodes constrained as <see cref="ArchetypeReader"/>
    /// reads them.
    /// </summary>
    public class OperationalArchetypeReader : MemoryCachedFileItemReader<CArchetypeRoot>
    {
        /// <summary>
        /// The archetypes are read alike under any configuration.
        /// </summary>
        public OperationalArchetypeReader(IConfigurationSource configSource)
        {
        }

        protected override string Key
        {
            get { return "OperationalArchetype"; }
        }

        protected override CArchetypeRoot Read(string fileNamePath)
        {
            ARCHETYPE archetype = AdlParser.Parse(File.ReadAllText(fileNamePath));

            CArchetypeRoot root = new CArchetypeRoot();
            root.ArchetypeId = new ArchetypeId(archetype.archetype_id.value);
            ArchetypeReader.Convert(archetype.definition, root);
            // the nodes of an archetype root are addressed by the archetype id
            root.NodeId = root.ArchetypeId.Value;
            return root;
        }
    }
}
