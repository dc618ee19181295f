/*
 * Rewrites a node path so each step names the node the archetype actually uses, walking the path's
 * steps down the archetype's attribute tree. The constructor strips "#" counters and parses the
 * rest into a Path. Normalised then descends through NormalisedForAttributes one step per level,
 * adding a name/value predicate where the path's name differs from the archetype term text. Once a
 * step cannot be matched to a complex object, the rest of the path is copied as written.
 */
using System.Text.RegularExpressions;
using DesignByContract;
using TalroTor.OpenEhrV1;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    public class NormalisedPath
    {
        protected readonly Path nodePath;
        protected readonly CodeDefinitionSet codeSet;
        /// <summary>
        /// Strips counters such as "#0002", so "/items[at0001]#0002/value" becomes
        /// "/items[at0001]/value".
        /// </summary>
        protected static readonly Regex nodePathCleanupRegex = new Regex(@"#[0-9]+");
        public NormalisedPath(string nodePathValue, CodeDefinitionSet codeSet)
        {
            Check.Require(!string.IsNullOrEmpty(nodePathValue));
            Check.Require(codeSet != null);
            this.nodePath = new Path(nodePathCleanupRegex.Replace(nodePathValue, ""));
            this.codeSet = codeSet;
        }

        public virtual string Normalised(C_COMPLEX_OBJECT archetypeObject)
        {
            Check.Require(archetypeObject != null);
            string path = NormalisedForAttributes(archetypeObject.attributes);
            return path;
        }

        /// <summary>
        /// Advances nodePath with NextStep as it recurses and never moves it back, so each level
        /// reads the step the previous level left current.
        /// </summary>
        protected virtual string NormalisedForAttributes(C_ATTRIBUTE[] attributes)
        {
            string path;
            PathStep ps = nodePath.Current;

            C_ATTRIBUTE currentAttribute = null;
            if (attributes != null)
            {
                foreach (C_ATTRIBUTE att in attributes)
                {
                    if (att.rm_attribute_name == ps.Attribute)
                    {
                        currentAttribute = att;
                        break;
                    }
                }
            }

            if (currentAttribute != null && currentAttribute.children != null)
            {
                path = "/" + ps.Attribute;

                string id = null;
                C_OBJECT currentObject = null;
                foreach (C_OBJECT child in currentAttribute.children)
                {
                    // Without a predicate, the attribute's last child becomes the object to
                    // descend into.
                    if (!ps.HasPredicate)
                    {
                        currentObject = child;
                        continue;
                    }

                    string cid = child.node_id;
                    var aChild = child as ARCHETYPE_INTERNAL_REF;
                    if (aChild != null)
                    {
                        // An internal reference is matched by the node id of the last step of its
                        // target path.
                        Path aintp = new Path(aChild.target_path);
                        aintp.MoveLast();
                        cid = aintp.Current.NodeId;
                    }

                    // When several children match, the last one wins.
                    if (cid == ps.NodeId)
                    {
                        id = cid;
                        currentObject = child;

                        if (ps.HasNameValue)
                        {
                            // The name stays in the predicate only when it differs from the term
                            // text: at0001 named "Weight" against the term "Body weight" yields
                            // "[at0001 and name/value='Weight']", while a matching name yields
                            // "[at0001]".
                            string nameTerm = OperationalTemplateUtilities.GetArchetypeTermText(cid, this.codeSet.items);
                            if (nameTerm != ps.NameValue)
                            {
                                id = id + " and name/value='" + ps.NameValue + "'";
                            }
                        }
                    }
                }
                if (id != null)
                {
                    path = path + "[" + id + "]";
                }

                if (nodePath.NextStep())
                {
                    var currentComplexObject = currentObject as C_COMPLEX_OBJECT;
                    if (currentComplexObject != null)
                    {
                        path += NormalisedForAttributes(currentComplexObject.attributes);
                    }
                    else
                    {
                        // A non-complex object cannot be descended, so the prefix built so far is
                        // dropped and the steps from the current one onward are copied unchanged.
                        path = ps.Value;
                        do
                        {
                            path += nodePath.Current.Value;
                        } while (nodePath.NextStep());
                    }
                }
            }
            else
            {
                // With no matching attribute, or one without children, the current and remaining
                // steps are copied unchanged.
                path = ps.Value;
                while (nodePath.NextStep())
                {
                    path += nodePath.Current.Value;
                } 
            }
            
            return path;
        }

    }
}
