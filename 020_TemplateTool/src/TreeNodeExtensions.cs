using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using DesignByContract;
using Lanrafen.KnowledgeTools.Common.Utils;
using TalroTor.Common;
using TemplateTool.Annotations;

namespace TemplateTool
{
    /// <summary>
    /// Extension methods for the TreeNode class.
    /// </summary>
    public static class TreeNodeExtensions
    {
        /// <summary>
        /// Selects the next node in display tree order.
        /// </summary>
        /// <param name="node">The original node.</param>
        public static void SelectNextNode(this TreeNode node)
        {
            // Both selection helpers need the node to be in a tree, because the new selection is
            // set on its TreeView.
            Check.Require(node.TreeView != null, "node.TreeView must not be null.");

            // When there is no next node, the current selection stays as it is.
            TreeNode nextNode = GetNextNode(node);

            if (nextNode != null)
            {
                node.TreeView.SelectedNode = nextNode;
            }
        }


        /// <summary>
        /// Selects the previous node in display tree order.
        /// </summary>
        /// <param name="node">The original node.</param>
        public static void SelectPreviousNode(this TreeNode node)
        {
            Check.Require(node.TreeView != null, "node.TreeView must not be null.");

            TreeNode previousNode = GetPreviousNode(node);

            if (previousNode != null)
            {
                node.TreeView.SelectedNode = previousNode;
            }
        }


        /// <summary>
        /// Determines whether a next node exists in display tree order.
        /// </summary>
        /// <param name="node">The original node.</param>
        public static bool HasNextNode(this TreeNode node)
        {
            return (GetNextNode(node) != null);
        }


        /// <summary>
        /// Determines whether a previous node exists in display tree order.
        /// </summary>
        /// <param name="node">The original node.</param>
        public static bool HasPreviousNode(this TreeNode node)
        {
            return (GetPreviousNode(node) != null);
        }

        /// <summary>
        /// Gets the previous node in tree display order.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns><c>node</c>'s previous node in tree display order.
        /// <c>null</c> if there is no previous node.</returns>
        private static TreeNode GetPreviousNode(TreeNode node)
        {
            Check.Require(node != null, "node must not be null.");

            TreeNode prevNode = null;

            // Order matters here: a previous sibling comes before the parent, since the parent is
            // shown above all of its children.
            if (node.PrevNode != null)
            {
                prevNode = node.PrevNode;
            }
            else if (node.Parent != null)
            {
                prevNode = node.Parent;
            }

            // The previous sibling, or the parent, is only a starting point. If it has children
            // and is not node's own parent, keep moving to the last child until the deepest last
            // descendant is reached.
            while (prevNode != null &&
                prevNode.Nodes != null && prevNode.Nodes.Count > 0 &&
                !prevNode.Nodes.Contains(node))
            {
                prevNode = prevNode.Nodes[prevNode.Nodes.Count - 1];
            }

            return prevNode;
        }


        /// <summary>
        /// Gets the next node in tree display order.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns><c>node</c>'s next node in display order, <c>null</c> if
        /// no next node exists.</returns>
        private static TreeNode GetNextNode(TreeNode node)
        {
            Check.Require(node != null, "node must not be null.");

            TreeNode nextNode = null;

            // Preorder rule: the first child comes before any sibling. This ignores whether the
            // node is collapsed, so hidden children are visited too.
            if (node.Nodes != null && node.Nodes.Count > 0)
            {
                nextNode = node.Nodes[0];
            }
            else if (node.NextNode != null)
            {
                nextNode = node.NextNode;
            }
            else
            {
                // After the last child of a branch, climb the ancestors until one has a next
                // sibling. If none has one, the loop ends with nextNode null, meaning node is the
                // last in the tree.
                for (nextNode = node.Parent; nextNode != null; nextNode = nextNode.Parent)
                {
                    if (nextNode.NextNode != null)
                    {
                        nextNode = nextNode.NextNode;
                        break;
                    }
                }
            }

            return nextNode;
        }
    }
}
