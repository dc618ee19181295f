using System.Collections.Generic;
using System.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// Narrows the ordinals of a DV_ORDINAL value to the included symbols and drops the excluded
    /// ones; symbols are written "terminology::code", e.g. "local::at0012".
    /// </summary>
    public class OrdinalConstraintApplicator : TsConstraintApplicator
    {
        public override void ApplyDataValueConstraint(XmlNode tsConstraintNode, C_COMPLEX_OBJECT archetypeComplexObj)
        {
            C_DV_ORDINAL ordinal = OperationalTemplateUtilities.EnsureChild<C_DV_ORDINAL>(archetypeComplexObj, "value", "DV_ORDINAL", false);
            if (ordinal.list == null)
            {
                return;
            }
            List<string> included = ChildTexts(tsConstraintNode, "includedValues");
            List<string> excluded = ChildTexts(tsConstraintNode, "excludedValues");
            List<ORDINAL> kept = new List<ORDINAL>();
            foreach (ORDINAL item in ordinal.list)
            {
                string symbol = Symbol(item);
                if ((included.Count == 0 || included.Contains(symbol)) && !excluded.Contains(symbol))
                {
                    kept.Add(item);
                }
            }
            ordinal.list = kept.ToArray();
        }

        private static string Symbol(ORDINAL item)
        {
            CODE_PHRASE code = item.symbol == null ? null : item.symbol.defining_code;
            if (code == null)
            {
                return null;
            }
            return (code.terminology_id == null ? "" : code.terminology_id.value) + "::" + code.code_string;
        }
    }
}
