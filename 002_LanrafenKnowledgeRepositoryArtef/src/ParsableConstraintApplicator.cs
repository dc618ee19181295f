/*
 * Builds a closed string list from the included formalisms minus the excluded ones. That list
 * becomes the only child of the DV_PARSABLE value's formalism attribute.
 */
using System.Collections.Generic;
using System.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// Limits the formalisms of a DV_PARSABLE value to the included ones less the excluded ones.
    /// </summary>
    public class ParsableConstraintApplicator : TsConstraintApplicator
    {
        public override void ApplyDataValueConstraint(XmlNode tsConstraintNode, C_COMPLEX_OBJECT archetypeComplexObj)
        {
            List<string> formalisms = ChildTexts(tsConstraintNode, "includedValues");
            foreach (string excluded in ChildTexts(tsConstraintNode, "excludedValues"))
            {
                // Remove drops only the first equal entry, so an included value listed twice still
                // survives one exclusion.
                formalisms.Remove(excluded);
            }
            // An exclusion alone, with no included values, leaves the archetype untouched.
            if (formalisms.Count == 0)
            {
                return;
            }
            C_PRIMITIVE_OBJECT primitive = new C_PRIMITIVE_OBJECT();
            primitive.rm_type_name = Constants.RM_TYPE_STRING;
            primitive.node_id = "";
            primitive.occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
            // list_openSpecified must be true so that the closed flag is written out.
            primitive.item = new C_STRING { list = formalisms.ToArray(), list_open = false, list_openSpecified = true };
            C_COMPLEX_OBJECT parsable = OperationalTemplateUtilities.EnsureChild<C_COMPLEX_OBJECT>(archetypeComplexObj, "value", "DV_PARSABLE", false);
            // Replaces whatever children the formalism attribute had with this single string
            // constraint.
            OperationalTemplateUtilities.EnsureSingleAttribute(parsable, "formalism", true).children = new C_OBJECT[] { primitive };
        }
    }
}
