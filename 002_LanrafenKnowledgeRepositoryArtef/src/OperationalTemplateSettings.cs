using System.Globalization;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// The culture an operational template is built for.
    /// </summary>
    public class OperationalTemplateSettings
    {
        private readonly CultureInfo culture;

        public OperationalTemplateSettings(CultureInfo culture)
        {
            this.culture = culture;
        }

        /// <summary>
        /// The archetype's term definitions in the culture's language, else in its original
        /// language; null when it has neither.
        /// </summary>
        public CodeDefinitionSet CodeSetForCulture(ARCHETYPE archetype)
        {
            if (archetype.ontology == null || archetype.ontology.term_definitions == null)
            {
                return null;
            }
            CodeDefinitionSet original = null;
            foreach (CodeDefinitionSet codeSet in archetype.ontology.term_definitions)
            {
                if (codeSet.language == culture.TwoLetterISOLanguageName)
                {
                    return codeSet;
                }
                if (archetype.original_language != null && codeSet.language == archetype.original_language.code_string)
                {
                    original = codeSet;
                }
            }
            return original;
        }
    }
}
