using System.IO;
using Adl;
using OpenEhr.V1.Its.Xml.AM;
using TalroTor.OpenEhrV1.AM.Archetype;
using TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel;
using TalroTor.OpenEhrV1.Support.Identification;

namespace Lanrafen.KnowledgeRepositoryClient.EhrMetaData
{
    /// <summary>
    /// Reads an archetype (.adl) file of an archetype repository into the archetype model: its id,
    /// concept and definition. As in an operational template, complex objects become the
    /// constraint tree, domain type constraints and internal references constrain their RM type
    /// and node only, and primitive constraints, slots and constraint references are left out.
    /// </summary>
    public class ArchetypeReader : MemoryCachedFileItemReader<Archetype>
    {
        protected override string Key
        {
            get { return "Archetype"; }
        }

        protected override Archetype Read(string fileNamePath)
        {
            ARCHETYPE archetype = AdlParser.Parse(File.ReadAllText(fileNamePath));

            Archetype result = new Archetype();
            result.ArchetypeId = new ArchetypeId(archetype.archetype_id.value);
            result.Definition = (CComplexObject)Convert(archetype.definition, new CComplexObject());
            return result;
        }

        internal static CObject Convert(C_OBJECT constraint, CComplexObject result)
        {
            result.RmTypeName = constraint.rm_type_name;
            result.NodeId = constraint.node_id;

            C_COMPLEX_OBJECT complex = constraint as C_COMPLEX_OBJECT;
            if (complex == null || complex.attributes == null)
                return result;

            foreach (C_ATTRIBUTE attribute in complex.attributes)
            {
                CAttribute cAttribute = new CAttribute();
                cAttribute.RmAttributeName = attribute.rm_attribute_name;
                cAttribute.Children = new TalroTor.OpenEhrV1.Support.Assumed.List<CObject>();
                if (attribute.children != null)
                {
                    foreach (C_OBJECT child in attribute.children)
                    {
                        if (child is C_COMPLEX_OBJECT || child is C_DOMAIN_TYPE || child is ARCHETYPE_INTERNAL_REF)
                            cAttribute.Children.Add(Convert(child, new CComplexObject()));
                    }
                }
                if (result.Attributes == null)
                    result.Attributes = new TalroTor.OpenEhrV1.Support.Assumed.List<CAttribute>();
                result.Attributes.Add(cAttribute);
            }
            return result;
        }
    }
}
