using System;
using System.Collections.Generic;
using System.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// Applies one of the template's data value constraints (the XML of a .oet constraint
    /// element, told apart by its xsi:type) to the value of an ELEMENT.
    /// </summary>
    public abstract class TsConstraintApplicator
    {
        /// <summary>
        /// Attributes of a termQueryId element.
        /// </summary>
        public const string TerminologyIdAttribute = "terminologyID";
        public const string TermQueryIdAttribute = "queryName";
        public const string TerminologyLanguageAttribute = "terminologyLang";

        public abstract void ApplyDataValueConstraint(XmlNode tsConstraintNode, C_COMPLEX_OBJECT archetypeComplexObj);

        public static TsConstraintApplicator ForConstraintType(string constraintType)
        {
            switch (constraintType)
            {
                case "textConstraint":
                    return new TextConstraintApplicator();
                case "quantityConstraint":
                    return new QuantityConstraintApplicator();
                case "countConstraint":
                    return new CountConstraintApplicator();
                case "ordinalConstraint":
                    return new OrdinalConstraintApplicator();
                case "dateConstraint":
                    return new DateConstraintApplicator();
                case "durationConstraint":
                    return new DurationConstraintApplicator();
                case "parsableConstraint":
                    return new ParsableConstraintApplicator();
            }
            throw new NotSupportedException(string.Format("The template constraint type '{0}' is not supported.", constraintType));
        }

        /// <summary>
        /// The URI of a terminology subset, e.g. "terminology:SNOMED-CT?subset=drugs&amp;language=en";
        /// empty parts are left out.
        /// </summary>
        public static string CreateTermsetUri(string terminologyId, string termsetId, string language)
        {
            string uri = "terminology:" + terminologyId;
            List<string> query = new List<string>();
            if (!string.IsNullOrEmpty(termsetId))
            {
                query.Add("subset=" + termsetId);
            }
            if (!string.IsNullOrEmpty(language))
            {
                query.Add("language=" + language);
            }
            return query.Count > 0 ? uri + "?" + string.Join("&", query.ToArray()) : uri;
        }

        /// <summary>
        /// The texts of the child elements with the given name.
        /// </summary>
        protected static List<string> ChildTexts(XmlNode node, string name)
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

        /// <summary>
        /// The text of the first child element with the given name; null when there is none.
        /// </summary>
        protected static string ChildText(XmlNode node, string name)
        {
            List<string> texts = ChildTexts(node, name);
            return texts.Count > 0 ? texts[0] : null;
        }
    }
}
