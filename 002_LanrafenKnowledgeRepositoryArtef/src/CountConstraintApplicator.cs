/*
 * Turns a template's minMagnitude and maxMagnitude for a count node into an integer interval on
 * the DV_COUNT magnitude, creating the value and magnitude nodes where needed and replacing
 * whatever constraint the magnitude held.
 */
using System.Globalization;
using System.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// Limits the magnitude of a DV_COUNT value to the template's range.
    /// </summary>
    public class CountConstraintApplicator : TsConstraintApplicator
    {
        public override void ApplyDataValueConstraint(XmlNode tsConstraintNode, C_COMPLEX_OBJECT archetypeComplexObj)
        {
            string min = ChildText(tsConstraintNode, "minMagnitude");
            string max = ChildText(tsConstraintNode, "maxMagnitude");
            if (string.IsNullOrEmpty(min) && string.IsNullOrEmpty(max))
            {
                // With neither bound given, the archetype is left exactly as it was.
                return;
            }
            C_COMPLEX_OBJECT count = OperationalTemplateUtilities.EnsureChild<C_COMPLEX_OBJECT>(archetypeComplexObj, "value", "DV_COUNT", false);
            C_ATTRIBUTE magnitude = OperationalTemplateUtilities.EnsureSingleAttribute(count, "magnitude", true);

            IntervalOfInteger range = new IntervalOfInteger();
            // A missing or empty bound leaves that side open; e.g. min "0" with no max gives 0
            // included and no upper limit.
            range.lower_unbounded = string.IsNullOrEmpty(min);
            range.upper_unbounded = string.IsNullOrEmpty(max);
            if (!range.lower_unbounded)
            {
                // Parsed with the invariant culture so the locale does not matter; text that is
                // not an integer, or overflows int, throws.
                range.lower = int.Parse(min, NumberStyles.Integer, CultureInfo.InvariantCulture);
                range.lowerSpecified = true;
                // Only the exact text "false" excludes the bound.
                range.lower_included = ChildText(tsConstraintNode, "includesMinimum") != "false";
                range.lower_includedSpecified = true;
            }
            if (!range.upper_unbounded)
            {
                range.upper = int.Parse(max, NumberStyles.Integer, CultureInfo.InvariantCulture);
                range.upperSpecified = true;
                range.upper_included = ChildText(tsConstraintNode, "includesMaximum") != "false";
                range.upper_includedSpecified = true;
            }

            C_PRIMITIVE_OBJECT primitive = new C_PRIMITIVE_OBJECT();
            primitive.rm_type_name = Constants.RM_TYPE_INT;
            primitive.node_id = "";
            primitive.occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
            primitive.item = new C_INTEGER { range = range };
            // Overwrites any children the magnitude attribute already had.
            magnitude.children = new C_OBJECT[] { primitive };
        }
    }
}
