/*
 * Expands archetype-internal references inside one archetype root, then hands each of the root's
 * attributes to C_AttributeVisitor together with this visitor. Through it the visitors below read
 * the root's path, RM type, archetype id and archetype cache, and can replace its term
 * definitions. Expansion runs first so that attribute visitors meet clones of the target nodes
 * instead of ARCHETYPE_INTERNAL_REF entries. When all attributes are done, whatever TermDefs then
 * holds is written back to the root. Accept is the only entry point, and the constructor does all
 * the work.
 */
using System;
using OpenEhr.V1.Its.Xml.AM;
using System.Collections.Generic;
using Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    public class C_ArchetypeRootVisitor
    {
        private string rootPath;
        private string rmTypeName;
        private string archetypeId;
        /// <summary>
        /// Starts as the root's term_definitions; the internal setter lets visitors below swap the
        /// array, and the final value is copied back to the root at the end of the constructor.
        /// </summary>
        private ARCHETYPE_TERM[] termDefs;

        private ObjectCache<ARCHETYPE> archetypeCache;

        public String RootPath
        {
            get { return rootPath; }
        }

        public String RmTypeName
        {
            get { return rmTypeName; }
        }

        public string ArchetypeId
        {
            get
            {
                return archetypeId;
            }
        }

        internal ARCHETYPE_TERM[] TermDefs
        {
            get
            {
                return termDefs;
            }
            set
            {
                termDefs = value;
            }
        }

        public ObjectCache<ARCHETYPE> ArchetypeCache
        {
            get
            {
                return archetypeCache;
            }
        }

        public static void Accept(C_ARCHETYPE_ROOT c_archetypeRoot, 
            string templatePath, 
            string archetypePath, 
            TemplateConstraintsDictionary pathConstraints, 
            OperationalTemplateBuilder builder,
            OperationalTemplateSettings settings)
        {
            // The constructor loops over attributes directly, so a root without them is rejected
            // here.
            DesignByContract.Check.Require(c_archetypeRoot.attributes != null);
            new C_ArchetypeRootVisitor(c_archetypeRoot, templatePath, archetypePath, pathConstraints, builder, settings);
        }

        private C_ArchetypeRootVisitor(C_ARCHETYPE_ROOT c_archetypeRoot, string templatePath, string archetypePath, TemplateConstraintsDictionary pathConstraints, OperationalTemplateBuilder builder,
            OperationalTemplateSettings settings)
        {
            rootPath = archetypePath;
            rmTypeName = c_archetypeRoot.rm_type_name;
            archetypeId = c_archetypeRoot.archetype_id.value;
            archetypeCache = builder.archetypeObjectCache;
            termDefs = c_archetypeRoot.term_definitions;

			// nodeDictionary maps the path of each finished complex node to that node;
			// unresolvedRefDictionary maps each target path not yet seen to the child positions
			// that still hold a reference to it.
			Dictionary<string, List<C_ObjectPosition>> unresolvedRefDictionary = new Dictionary<string, List<C_ObjectPosition>>();
			Dictionary<string, C_OBJECT> nodeDictionary = new Dictionary<string,C_OBJECT>();
			// The root is given an empty path, so its own key is "" whatever its node_id, and its
			// attributes yield paths such as "/data".
			ExpandArchetypeInternalRefs(c_archetypeRoot, "", nodeDictionary, unresolvedRefDictionary);
			
			for (int i = 0; i < c_archetypeRoot.attributes.Length; i++)
			{
                C_AttributeVisitor.Accept(c_archetypeRoot.attributes[i], this, templatePath, String.Empty, pathConstraints, builder, settings);
			}
            c_archetypeRoot.term_definitions = TermDefs;

        }

        private void ExpandArchetypeInternalRefs(C_OBJECT constraintNode, 
			string archetypePath, 
			Dictionary<string, C_OBJECT> nodeDictionary, 
			Dictionary<string, List<C_ObjectPosition>> unresolvedRefDictionary)
        {
            // A node without a node_id shares its attribute's path; attribute path "/data" with
            // node_id "at0001" gives "/data[at0001]".
            string currentNodePath = null;
            if (String.IsNullOrEmpty(archetypePath) || 
                constraintNode.node_id == null ||
                String.IsNullOrEmpty(constraintNode.node_id))
            {
                currentNodePath = archetypePath;
            }
            else
            {
                currentNodePath = String.Format("{0}[{1}]", archetypePath, constraintNode.node_id);
            }

            if (constraintNode is C_COMPLEX_OBJECT)
            {
                C_COMPLEX_OBJECT constraintComplexObject = constraintNode as C_COMPLEX_OBJECT;

                if (constraintComplexObject.attributes != null)
                {
                    foreach (C_ATTRIBUTE attribute in constraintComplexObject.attributes)
                    {
						TraverseAttribute(attribute, currentNodePath, nodeDictionary, unresolvedRefDictionary);
                    }
				}

				// Nodes are registered in post-order, after their subtrees are expanded; when two
				// nodes yield the same path, the first one finished keeps the key and later ones
				// neither register nor resolve pending references.
				if (!nodeDictionary.ContainsKey(currentNodePath))
				{
					nodeDictionary.Add(currentNodePath, constraintComplexObject);
					if (unresolvedRefDictionary.ContainsKey(currentNodePath))
					{
						List<C_ObjectPosition> unresolvedNodes = unresolvedRefDictionary[currentNodePath];
						foreach (C_ObjectPosition option in unresolvedNodes)
						{
							// Each waiting position gets its own clone, so the expanded copies
							// share no objects with the target or with each other.
							option.Parent.children[option.IndexInParent] = (C_COMPLEX_OBJECT)OperationalTemplateUtilities.CloneObject(constraintComplexObject);
						}
						unresolvedRefDictionary.Remove(currentNodePath);
					}
				}
            }
        }

		private void TraverseAttribute(C_ATTRIBUTE attributeNode, 
			string archetypePath, 
			Dictionary<string, C_OBJECT> nodeDictionary, 
			Dictionary<string, List<C_ObjectPosition>> unresolvedRefDictionary)
        {
            if (attributeNode.children == null || attributeNode.children.Length < 1 )
            {
                return;
            }
			
			string currentAttributePath = archetypePath + "/" + attributeNode.rm_attribute_name;
			
			for (int i = 0; i < attributeNode.children.Length; i++)
			{
				ARCHETYPE_INTERNAL_REF reference = attributeNode.children[i] as ARCHETYPE_INTERNAL_REF;
				
				if (reference != null)
				{
					// A reference to an already registered path is replaced at once by a clone;
					// otherwise its attribute and index are queued until the target completes, and
					// a reference whose target never registers stays in the tree.
					if (nodeDictionary.ContainsKey(reference.target_path))
					{
						C_OBJECT target = (C_OBJECT)OperationalTemplateUtilities.CloneObject(nodeDictionary[reference.target_path]);
						attributeNode.children[i] = target;
					}
					else
					{
						if (!unresolvedRefDictionary.ContainsKey(reference.target_path))
						{
							unresolvedRefDictionary.Add(reference.target_path, new List<C_ObjectPosition>());
						}
						C_ObjectPosition option = new C_ObjectPosition(attributeNode, i);
						unresolvedRefDictionary[reference.target_path].Add(option);
					}
				}
				else
				{
					// Non-reference children are walked with the attribute path, so their node_id
					// is appended beneath it.
					ExpandArchetypeInternalRefs(attributeNode.children[i], currentAttributePath, nodeDictionary, unresolvedRefDictionary);
				}
			}
        }
    }
}
