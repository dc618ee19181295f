/*
 * Filters the ordinal list of an element's DV_ORDINAL value against the template's included and
 * excluded values. Both sides are reduced to a "terminology::code" symbol before comparing, so the
 * ordinal value and display text in the template's entries play no part. The filtered list
 * replaces the archetype's list in place.
 */
using System.Collections.Generic;
using System.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// Narrows the ordinals of a DV_ORDINAL value to the included ones and drops the excluded
    /// ones; the template writes them "value|terminology::code|text", e.g. "3|local::at1013|Lying",
    /// and they are told apart by their symbol.
    /// </summary>
    public class OrdinalConstraintApplicator : TsConstraintApplicator
    {
        public override void ApplyDataValueConstraint(XmlNode tsConstraintNode, C_COMPLEX_OBJECT archetypeComplexObj)
        {
            C_DV_ORDINAL ordinal = OperationalTemplateUtilities.EnsureChild<C_DV_ORDINAL>(archetypeComplexObj, "value", "DV_ORDINAL", false);
            // With no ordinal list in the archetype there is nothing to narrow, so the constraint
            // is ignored.
            if (ordinal.list == null)
            {
                return;
            }
            // For example, "3|local::at1013|Lying" becomes "local::at1013", which matches an
            // ordinal whose code is at1013 in the "local" terminology.
            List<string> included = ChildTexts(tsConstraintNode, "includedValues").ConvertAll(SymbolOf);
            List<string> excluded = ChildTexts(tsConstraintNode, "excludedValues").ConvertAll(SymbolOf);
            List<ORDINAL> kept = new List<ORDINAL>();
            foreach (ORDINAL item in ordinal.list)
            {
                string symbol = Symbol(item);
                // An empty included list keeps every ordinal, and exclusion wins over inclusion
                // when a symbol is in both.
                if ((included.Count == 0 || included.Contains(symbol)) && !excluded.Contains(symbol))
                {
                    kept.Add(item);
                }
            }
            ordinal.list = kept.ToArray();
        }

        /// <summary>
        /// Returns the first '|'-separated part that contains "::"; a value with no such part is
        /// returned whole.
        /// </summary>
        private static string SymbolOf(string value)
        {
            foreach (string part in value.Split('|'))
            {
                if (part.Contains("::"))
                {
                    return part;
                }
            }
            return value;
        }

        private static string Symbol(ORDINAL item)
        {
            CODE_PHRASE code = item.symbol == null ? null : item.symbol.defining_code;
            // An ordinal without a symbol or defining code gets a null symbol. It can never match
            // an included entry, so it survives only when the included list is empty.
            if (code == null)
            {
                return null;
            }
            return (code.terminology_id == null ? "" : code.terminology_id.value) + "::" + code.code_string;
        }
    }
}
