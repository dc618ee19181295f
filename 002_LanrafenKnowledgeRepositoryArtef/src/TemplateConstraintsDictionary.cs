using System.Collections.Generic;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// The template's constraints by template path. Paths step through the archetypes as
    /// "/attribute[nodeId]"; a slot filler adds "#nnnn", its place among the fillers of the slot,
    /// e.g. "/content[at0003]#0000/data[at0001]".
    /// </summary>
    public class TemplateConstraintsDictionary : Dictionary<string, TemplateConstraintsDictionaryItem>
    {
        /// <summary>
        /// The names of the attributes directly under the path that some constraint lies beneath,
        /// e.g. "data" for "/data[at0001]/events[at0002]" below the root "/".
        /// </summary>
        public List<string> GetAttributeListForPath(string path)
        {
            string prefix = (path == "/" ? "" : path) + "/";
            List<string> attributes = new List<string>();
            foreach (string key in Keys)
            {
                if (key.Length > prefix.Length && key.StartsWith(prefix))
                {
                    string rest = key.Substring(prefix.Length);
                    int end = rest.IndexOfAny(new char[] { '[', '/', '#' });
                    string attribute = end < 0 ? rest : rest.Substring(0, end);
                    if (attribute.Length > 0 && !attributes.Contains(attribute))
                    {
                        attributes.Add(attribute);
                    }
                }
            }
            return attributes;
        }
    }
}
