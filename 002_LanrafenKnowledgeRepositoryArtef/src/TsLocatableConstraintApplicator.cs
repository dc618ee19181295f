/*
 * Reshapes an archetype node from one template constraint element at a time. The event constraint
 * sets the node's RM type and its allowed math_function codes. The null flavour constraint works
 * out a code list from the template or from the archetype and terminology. The name constraint
 * chooses between coded names, a terminology subset and a plain text list. The coded cases share
 * ApplyCodeList and CodedText, which turn an attribute into a DV_CODED_TEXT whose CODE_PHRASE
 * carries the code list.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using OpenEhr.V1.Its.Xml.AM;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Terminology;
using TalroTor.Terminology;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// Applies the template's constraints on the parts every locatable node has rather than on a
    /// data value: the kind of an event, the null flavours of an element and the name.
    /// </summary>
    public static class TsLocatableConstraintApplicator
    {
        /// <summary>
        /// allowedType narrows an EVENT to a point or an interval event; the includedAggregations
        /// of an interval event become the codes its math_function allows.
        /// </summary>
        public static void ApplyEventConstraint(XmlNode constraint, C_COMPLEX_OBJECT templateNode)
        {
            string allowedType = ChildText(constraint, "allowedType");
            if (allowedType != null)
            {
                // Matches case-insensitively by substring, so "PointEvent" selects a point event.
                // "point" is tested first, and text containing neither word leaves the type
                // unchanged.
                string type = allowedType.ToLowerInvariant();
                if (type.Contains("point"))
                {
                    templateNode.rm_type_name = Constants.RM_TYPE_POINT_EVENT;
                }
                else if (type.Contains("interval"))
                {
                    templateNode.rm_type_name = Constants.RM_TYPE_INTERVAL_EVENT;
                }
            }
            List<string> aggregations = ChildTexts(constraint, "includedAggregations");
            // The type is checked after any retyping above, so aggregations on a node that ends up
            // a point event are ignored. Bare aggregation codes take the "openehr" terminology.
            if (aggregations.Count > 0 && templateNode.rm_type_name == Constants.RM_TYPE_INTERVAL_EVENT)
            {
                ApplyCodeList(templateNode, "math_function", false, aggregations, "openehr");
            }
        }

        /// <summary>
        /// The included values ("openehr::271") less the excluded ones become the codes the
        /// element's null_flavour allows; without included values, the null flavours the element
        /// allows (its archetype's, else the openEHR "null flavours" group) less the excluded ones.
        /// </summary>
        public static void ApplyNullFlavourConstraint(XmlNode constraint, C_COMPLEX_OBJECT templateNode)
        {
            List<string> codes = ChildTexts(constraint, "includedValues");
            if (codes.Count == 0)
            {
                codes = AllowedNullFlavours(templateNode);
            }
            foreach (string excluded in ChildTexts(constraint, "excludedValues"))
            {
                // An excluded value is removed only when its text equals an entry exactly,
                // including the terminology prefix.
                codes.Remove(excluded);
            }
            // If every code is excluded, the element's null_flavour is left as the archetype had
            // it.
            if (codes.Count > 0)
            {
                ApplyCodeList(templateNode, "null_flavour", false, codes, "openehr");
            }
        }

        /// <summary>The null flavours ("openehr::271") the element's archetype allows, else those of the openEHR terminology.</summary>
        private static List<string> AllowedNullFlavours(C_COMPLEX_OBJECT element)
        {
            List<string> codes = new List<string>();
            C_ATTRIBUTE nullFlavour = OperationalTemplateUtilities.AttributeNamed(element, "null_flavour");
            // Walks null_flavour, then DV_CODED_TEXT, then defining_code, then CODE_PHRASE. A
            // missing link at any step falls through to the terminology's list.
            C_COMPLEX_OBJECT codedText = nullFlavour == null || nullFlavour.children == null ? null
                : OperationalTemplateUtilities.ChildWithRmTypeAndName<C_COMPLEX_OBJECT>(new List<C_OBJECT>(nullFlavour.children), "DV_CODED_TEXT");
            C_ATTRIBUTE definingCode = codedText == null ? null : OperationalTemplateUtilities.AttributeNamed(codedText, "defining_code");
            C_CODE_PHRASE archetypeCodes = definingCode == null || definingCode.children == null ? null
                : OperationalTemplateUtilities.ChildWithRmTypeAndName<C_CODE_PHRASE>(new List<C_OBJECT>(definingCode.children), "CODE_PHRASE");
            if (archetypeCodes != null && archetypeCodes.code_list != null && archetypeCodes.code_list.Length > 0)
            {
                foreach (string code in archetypeCodes.code_list)
                {
                    // Prefixes each archetype code with its terminology, so code "271" in
                    // "openehr" becomes "openehr::271".
                    codes.Add(archetypeCodes.terminology_id.value + "::" + code);
                }
                return codes;
            }
            // Each fallback creates a terminology service from the configuration source and asks
            // for the "null flavours" group.
            foreach (CodePhrase code in TerminologyServiceFactory.Create(ConfigurationSourceFactory.Create()).Terminology("openehr").CodesForGroupId("null flavours"))
            {
                codes.Add(code.ToString());
            }
            return codes;
        }

        /// <summary>
        /// Coded values ("local::at0005") give a coded name from those codes, a term query a
        /// coded name from that subset, plain texts a name from that list.
        /// </summary>
        public static void ApplyNameConstraint(XmlNode constraint, C_COMPLEX_OBJECT templateNode, bool useConstraintRefForTermSet)
        {
            List<string> included = ChildTexts(constraint, "includedValues");
            XmlNode termQuery = null;
            // There is no break, so the last termQueryId element is the one used.
            foreach (XmlNode child in constraint.ChildNodes)
            {
                if (child.LocalName == "termQueryId")
                {
                    termQuery = child;
                }
            }

            // Only the first included value is tested for "::". If it has one, the whole list is
            // treated as codes, and this branch takes precedence over a term query or plain texts.
            if (included.Count > 0 && included[0].Contains("::"))
            {
                ApplyCodeList(templateNode, "name", true, included, "local");
            }
            else if (termQuery != null)
            {
                // Missing attributes become empty strings, which the URI builder leaves out. For
                // example, terminologyID "SNOMED-CT" with queryName "drugs" and no language gives
                // "terminology:SNOMED-CT?subset=drugs".
                string uri = TsConstraintApplicator.CreateTermsetUri(
                    AttributeValue(termQuery, TsConstraintApplicator.TerminologyIdAttribute),
                    AttributeValue(termQuery, TsConstraintApplicator.TermQueryIdAttribute),
                    AttributeValue(termQuery, TsConstraintApplicator.TerminologyLanguageAttribute));
                C_COMPLEX_OBJECT codedName = CodedText(templateNode, "name", true);
                C_ATTRIBUTE definingCode = OperationalTemplateUtilities.EnsureSingleAttribute(codedName, "defining_code", true);
                // The flag chooses whether the subset URI is held as a CONSTRAINT_REF reference or
                // as a C_CODE_REFERENCE referenceSetUri under the same CODE_PHRASE.
                if (useConstraintRefForTermSet)
                {
                    OperationalTemplateUtilities.EnsureChildWithName<CONSTRAINT_REF>(definingCode, "CODE_PHRASE").reference = uri;
                }
                else
                {
                    OperationalTemplateUtilities.EnsureChildWithName<C_CODE_REFERENCE>(definingCode, "CODE_PHRASE").referenceSetUri = uri;
                }
            }
            else if (included.Count > 0)
            {
                C_PRIMITIVE_OBJECT names = new C_PRIMITIVE_OBJECT();
                names.rm_type_name = Constants.RM_TYPE_STRING;
                names.node_id = "";
                names.occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
                C_STRING list = new C_STRING();
                list.list = included.ToArray();
                XmlAttribute limitToList = constraint.Attributes == null ? null : constraint.Attributes["limitToList"];
                // Without a limitToList attribute, list_open stays unspecified. Otherwise the list
                // is open only for "false" in any letter case, and any other text closes it.
                list.list_open = limitToList != null && limitToList.Value.ToLowerInvariant() == "false";
                list.list_openSpecified = limitToList != null;
                names.item = list;
                ConstraintObjectBuilder.ApplyDataValuePrimitiveConstraint(templateNode, "name", "value", names);
            }
        }

        /// <summary>
        /// Makes the attribute a DV_CODED_TEXT whose defining_code allows the given codes; a code
        /// written "terminology::code" brings its terminology, a bare one takes the default.
        /// </summary>
        private static void ApplyCodeList(C_COMPLEX_OBJECT templateNode, string attributeName, bool mandatory,
            List<string> values, string defaultTerminology)
        {
            C_COMPLEX_OBJECT codedText = CodedText(templateNode, attributeName, mandatory);
            C_ATTRIBUTE definingCode = OperationalTemplateUtilities.EnsureSingleAttribute(codedText, "defining_code", true);
            C_CODE_PHRASE codePhrase = OperationalTemplateUtilities.EnsureChildWithName<C_CODE_PHRASE>(definingCode, "CODE_PHRASE");
            string terminology = defaultTerminology;
            List<string> codes = new List<string>();
            foreach (string value in values)
            {
                // Requiring separator > 0 means a value that starts with "::" is kept whole as a
                // bare code.
                int separator = value.IndexOf("::", StringComparison.Ordinal);
                if (separator > 0)
                {
                    // The terminology of the last prefixed value applies to all codes. For
                    // example, "local::at0005" and "at0006" both end up under "local".
                    terminology = value.Substring(0, separator);
                    // Anything after a further ':' is dropped, so "openehr::271" gives "271".
                    codes.Add(value.Substring(separator + 2).Split(':')[0]);
                }
                else
                {
                    codes.Add(value);
                }
            }
            // The terminology and code list are replaced outright, not merged with the archetype's
            // codes.
            codePhrase.terminology_id = new TERMINOLOGY_ID { value = terminology };
            codePhrase.code_list = codes.ToArray();
        }

        /// <summary>
        /// The attribute's only child, a DV_CODED_TEXT; a DV_TEXT there is replaced.
        /// </summary>
        private static C_COMPLEX_OBJECT CodedText(C_COMPLEX_OBJECT templateNode, string attributeName, bool mandatory)
        {
            C_ATTRIBUTE attribute = OperationalTemplateUtilities.EnsureSingleAttribute(templateNode, attributeName, mandatory);
            List<C_OBJECT> children = attribute.children == null ? new List<C_OBJECT>() : new List<C_OBJECT>(attribute.children);
            // The name comparison is a whole, case-insensitive match, so an existing DV_CODED_TEXT
            // is not taken for DV_TEXT. Removing the DV_TEXT leaves the coded text as the only
            // alternative.
            C_COMPLEX_OBJECT text = OperationalTemplateUtilities.ChildWithRmTypeAndName<C_COMPLEX_OBJECT>(children, "DV_TEXT");
            if (text != null)
            {
                children.Remove(text);
                attribute.children = children.ToArray();
            }
            return OperationalTemplateUtilities.EnsureChildWithName<C_COMPLEX_OBJECT>(attribute, "DV_CODED_TEXT");
        }

        private static string AttributeValue(XmlNode node, string name)
        {
            // A missing attribute yields an empty string rather than null, which the termset URI
            // builder treats as absent.
            return node.Attributes == null || node.Attributes[name] == null ? "" : node.Attributes[name].Value;
        }

        private static List<string> ChildTexts(XmlNode node, string name)
        {
            List<string> texts = new List<string>();
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.LocalName == name)
                {
                    texts.Add(child.InnerText);
                }
            }
            return texts;
        }

        private static string ChildText(XmlNode node, string name)
        {
            List<string> texts = ChildTexts(node, name);
            return texts.Count > 0 ? texts[0] : null;
        }
    }
}
