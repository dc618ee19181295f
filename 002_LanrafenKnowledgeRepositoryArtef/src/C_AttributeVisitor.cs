/*
 * Visits the children of one constraint attribute, after adding the attribute name to both the
 * archetype and the template path. Groups of archetype slots go to ArchetypeSlotGroupVisitor, and
 * every other child goes to C_ObjectVisitor. All of this works on a list copy of the children that
 * other visitors can reach through the internal children field. After the loop, excluded children
 * and unnamed, empty complex objects are dropped, and the list is written back as the attribute's
 * children array.
 */
using System;
using OpenEhr.V1.Its.Xml.AM;
using System.Collections.Generic;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    public class C_AttributeVisitor
    {
        public const string EMBEDDED_TEMPLATE = "EMBEDDED_TEMPLATE";

        private string attributeName;
        internal List<C_OBJECT> children;

        public static void Accept(C_ATTRIBUTE c_Attribute, 
			C_ArchetypeRootVisitor archetypeRootVisitor, 
			string templatePath, 
			string archetypePath, 
			TemplateConstraintsDictionary pathConstraints, 
			OperationalTemplateBuilder builder, 
			OperationalTemplateSettings settings)
        {
			new C_AttributeVisitor(c_Attribute, archetypeRootVisitor, templatePath, archetypePath, pathConstraints, builder, settings);
        }

		private C_AttributeVisitor(C_ATTRIBUTE c_Attribute, 
			C_ArchetypeRootVisitor archetypeRootVisitor, 
			string templatePath, 
			string archetypePath,
			TemplateConstraintsDictionary pathConstraints, 
			OperationalTemplateBuilder builder, 
			OperationalTemplateSettings settings)
        {
            attributeName = c_Attribute.rm_attribute_name;
            archetypePath += String.Format("/{0}", c_Attribute.rm_attribute_name);
            templatePath += String.Format("/{0}", c_Attribute.rm_attribute_name);
            
			children = c_Attribute.children == null ? new List<C_OBJECT>() : new List<C_OBJECT>(c_Attribute.children);
			
            Dictionary<int, String> templatePaths = null;

            for (int i = 0; i < children.Count; i++)
            {
                ARCHETYPE_SLOT slot = children[i] as ARCHETYPE_SLOT;
                if (slot != null)
                {
					//visit all the slots of a group, aggregated by adjacency
					List<ARCHETYPE_SLOT> closedSlots = new List<ARCHETYPE_SLOT>();

					closedSlots.Add(slot);
					// A slot with an empty node_id starts a group that takes in every directly
					// following slot whose node_id is also empty, and i is advanced so it ends on
					// the group's last slot; a slot with a node_id forms a group of one.
					if (String.IsNullOrEmpty(slot.node_id))
					{
						//have first sibling open slot
						int next = i + 1;
						ARCHETYPE_SLOT nextSlot = null;
						if (next < children.Count) nextSlot = children[next] as ARCHETYPE_SLOT;
						while (nextSlot != null && String.IsNullOrEmpty(nextSlot.node_id))
						{
							i++;
							closedSlots.Add(nextSlot);
							next++;
							if (next < children.Count)
							{
								nextSlot = children[next] as ARCHETYPE_SLOT;
							}
							else
							{
								nextSlot = null;
							}
						}
					}
                    templatePaths = new Dictionary<int, string>();
                    // The group visitor receives i, the index of the group's last slot, and a
                    // fresh templatePaths dictionary for this group.
                    int visitedChildren = ArchetypeSlotGroupVisitor.Accept(closedSlots, templatePath, archetypePath, archetypeRootVisitor, this, pathConstraints, i, builder, templatePaths);
                    if (visitedChildren > 0)
                    {
                        // Removes the group's slots from its last index downward, then rewinds i
                        // so the loop's increment lands on the first child after the removed
                        // block; e.g. slots at 2..4 remove indexes 4, 3 and 2, i becomes 1, and
                        // the next pass reads index 2.
                        for (int sc = i; sc > i - closedSlots.Count; sc--)
                        {
                            children.RemoveAt(sc);
                        }
                        i -= closedSlots.Count;
                    }
                }
                else
                {
                    //just visit a simple object
                    C_ARCHETYPE_ROOT otherArchetypeRoot = children[i] as C_ARCHETYPE_ROOT;
                    if (otherArchetypeRoot != null)
                    {
                        // An archetype root takes its template path from the dictionary of the
                        // most recent slot group, keyed by the root's index; roots mapped to
                        // EMBEDDED_TEMPLATE are not visited here.
                        string co_templatePath = templatePaths[i];
                        if (co_templatePath != EMBEDDED_TEMPLATE)
                        {
                            C_ObjectVisitor.Accept(children[i], co_templatePath, archetypePath, archetypeRootVisitor, this, pathConstraints, builder, settings);
                        }
                    }
                    else
                    {
                        C_ObjectVisitor.Accept(children[i], templatePath, archetypePath, archetypeRootVisitor, this, pathConstraints, builder, settings);
                    }
                }
            }

            RemoveExcludedChildren();
			RemoveUnusedChildren();

			//now it can back to all change the roots of the children
			c_Attribute.children = children.ToArray();
        }

		private void RemoveExcludedChildren()
		{
			//remove the excluded children
			int oc = 0;
			while (oc < children.Count)
			{
				C_OBJECT o_cobject = children[oc] as C_OBJECT;
				// An occurrences interval with a specified upper bound of 0 marks the child as
				// excluded.
				if (o_cobject.occurrences.upperSpecified && o_cobject.occurrences.upper == 0)
				{
					children.RemoveAt(oc);
				}
				else
				{
					oc++;
				}
			}
		}

		private void RemoveUnusedChildren()
		{
			//clean the unwanted children
			int nc = 0;
			while (nc < children.Count)
			{
				C_COMPLEX_OBJECT ccob = children[nc] as C_COMPLEX_OBJECT;
				// Only complex objects that have neither an rm_type_name nor any attributes are
				// removed; every other child stays.
				if (ccob != null && ccob.rm_type_name == null)
				{
					if (ccob.attributes == null || ccob.attributes.Length < 1 )
					{
						children.RemoveAt(nc);
						continue;
					}
				}
				nc++;
			}
		}

		public string AttributeName
		{
			get
			{
				return attributeName;
			}
		}


    }
}
