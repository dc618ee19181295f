using System.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// Limits the fields of a DV_DURATION value to the template's pattern, e.g. "PTH" for hours
    /// only. The model's C_DURATION holds no range, so minMagnitude and maxMagnitude stay out.
    /// </summary>
    public class DurationConstraintApplicator : TsConstraintApplicator
    {
        public override void ApplyDataValueConstraint(XmlNode tsConstraintNode, C_COMPLEX_OBJECT archetypeComplexObj)
        {
            string pattern = ChildText(tsConstraintNode, "pattern");
            if (string.IsNullOrEmpty(pattern))
            {
                return;
            }
            C_PRIMITIVE_OBJECT primitive = new C_PRIMITIVE_OBJECT();
            primitive.rm_type_name = Constants.RM_TYPE_DURATION;
            primitive.node_id = "";
            primitive.occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
            primitive.item = new C_DURATION { pattern = pattern };
            C_COMPLEX_OBJECT duration = OperationalTemplateUtilities.EnsureChild<C_COMPLEX_OBJECT>(archetypeComplexObj, "value", "DV_DURATION", false);
            OperationalTemplateUtilities.EnsureSingleAttribute(duration, "value", true).children = new C_OBJECT[] { primitive };
        }
    }
}
