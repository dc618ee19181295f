using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using EhrClasses;
using EhrClasses.openEHR.Common;
using WeifenLuo.WinFormsUI.Docking;

namespace TemplateTool.Query
{
    /// <summary>
    /// The query designer's tree: archetypes dropped on it are shown as in a template, their nodes
    /// carry the name and value criteria, and every change rebuilds the query, which selects the
    /// compositions that contain the archetypes and meet the criteria.
    /// </summary>
    public class QueryTreeDisplay : templateDisplay
    {
        private EhrBankQueryObjectModel.Query query;

        public event QueryChangedEventHandler QueryChanged;

        public QueryTreeDisplay()
        {
            IsDirtyChanged += QueryTreeDisplay_IsDirtyChanged;
            tvTemplate.AfterSelect += tvTemplate_AfterSelectQueryNode;
        }

        [Browsable(false)]
        public EhrBankQueryObjectModel.Query Query
        {
            get { return query; }
            set
            {
                query = value;
                if (QueryChanged != null) QueryChanged(query);
            }
        }

        private void QueryTreeDisplay_IsDirtyChanged(object sender, IsDirtyEventArgs e)
        {
            if (!e.State) return;
            ToQueryNodes(tvTemplate.Nodes);
            // Node 0 holds the template properties; the archetype root, if any, is node 1.
            QueryTreeEhrNode root = tvTemplate.Nodes.Count > 1 ? tvTemplate.Nodes[1] as QueryTreeEhrNode : null;
            if (root != null)
                Query = EqlParser.AQLSerializer.Deserialise(QueryStatement(root));
        }

        /// <summary>
        /// Replaces the archetype nodes the template tree adds with query nodes over the same
        /// objects, keeping their children.
        /// </summary>
        private void ToQueryNodes(TreeNodeCollection nodes)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                TreeEhrNode node = nodes[i] as TreeEhrNode;
                if (node == null) continue;
                if (node.GetType() == typeof(TreeEhrNode) && node.EhrNodeType == TreeEhrNode.EhrType.Locatable && node.EhrObject != null)
                {
                    QueryTreeEhrNode queryNode = new QueryTreeEhrNode(node.EhrObject);
                    while (node.Nodes.Count > 0)
                    {
                        TreeNode child = node.Nodes[0];
                        child.Remove();
                        queryNode.Nodes.Add(child);
                    }
                    bool selected = tvTemplate.SelectedNode == node;
                    nodes.RemoveAt(i);
                    nodes.Insert(i, queryNode);
                    if (selected) tvTemplate.SelectedNode = queryNode;
                    node = queryNode;
                }
                ToQueryNodes(node.Nodes);
            }
        }

        /// <summary>
        /// SELECT c FROM the current EHR ($ehrUid, which the query window binds) CONTAINS
        /// COMPOSITION c, containing each archetype that holds a criterion, WHERE all the criteria
        /// hold.
        /// </summary>
        private string QueryStatement(QueryTreeEhrNode root)
        {
            List<string> criteria = new List<string>();
            Dictionary<QueryTreeEhrNode, string> identifiers = new Dictionary<QueryTreeEhrNode, string>();
            StringBuilder statement = new StringBuilder("SELECT c FROM EHR e[ehr_id/value=$ehrUid] CONTAINS ");
            if (root.EhrObject is COMPOSITION)
            {
                identifiers[root] = "c";
                statement.AppendFormat("COMPOSITION c[{0}]", ((Archetyped)root.EhrObject).ArchetypeID.Value);
                statement.Append(Contains(root, identifiers, criteria));
            }
            else
            {
                statement.Append("COMPOSITION c CONTAINS ").Append(ClassExpression(root, identifiers, criteria));
            }
            if (criteria.Count > 0)
                statement.Append(" WHERE ").Append(string.Join(" AND ", criteria.ToArray()));
            return statement.ToString();
        }

        private string ClassExpression(QueryTreeEhrNode archetypeRoot, Dictionary<QueryTreeEhrNode, string> identifiers, List<string> criteria)
        {
            string identifier = "a" + (identifiers.Count + 1);
            identifiers[archetypeRoot] = identifier;
            return string.Format("{0} {1}[{2}]", archetypeRoot.EhrObject.GetType().Name, identifier, ((Archetyped)archetypeRoot.EhrObject).ArchetypeID.Value)
                + Contains(archetypeRoot, identifiers, criteria);
        }

        /// <summary>
        /// Adds the criteria of the archetype's nodes and gives the CONTAINS part for the
        /// archetypes inside it that hold criteria.
        /// </summary>
        private string Contains(QueryTreeEhrNode archetypeRoot, Dictionary<QueryTreeEhrNode, string> identifiers, List<string> criteria)
        {
            List<string> contained = new List<string>();
            AddCriteria(archetypeRoot, archetypeRoot, identifiers[archetypeRoot], criteria);
            foreach (QueryTreeEhrNode inner in InnerArchetypes(archetypeRoot))
            {
                if (HasCriteria(inner))
                    contained.Add(ClassExpression(inner, identifiers, criteria));
            }
            if (contained.Count == 0) return string.Empty;
            if (contained.Count == 1) return " CONTAINS " + contained[0];
            return " CONTAINS (" + string.Join(" AND ", contained.ToArray()) + ")";
        }

        private void AddCriteria(QueryTreeEhrNode archetypeRoot, QueryTreeEhrNode node, string identifier, List<string> criteria)
        {
            if (node != archetypeRoot && node.EhrObject.IsArchetyped) return;
            string rootPath = archetypeRoot.EhrObject.ArchetypePath;
            string path = node.EhrObject.ArchetypePath;
            path = identifier + (rootPath == "/" ? (path == "/" ? string.Empty : path) : path.Substring(rootPath.Length));
            if (!string.IsNullOrEmpty(node.NameCriteria))
                criteria.Add(path + "/name/value" + node.NameCriteria.Trim());
            if (!string.IsNullOrEmpty(node.Value))
                criteria.Add(path + ValueAttribute(node.DataType) + node.Value.Trim());
            foreach (TreeNode child in node.Nodes)
            {
                QueryTreeEhrNode queryNode = child as QueryTreeEhrNode;
                if (queryNode != null) AddCriteria(archetypeRoot, queryNode, identifier, criteria);
            }
        }

        /// <summary>
        /// The attribute of an element's value that its criterion compares: the magnitude of a
        /// quantity or count, the code of a coded text, else the value itself.
        /// </summary>
        private static string ValueAttribute(string dataType)
        {
            switch (dataType)
            {
                case "DV_QUANTITY":
                case "DV_COUNT":
                    return "/value/magnitude";
                case "DV_CODED_TEXT":
                    return "/value/defining_code/code_string";
                default:
                    return "/value/value";
            }
        }

        private static IEnumerable<QueryTreeEhrNode> InnerArchetypes(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                QueryTreeEhrNode queryNode = child as QueryTreeEhrNode;
                if (queryNode != null && queryNode.EhrObject.IsArchetyped)
                    yield return queryNode;
                else
                    foreach (QueryTreeEhrNode inner in InnerArchetypes(child))
                        yield return inner;
            }
        }

        private static bool HasCriteria(TreeNode node)
        {
            QueryTreeEhrNode queryNode = node as QueryTreeEhrNode;
            if (queryNode != null && (!string.IsNullOrEmpty(queryNode.NameCriteria) || !string.IsNullOrEmpty(queryNode.Value)))
                return true;
            foreach (TreeNode child in node.Nodes)
                if (HasCriteria(child)) return true;
            return false;
        }

        /// <summary>
        /// Shows the selected query node in the first query node properties window of the dock
        /// panel.
        /// </summary>
        private void tvTemplate_AfterSelectQueryNode(object sender, TreeViewEventArgs e)
        {
            QueryTreeEhrNode node = e.Node as QueryTreeEhrNode;
            ITemplateToolWindow templateToolWindow = FindForm() as ITemplateToolWindow;
            if (node == null || templateToolWindow == null) return;
            foreach (IDockContent d in templateToolWindow.WindowsManager.DockPanelTemplateTool.Contents)
            {
                DockedQueryNodeProperties properties = d as DockedQueryNodeProperties;
                if (properties != null)
                {
                    properties.CurrentNode = node;
                    return;
                }
            }
        }
    }
}
