using System;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// Reads a template's default value into the data value of the node's type.
    /// </summary>
    public static class DefaultValueParser
    {
        /// <summary>
        /// A DV_TEXT takes the text as it is; a DV_CODED_TEXT is written
        /// "terminology::code|text|", e.g. "local::at0003|Sitting|".
        /// </summary>
        public static DATA_VALUE ParseDefaultInto(string defaultValue, string rmTypeName)
        {
            switch (rmTypeName)
            {
                case "DV_TEXT":
                    return new DV_TEXT { value = defaultValue };
                case "DV_CODED_TEXT":
                    string[] parts = defaultValue.Split('|');
                    int separator = parts[0].IndexOf("::", StringComparison.Ordinal);
                    if (separator <= 0 || parts.Length < 2)
                    {
                        throw new FormatException(string.Format(Constants.CONVERT_ERROR_PATTERN, defaultValue, rmTypeName));
                    }
                    return new DV_CODED_TEXT
                    {
                        value = parts[1],
                        defining_code = new CODE_PHRASE
                        {
                            terminology_id = new TERMINOLOGY_ID { value = parts[0].Substring(0, separator) },
                            code_string = parts[0].Substring(separator + 2)
                        }
                    };
            }
            throw new NotSupportedException(string.Format("A default value cannot be given to a {0}.", rmTypeName));
        }
    }
}
