using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TalroTor.Common;

namespace TemplateTool
{
    /// <summary>
    /// Builds a template's table view mappings: one column for each data element of the
    /// template's tree, aliased by the element's name and mapped to its template path.
    /// </summary>
    public static class TemplateTableViewMappingBuilder
    {
        public static templateMappings Build(TreeNode definitionNode, string templateId)
        {
            List<templateMappingsMap> maps = new List<templateMappingsMap>();
            AddElements(definitionNode, maps, new HashSet<string>());
            return new templateMappings
            {
                template_id = templateId,
                template_mappings_id = templateId,
                map = maps.ToArray()
            };
        }

        /// <summary>
        /// An alias is the name with every run of other characters than letters and digits made
        /// one underscore; a repeated alias takes a number.
        /// </summary>
        private static void AddElements(TreeNode node, List<templateMappingsMap> maps, HashSet<string> aliases)
        {
            TreeEhrNode ehrNode = node as TreeEhrNode;
            if (ehrNode != null && ehrNode.EhrObject != null && ehrNode.EhrObject.GetType().Name == "ELEMENT")
            {
                string alias = Regex.Replace(ehrNode.Text, "[^A-Za-z0-9]+", "_").Trim('_');
                string unique = alias;
                for (int i = 2; !aliases.Add(unique); i++)
                {
                    unique = alias + "_" + i;
                }
                maps.Add(new templateMappingsMap { alias = unique, name = ehrNode.Text, template_path = ehrNode.TemplatePath });
            }
            foreach (TreeNode child in node.Nodes)
            {
                AddElements(child, maps, aliases);
            }
        }
    }
}
