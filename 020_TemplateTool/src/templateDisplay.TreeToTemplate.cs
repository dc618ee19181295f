using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EhrClasses.openEHR.Common.Generic;
using EhrReaders.Template;
using DV_CODED_TEXT = EhrClasses.openEHR.Data_types.DV_CODED_TEXT;

namespace TemplateTool
{
    /// <summary>
    /// The template's definition from the tree (each archetype root with its attributes, rules
    /// and the archetypes filling its slots), and finding a node by its path in an archetype.
    /// </summary>
    public partial class templateDisplay
    {
        /// <summary>
        /// The node below a_parent (within the same archetype) at an archetype path such as
        /// /data[at0001]/events[at0002]; a_parent itself for the root path; null when none is there.
        /// </summary>
        private TreeEhrNode GetNodeAtPath(TreeEhrNode a_parent, string a_path)
        {
            if (string.IsNullOrEmpty(a_path) || a_path == "/")
                return a_parent;
            string path = a_path.Replace("//", "/");
            foreach (TreeEhrNode node in a_parent.Nodes)
            {
                if (node.ArchetypePath().Replace("//", "/") == path || node.TemplateArchetypePath(false).Replace("//", "/") == path)
                    return node;
                if (!node.IsArchetypeRoot())
                {
                    TreeEhrNode found = GetNodeAtPath(node, a_path);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        /// <summary>The image of the reference model class of the archetype's root, as the tree shows it.</summary>
        private Image GetImageForArchetype(ARCHETYPE_ID an_archetype_id)
        {
            switch (an_archetype_id.RmEntity)
            {
                case "COMPOSITION": return imageListEhrTypes.Images[24];
                case "SECTION": return imageListEhrTypes.Images[21];
                case "OBSERVATION": return imageListEhrTypes.Images[20];
                case "EVALUATION": return imageListEhrTypes.Images[18];
                case "INSTRUCTION": return imageListEhrTypes.Images[19];
                case "ACTION": return imageListEhrTypes.Images[17];
                case "ADMIN_ENTRY": return imageListEhrTypes.Images[82];
                case "CLUSTER": return imageListEhrTypes.Images[2];
                case "ITEM_TREE":
                case "ITEM_LIST":
                case "ITEM_SINGLE":
                case "ITEM_TABLE": return imageListEhrTypes.Images[22];
                default: return imageListEhrTypes.Images[0];
            }
        }

        /// <summary>
        /// What the template says of an archetype root: its name, the path of the slot it fills,
        /// occurrences, hiding, condition and annotation, and the rules of the nodes inside it.
        /// </summary>
        private void SetAttributes(archetyped a_template_node, TreeEhrNode a_node)
        {
            if (a_node.ItemName != "")
                a_template_node.name = a_node.ItemName;
            TreeEhrNode slot = a_node.Parent as TreeEhrNode;
            if (slot != null && slot.IsSlot())
                a_template_node.path = slot.ArchetypePath().Replace("//", "/");
            if (!string.IsNullOrEmpty(a_node.Annotation))
                a_template_node.annotation = a_node.Annotation;
            a_template_node.Rule = GetRules(a_node);

            // Occurrences that differ from the root's are written whole.
            string min = null;
            string max = null;
            if (a_node.UpdatedOccurrences())
            {
                min = a_node.MinOccurs.ToString();
                max = a_node.MaxOccurs.ToString();
            }
            condition conditional = a_node.HasCondition() ? a_node.Condition : null;

            if (a_template_node is content_item)
            {
                content_item item = (content_item)a_template_node;
                item.min = min;
                item.max = max;
                item.hide_on_form = a_node.HideOnForm;
                item.Conditional = conditional;
            }
            else if (a_template_node is ITEM)
            {
                ITEM item = (ITEM)a_template_node;
                item.min = min;
                item.max = max;
                item.hide_on_form = a_node.HideOnForm;
                item.Conditional = conditional;
            }
            else if (a_template_node is ITEM_STRUCTURE)
            {
                ITEM_STRUCTURE structure = (ITEM_STRUCTURE)a_template_node;
                structure.min = min;
                structure.max = max;
                structure.hide_on_form = a_node.HideOnForm;
            }
        }

        /// <summary>The archetypes filling the slots of this archetype root, in tree order.</summary>
        private List<archetyped> GetSlotContents(TreeEhrNode a_node)
        {
            List<archetyped> contents = new List<archetyped>();
            foreach (TreeEhrNode child in a_node.Nodes)
            {
                if (child.IsSlot())
                {
                    foreach (TreeEhrNode filling in child.Nodes)
                    {
                        archetyped definition = GetTemplateDefinition(filling);
                        if (definition != null)
                            contents.Add(definition);
                    }
                }
                else if (!child.IsArchetypeRoot())
                {
                    contents.AddRange(GetSlotContents(child));
                }
            }
            return contents;
        }

        private void GetCompositionContent(TreeEhrNode a_node, COMPOSITION a_composition)
        {
            a_composition.Content = GetSlotContents(a_node).OfType<content_item>().ToArray();
        }

        private void GetItemContents(ITEM_STRUCTURE a_structure, TreeEhrNode a_node)
        {
            a_structure.Items = GetSlotContents(a_node).OfType<ITEM>().ToArray();
        }

        private SECTION GetSection(TreeEhrNode a_node)
        {
            SECTION section = new SECTION();
            SetAttributes(section, a_node);
            section.Item = GetSlotContents(a_node).OfType<content_item>().ToArray();
            return section;
        }

        private T GetEntry<T>(TreeEhrNode a_node) where T : ENTRY, new()
        {
            T entry = new T();
            SetAttributes(entry, a_node);
            entry.Items = GetSlotContents(a_node).OfType<ITEM>().ToArray();
            if (a_node.HasTemplateDataSubjects())
                entry.SubjectOfCare = new textConstraint { includedValues = a_node.DataSubjects
                    .Where(s => s.StateOfValue == ListValueItem.ValueState.Checked)
                    .Select(s => ((DV_CODED_TEXT)s.Value).DefiningCode.ToString()).ToArray() };
            return entry;
        }

        private OBSERVATION GetObservation(TreeEhrNode a_node)
        {
            return GetEntry<OBSERVATION>(a_node);
        }

        private EVALUATION GetEvaluation(TreeEhrNode a_node)
        {
            return GetEntry<EVALUATION>(a_node);
        }

        private ADMIN_ENTRY GetAdminEntry(TreeEhrNode a_node)
        {
            return GetEntry<ADMIN_ENTRY>(a_node);
        }

        /// <summary>An action; a structure archetype in its description slot is its description.</summary>
        private ACTION GetAction(TreeEhrNode a_node)
        {
            ACTION action = GetEntry<ACTION>(a_node);
            action.description = GetSlotContents(a_node).OfType<ITEM_STRUCTURE>().FirstOrDefault();
            return action;
        }

        /// <summary>An instruction; structure archetypes in its activities' description slots are their descriptions.</summary>
        private INSTRUCTION GetInstruction(TreeEhrNode a_node)
        {
            INSTRUCTION instruction = GetEntry<INSTRUCTION>(a_node);
            instruction.activityDescription = GetSlotContents(a_node).OfType<ITEM_STRUCTURE>().ToArray();
            return instruction;
        }

        private CLUSTER GetCluster(TreeEhrNode a_node)
        {
            CLUSTER cluster = new CLUSTER();
            SetAttributes(cluster, a_node);
            cluster.Items = GetSlotContents(a_node).OfType<ITEM>().ToArray();
            return cluster;
        }
    }
}
