/*
 * Extension methods that keep a boolean ConvertAnnotations flag in a template's
 * description.other_details key/value array. Reading falls back to true, and writing either
 * updates the existing entry or creates the missing description, array and entry.
 */
using System.Collections.Generic;
using System.Linq;
using EhrReaders.Template;

namespace TemplateTool
{
    public static class TemplateExtensions
    {
        const string ConvertAnnotations = "ConvertAnnotations";

        /// <summary>
        /// Returns true when the description, the details array or the entry is missing, or when
        /// the value does not parse; for example, a value of "False" yields false.
        /// </summary>
        public static bool AskToConvertAnnotations(this TEMPLATE template)
        {
            var convert = true;
            if (template.description != null && template.description.other_details != null)
            {
                var prop = template.description.other_details.FirstOrDefault(e => e.key == ConvertAnnotations);

                bool b;
                if (prop != null && bool.TryParse(prop.value, out b))
                {
                    convert = b;
                }
            }

            return convert;
        }

        public static void SetAskToConvertAnnotationsProperty(this TEMPLATE template, bool value)
        {
            if (template.description != null && template.description.other_details != null)
            {
                var prop =
                    template.description.other_details.FirstOrDefault(e => e.key == ConvertAnnotations);

                // The first entry with the key is updated in place, so no duplicate entry is
                // added.
                if (prop != null)
                {
                    prop.value = value.ToString();
                    return;
                }
            }

            if (template.description == null)
            {
                template.description = new RESOURCE_DESCRIPTION();
            }

            if (template.description.other_details == null)
            {
                template.description.other_details = new dictionaryItem[]{};
            }

            // Arrays have a fixed size, so the entries are copied into a list, the new entry is
            // added, and the array is replaced. bool.ToString writes "True" or "False", which
            // bool.TryParse reads back.
            var list = new List<dictionaryItem>(template.description.other_details);
            list.Add(new dictionaryItem
                         {
                             key = ConvertAnnotations,
                             value = value.ToString()
                         });

            template.description.other_details = list.ToArray();
        }
    }
}
