/*
 * A tree view of template nodes that also holds the resource annotations and view constraints
 * edited with it. Its work runs through a depth-first walk that calls a callback on each node
 * before that node's children; when the callback returns false, the children of that node are
 * skipped but its siblings are still visited. The public methods use this walk to copy node
 * annotations into the resource annotations, delete annotations under a subtree, detect whether
 * any node annotation exists, and show RM attribute nodes that carry a VisibleInView constraint.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DesignByContract;
using TemplateTool.RMAttributes;

namespace TemplateTool.Annotations
{
    public class AnnotatedTemplateTree : TreeView
    {
        public ResourceAnnotations ResourceAnnotations { get; set; }
        public ViewConstraints ViewConstraints { get; set; }

        public bool UsingNodeAnnotations { get; set; }

        /// <summary>
        /// Starts with empty annotation and constraint stores, with node annotation mode off.
        /// </summary>
        public AnnotatedTemplateTree()
        {
            ResourceAnnotations = new ResourceAnnotations();
            ViewConstraints = new ViewConstraints();
            UsingNodeAnnotations = false;
        }

        //adds the annotations existing in the node to the resource annotations. Used when transitioning from node to non-node
        public void AddAllExistingNodeAnnotationsToResourceAnnotations(bool deleteExisting)
        {
            TransverseTree(n =>
                               {
                                   var node = n as TreeEhrNode;
                                   if (node != null && !string.IsNullOrEmpty(node.Annotation))
                                   {
                                       ResourceAnnotations.AddAnnotation(node.TemplatePath, "default", node.Annotation);

                                       if (deleteExisting)
                                       {
                                           node.Annotation = null;
                                       }
                                   }
                                   return true;
                               });
        }

        /// <summary>
        /// Walks the given node itself and all of its descendants, removing resource annotations
        /// for every TreeEhrNode that has a non-empty TemplatePath.
        /// </summary>
        public void DeleteAnnotations(TreeEhrNode node)
        {
            TransverseTree(node, n => 
            {
                var treeEhrNode = n as TreeEhrNode;
                if (treeEhrNode != null)
                {
                    var templatePath = treeEhrNode.TemplatePath;
                    if(!string.IsNullOrEmpty(templatePath))
                    {
                        ResourceAnnotations.DeleteAnnotations(templatePath);
                    }
                }
                return true;
            });
        }

        public bool HasNodeAnnotations()
        {
            var result = false;
            TransverseTree(n =>                      
                               {
                                   var node = n as TreeEhrNode;
                                   // Once a match is found, result stays true and the callback
                                   // returns false, so nodes below the match are not searched;
                                   // siblings are still visited but cannot change the result.
                                   result = result || (node != null && !string.IsNullOrEmpty(node.Annotation));
                                   return !result;
                               });

            return result;
        }

        public void DisplayVisibleRMAttributes()
        {
            TransverseTree(n =>
            {
                var node = n as TreeEhrNode;
                if (node != null)
                {
                    var tv = node.TreeView as AnnotatedTemplateTree;
                    if (tv != null)
                    {
                        foreach (var rmAttributeNode in node.rmAttributeNodes)
                        {
                            // Constraints are looked up in the tree that owns the node, keyed by
                            // the RM attribute node's TemplatePath. A VisibleInView entry supplies
                            // the label text and makes the node visible, while nodes without one
                            // are left as they are.
                            var viewConstraintList = tv.ViewConstraints.GetConstraints(rmAttributeNode.TemplatePath);
                            if (viewConstraintList != null)
                            {
                                var constraint = viewConstraintList.FirstOrDefault(c => c.Id == "VisibleInView");
                                if (constraint != null)
                                {
                                    rmAttributeNode.Label = constraint.Value;
                                    rmAttributeNode.Visible = true;
                                }
                            }
                        }   
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// Runs the action on the start node itself and, unless it returns false, walks that node's
        /// children.
        /// </summary>
        public void TransverseTree(TreeNode node, Func<TreeNode, bool> action)
        {
            if (!action(node))
                return;

            TransverseNodes(node.Nodes, action);
        }

        public void TransverseNodes(TreeNodeCollection nodes, Func<TreeNode, bool> action)
        {
            Check.Require(nodes != null, "nodes must not be null.");

            if (nodes.Count > 0)
            {
                foreach (TreeNode node in nodes)
                {
                    InnerTransverseTree(action, node);
                }
            }
        }

        public void TransverseTree(Func<TreeNode, bool> action)
        {
            TransverseNodes(Nodes, action);
        }

        /// <summary>
        /// Recursive step shared by both walks; a null Nodes collection is treated as a leaf.
        /// </summary>
        void InnerTransverseTree(Func<TreeNode, bool> action, TreeNode node)
        {
            if (!action(node))
                return;

            if(node.Nodes != null)
            { 
                foreach (TreeNode n in node.Nodes)
                {
                    InnerTransverseTree(action, n);
                }
            }
        }              
    }
}
