/*
 * Builds the displayed archetype tree from a parsed template and applies the template's
 * constraints to its nodes. ProcessContentItem and ProcessItem find the slot's occurrences, insert
 * either an embedded template or an archetype through AddArchetypeFromTemplate, and copy the
 * item's attributes onto the new node. ProcessItem and ProcessContext also run rule statements,
 * and ProcessTemplate receives each new node. ProcessRule finds existing nodes by path and changes
 * their occurrences, names, defaults and value constraints. SetValueConstraint and the smaller Set
 * helpers mark entries in a node's lists of types, values, units, names, subjects and null
 * flavours as Checked, UnChecked or Added, or add new entries.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

using EhrReaders.Template;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Common;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_types.Constraints;
using EhrClasses.openEHR.Data_structures.Constraints;
using TemplateTool.Internationalisation;

namespace TemplateTool
{
    public partial class templateDisplay : UserControl
    {
        #region properties

        #endregion properties

        /// <summary>
        /// Inserts one content item under a_parent_node, fills in its attributes and passes it on
        /// to ProcessTemplate. Any exception raised after the archetype id is parsed is caught
        /// here. It is shown in a message box when CanDisplayMessageBox is set, and otherwise
        /// logged with the archetype id and path. This item is then dropped and the method returns
        /// normally.
        /// </summary>
        private void ProcessContentItem(TreeEhrNode a_parent_node, content_item a_content_item)
        {
            // Built before the try so the catch block can name the archetype in its message; a
            // failure while parsing the id itself is not caught by this method.
            ARCHETYPE_ID archetype_id = new ARCHETYPE_ID(a_content_item.archetype_id);
            try
            {
                Occurrences occurrences;
                try
                {
                    // Any failure to resolve the path or read the slot's occurrences falls back to
                    // 0..*, so a missing slot is reported later by AddArchetypeFromTemplate rather
                    // than here.
                    occurrences = GetOccurrencesForSlot(GetNodeAtPath(a_parent_node, a_content_item.path), archetype_id.Value);
                }
                catch
                {
                    occurrences = new Occurrences("0..*");
                }

                TreeEhrNode new_node = null;
                // Any non-null template_id takes the embedded-template branch; otherwise the
                // archetype is placed into a slot at the item's path.
                if (a_content_item.template_id != null)
                {
                    new_node = AddEmbeddedTemplate(a_content_item.template_id, a_content_item.concept_name, archetype_id.Value, 
                        a_parent_node, a_content_item.path, occurrences, -1);
                }
                else
                {
                    new_node = AddArchetypeFromTemplate(archetype_id, a_content_item.path, a_parent_node, occurrences);
                }
                // Attributes and the nested template content are applied only when a node was
                // actually created.
                if (new_node != null)
                {
                    ProcessAttributes(new_node, a_content_item);
                    ProcessTemplate(a_content_item, new_node);
                }
            }
            catch(Exception e)
            {
                // Errors include the exception thrown by AddArchetypeFromTemplate when no matching
                // slot exists, and FormatException from a non-numeric min or max.
                if (CanDisplayMessageBox)
                {
                    MessageBox.Show(e.Message, InternationalisationText.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    Documentation.DocumentErrors.AddError(String.Format(InternationalisationText.ErrorLoading, archetype_id.ToString() + " (" + a_content_item.path + ")", e.Message));
                }
            }
        }

        /// <summary>
        /// Applies the template's event context to a_parent_node. If an other-context structure is
        /// given, only that structure's archetype is inserted, with fixed occurrences of 1..1.
        /// Otherwise each context item is inserted one by one. Rule statements are then applied
        /// relative to a_parent_node, and the child named "context" is hidden when requested.
        /// </summary>
        private void ProcessContext(TreeEhrNode a_parent_node, EVENT_CONTEXT an_event_context)
        {
            ITEM_STRUCTURE tree_structure = an_event_context.OtherContext;

            if (tree_structure != null)
            {
                // An other-context structure without an archetype id adds nothing, and the Items
                // branch is not tried either.
                if (tree_structure.archetype_id != null)
                {
                    ARCHETYPE_ID archetype_id = new ARCHETYPE_ID(tree_structure.archetype_id);
                    AddArchetypeFromTemplate(archetype_id, tree_structure.path, a_parent_node, new Occurrences("1..1"));
                }
            }
            else
            {
                ITEM[] tree_items = an_event_context.Items;
                if (tree_items != null)
                {
                    foreach (ITEM current_item in tree_items)
                    {
                        ProcessItem(a_parent_node, current_item);
                    }
                }
            }
            // Rules run after the insertions above, so their paths can refer to the nodes just
            // added.
            if (an_event_context.Rule != null)
            {
                ProcessRule(a_parent_node, an_event_context.Rule);
            }

            // hide_on_form counts only when its Specified flag is also set, which is the
            // XmlSerializer pattern for optional value-type attributes.
            if (an_event_context.hide_on_formSpecified == true && an_event_context.hide_on_form == true)
            {
                // Only the first direct child whose Text is exactly "context" is hidden; deeper
                // nodes are not searched.
                foreach (TreeNode tn in a_parent_node.Nodes)
                {
                    TreeEhrNode node = tn as TreeEhrNode;
                    if (node != null && node.Text == "context")
                    {
                        node.HideOnForm = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts one item under a_parent_node, sets its attributes and then applies its rules to
        /// the new node. Unlike ProcessContentItem it catches nothing, so a missing slot or a bad
        /// min/max propagates to the caller.
        /// </summary>
        private void ProcessItem(TreeEhrNode a_parent_node, ITEM an_item)
        {
            ARCHETYPE_ID archetype_id = new ARCHETYPE_ID(an_item.archetype_id);

            Occurrences occurrences;
            try
            {
                occurrences = GetOccurrencesForSlot(GetNodeAtPath(a_parent_node, an_item.path), archetype_id.Value);
            }
            catch
            {
                occurrences = new Occurrences("0..*");
            }

            TreeEhrNode new_node = null;
            // Both null and empty template_id select the plain archetype branch here.
            if (an_item.template_id != null && an_item.template_id != "")
            {
                new_node = AddEmbeddedTemplate(an_item.template_id, an_item.concept_name, archetype_id.Value,
                    a_parent_node, an_item.path, occurrences, -1);
            }
            else
            {
                new_node = AddArchetypeFromTemplate(archetype_id, an_item.path, a_parent_node, occurrences);
            }
            ProcessAttributes(new_node, an_item);

            // Rule paths are resolved relative to new_node, the inserted archetype, not relative
            // to a_parent_node. Rules on CLUSTER items are not applied by this method.
            if (an_item.Rule != null && !(an_item is CLUSTER))
            {
                ProcessRule(new_node, an_item.Rule);
            }
            // Called after attributes and rules so the nested content sees the node with its
            // constraints already applied.
            ProcessTemplate(an_item, new_node);
        }

        /// <summary>
        /// Copies the composition's annotation (only when non-empty) and name onto the root node;
        /// other composition fields are not handled here.
        /// </summary>
        private void ProcessAttributes(TreeEhrNode a_node, COMPOSITION a_composition)
        {
            if (a_composition.annotation != null && a_composition.annotation != "")
            {
                a_node.Annotation = a_composition.annotation;
            }
            if (a_composition.name != null)
            {
                a_node.SetItemName(a_composition.name, false);
            }
        }

        /// <summary>
        /// Copies a content item's template attributes onto its node. hide_on_form is assigned
        /// unconditionally, so false clears any earlier hidden flag. A min or max that is not an
        /// integer string makes Int32.Parse throw, and ProcessContentItem reports that error.
        /// </summary>
        private void ProcessAttributes(TreeEhrNode a_node, content_item a_content_item)
        {
            if (a_content_item.annotation != null && a_content_item.annotation != "")
            {
                a_node.Annotation = a_content_item.annotation;
            }
            if (a_content_item.name != null)
            {
                a_node.SetItemName(a_content_item.name, false);
            }
            if (a_content_item.Conditional != null)
            {
                a_node.Condition = a_content_item.Conditional;
            }
            a_node.HideOnForm = a_content_item.hide_on_form;
            if (a_content_item.min != null)
            {
                a_node.MinOccurs = Int32.Parse(a_content_item.min);
            }
            if (a_content_item.max != null)
            {
                a_node.MaxOccurs = Int32.Parse(a_content_item.max);
            }
            // Only ENTRY items carry a subject-of-care constraint; for them the node's
            // DataSubjects list is updated.
            if (a_content_item is ENTRY && (a_content_item as ENTRY).SubjectOfCare != null)
            {
                SetSubjectConstraint((a_content_item as ENTRY).SubjectOfCare, a_node);
            }
        }

        /// <summary>
        /// Copies an item's template attributes onto its node. It differs from the content_item
        /// overload in three ways: the name is written through SetNodeName, a name constraint is
        /// applied only under the same condition ProcessItem uses for rules, and ELEMENT items also
        /// receive value and null-flavour constraints.
        /// </summary>
        private void ProcessAttributes(TreeEhrNode a_node, ITEM an_item)
        {
            if (an_item.annotation != null && an_item.annotation != "")
            {
                a_node.Annotation = an_item.annotation;
            }
            a_node.HideOnForm = an_item.hide_on_form;
            if (!string.IsNullOrEmpty(an_item.name))
            {
                // An empty name leaves the node's existing name untouched.
                SetNodeName(a_node, an_item.name);
            }
            if (an_item.min != null)
            {
                a_node.MinOccurs= Int32.Parse(an_item.min);
            }
            if (an_item.max != null)
            {
                a_node.MaxOccurs = Int32.Parse(an_item.max);
            }
            // The name constraint is ignored unless the item also has rules and is not a CLUSTER;
            // the rule check mirrors ProcessItem.
            if (an_item.Rule != null && !(an_item is CLUSTER) && an_item.nameConstraint != null)
            {
                SetNameConstraint(a_node, an_item.nameConstraint);
            }
            if (an_item.Conditional != null)
            {
                a_node.Condition = an_item.Conditional;
            }

            if (an_item is ELEMENT)
            {
                if ((an_item as ELEMENT).datavalueConstraint != null)
                {
                    // SetValueConstraint casts node.EhrObject to an element, so this is reached
                    // only for ELEMENT items.
                    SetValueConstraint((an_item as ELEMENT).datavalueConstraint, a_node);
                }
                if ((an_item as ELEMENT).nullFlavorConstraint != null)
                {
                    SetNullFlavourConstraint(a_node, (an_item as ELEMENT).nullFlavorConstraint);
                }
            }
        }

        /// <summary>
        /// Renames a node by writing the private "_name" field through reflection, then the visible
        /// Text and the EHR object's Name as a DV_TEXT. The runtime type of a_node must itself
        /// declare an instance field called _name. GetField does not return private fields declared
        /// on base classes, and a null FieldInfo would throw on SetValue.
        /// </summary>
        private void SetNodeName(TreeEhrNode a_node, string name)
        {
            DesignByContract.Check.Require(a_node != null, "a_node must not be null.");
            DesignByContract.Check.Require(!string.IsNullOrEmpty(name), "name must not be null or empty.");

            Type type = a_node.GetType();
            FieldInfo type_info = type.GetField("_name", BindingFlags.Instance | BindingFlags.NonPublic);
            // The binder and culture are null, so default binding and the current culture are
            // used.
            type_info.SetValue(a_node, name, BindingFlags.Instance | BindingFlags.NonPublic, null, null);
            a_node.Text = name;
            a_node.EhrObject.Name = new DV_TEXT(name);
        }

        /// <summary>
        /// Copies annotation, occurrences, hidden flag and a non-empty name from an item structure;
        /// Int32.Parse throws on non-numeric min or max.
        /// </summary>
        private void ProcessAttributes(TreeEhrNode a_node, ITEM_STRUCTURE an_item_structure)
        {
            if (an_item_structure.annotation != null && an_item_structure.annotation != "")
            {
                a_node.Annotation = an_item_structure.annotation;
            }
            if (an_item_structure.min != null)
            {
                a_node.MinOccurs = Int32.Parse(an_item_structure.min);
            }
            if (an_item_structure.max != null)
            {
                a_node.MaxOccurs = Int32.Parse(an_item_structure.max);
            }

            a_node.HideOnForm = an_item_structure.hide_on_form;
            if (!string.IsNullOrEmpty(an_item_structure.name))
            {
                a_node.SetItemName(an_item_structure.name, false);
            }
        }

        /// <summary>
        /// Applies each rule statement to the node found at the statement's path under
        /// a_parent_node. A path that is not found produces a warning or a logged error, and
        /// processing moves on to the next statement; nothing is thrown for it.
        /// </summary>
        private void ProcessRule(TreeEhrNode a_parent_node, statement[] a_rule)
        {
            foreach (statement current_statement in a_rule)
            {
                TreeEhrNode node_to_change = GetNodeAtPath(a_parent_node, current_statement.path);

                if (node_to_change != null)
                {
                    // When clone is set, every later change in this statement goes to the node
                    // returned by CloneFragment instead of the one found at the path.
                    if (current_statement.clone)
                    {
                        node_to_change = CloneFragment(node_to_change, "");
                    }
                    if (current_statement.hide_on_form)
                    {
                        node_to_change.HideOnForm = true;
                    }
                    if (current_statement.annotation != null && current_statement.annotation != "")
                    {
                        node_to_change.Annotation = current_statement.annotation;
                    }
                    // Empty min or max strings are skipped here, while the ProcessAttributes
                    // overloads only skip null.
                    if (!string.IsNullOrEmpty (current_statement.min))
                    {
                        node_to_change.MinOccurs= Int32.Parse(current_statement.min);
                    }
                    if (!string.IsNullOrEmpty(current_statement.max))
                    {
                        node_to_change.MaxOccurs = Int32.Parse(current_statement.max);
                    }

                    // Names, name constraints, conditions and the type-specific changes below
                    // apply only to Locatable nodes; other node types get just the hidden flag,
                    // annotation and occurrences.
                    if (node_to_change.EhrNodeType == TreeEhrNode.EhrType.Locatable)
                    {
                        if (current_statement.name != null && current_statement.name != "")
                        {
                            node_to_change.SetItemName(current_statement.name, false);
                        }
                        if (current_statement.nameConstraint != null)
                        {
                            SetNameConstraint(node_to_change, current_statement.nameConstraint);
                            // SetNameText is called only after a name constraint; a plain name
                            // change relies on SetItemName alone.
                            node_to_change.SetNameText();
                        }
                        if (current_statement.conditionalNode != null)
                        {
                            node_to_change.Condition = current_statement.conditionalNode;
                        }

                        // Dispatch uses the runtime class name of the EHR object, so the cases
                        // must match those class names exactly.
                        switch (node_to_change.EhrObject.GetType().Name)
                        {
                            case "ELEMENT":
                                if (current_statement.@default != null && current_statement.@default != "")
                                {
                                    node_to_change.Value = current_statement.@default;
                                }
                                // The query id is stored before SetValueConstraint runs, so a text
                                // constraint in the same statement sees
                                // DataConstraintTerminologyID set and chooses CODED_TEXT as the
                                // single allowed type.
                                if (current_statement.queryId != null)
                                {
                                    node_to_change.DataConstraintQueryID = current_statement.queryId.queryName;
                                    node_to_change.DataConstraintTerminologyID = current_statement.queryId.terminologyID;
                                    node_to_change.DataConstraintLanguageId = current_statement.queryId.terminologyLang;
                                }
                                if (current_statement.constraint != null)
                                {
                                    SetValueConstraint(current_statement.constraint, node_to_change);
                                } 
                                if (current_statement.nullFlavourConstraint != null)
                                {
                                    SetNullFlavourConstraint(node_to_change, current_statement.nullFlavourConstraint);
                                }
                                break;
                            case "POINT_EVENT":
                            case "EVENT":
                            case "INTERVAL_EVENT":
                                if (current_statement.eventConstraint != null)
                                {
                                    node_to_change.EventConstraint = current_statement.eventConstraint;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                else
                {
                    // Builds the location shown in the warning: the parent's text, plus its
                    // archetype id in parentheses when the parent is archetyped.
                    string path = a_parent_node.Text;
                    if (a_parent_node.EhrObject.IsArchetyped)
                    {
                        path = string.Format("{0} ({1})", path, (a_parent_node.EhrObject as Archetyped).ArchetypeID.Value);
                    }
                    if (CanDisplayMessageBox)
                    {
                        MessageBox.Show(String.Format(InternationalisationText.ErrorUnabletoFindArchetypePath, path, 
                                        current_statement.path, current_statement.ToString()),
                                        InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                    }
                    else
                    {
                        Documentation.DocumentErrors.AddError(String.Format(InternationalisationText.ErrorUnabletoFindArchetypePath, path,
                                                        current_statement.path, current_statement.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// Applies one template value constraint to an ELEMENT node, branching on the constraint's
        /// runtime type. set_default is true only when the constraint is not a multipleConstraint
        /// and the element's current data type is CODED_TEXT or ORDINAL. When it is true, the
        /// matching branch narrows the allowed types to one. For example, a coded-text element
        /// given a dateConstraint ends with DATE as its only checked type. node.EhrObject must be
        /// an ELEMENT, because the as-cast result is dereferenced directly.
        /// </summary>
        private void SetValueConstraint(valueConstraint constraintOnValue, TreeEhrNode node)
        {
            /* default */
            bool set_default = false;
            if (constraintOnValue is multipleConstraint == false)
            {
                if ((node.EhrObject as EhrClasses.ELEMENT).DataValue.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.CODED_TEXT ||
                    (node.EhrObject as EhrClasses.ELEMENT).DataValue.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.ORDINAL)
                {
                    set_default = true;
                }
            }

            /* text */
            if (constraintOnValue is textConstraint)
            {
                textConstraint text_constraint = (textConstraint)constraintOnValue;
                bool use_code = false;

                // Uses the node's current LimitTextToList, before the constraint's own limitToList
                // is applied below. For example, with no terminology id, a list still limited and
                // no exclusions, use_code stays false and TEXT is chosen.
                if (node.DataConstraintTerminologyID != null || !node.LimitTextToList || 
                    (text_constraint.excludedValues != null && text_constraint.excludedValues.Length > 0))
                {
                    use_code = true;
                }

                if (set_default)
                {
                    if (use_code)
                    {
                        SetSingleType(CONSTRAINT.ConstraintType.CODED_TEXT, node.TemplateAllowedTypes);
                    }
                    else
                    {
                        SetSingleType(CONSTRAINT.ConstraintType.TEXT, node.TemplateAllowedTypes);
                    }
                }

                // The flag is only ever cleared here, never set back to true.
                if (!text_constraint.limitToList)
                {
                    node.LimitTextToList = false;
                }

                // A term query replaces the node's terminology binding; lookup is disabled only
                // when no query is given and allowTerminologyLookUp is false.
                if (text_constraint.termQueryId != null)
                {
                    node.DataConstraintQueryID = text_constraint.termQueryId.queryName;
                    node.DataConstraintTerminologyID = text_constraint.termQueryId.terminologyID;
                    node.DataConstraintLanguageId = text_constraint.termQueryId.terminologyLang;
                }
                else if (!text_constraint.allowTerminologyLookUp)
                {
                    node.AllowTerminologyLookUp = false;
                }

                // Coded entries are matched by their defining code's string form and all other
                // entries by their text. Every non-coded entry must be a DV_TEXT. Matches are only
                // unchecked, never removed.
                if (text_constraint.excludedValues != null)
                {
                    foreach (ListValueItem li in node.TemplateListValues)
                    {
                        if (li.Value is DV_CODED_TEXT)
                        {
                            if (Array.IndexOf(text_constraint.excludedValues, (li.Value as DV_CODED_TEXT).DefiningCode.ToString()) > -1)
                            {
                                li.StateOfValue = ListValueItem.ValueState.UnChecked;
                            }
                        }
                        else
                        {
                            if (Array.IndexOf(text_constraint.excludedValues, (li.Value as DV_TEXT).Text) > -1)
                            {
                                li.StateOfValue = ListValueItem.ValueState.UnChecked;
                            }
                        }
                    }
                }

                if (text_constraint.includedValues != null)
                {
                    foreach (string s in text_constraint.includedValues)
                    {
                        DV_TEXT included = null;

                        // A value is treated as coded when the element's type is CODED_TEXT or the
                        // string itself has coded-text format. On a coded element, a string that
                        // lacks that format is dropped.
                        if (((EhrClasses.ELEMENT)node.EhrObject).DataValue.DataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.CODED_TEXT
                            || DV_CODED_TEXT.ValidStringFormat(s))
                        {
                            included = new DV_CODED_TEXT();
                            if (DV_CODED_TEXT.ValidStringFormat(s))
                            {
                                included.SetFromString(s);
                                ListValueItem lvi = new ListValueItem();
                                lvi.StateOfValue = ListValueItem.ValueState.Added;
                                lvi.Value = included;
                            }
                            else
                            {
                                included = null;
                            }
                        }
                        else if (s != string.Empty)
                        {
                            included = new DV_TEXT(s);
                        }
                        // Each accepted value is appended with state Added; values already in the
                        // list are not looked for, so repeats add further entries.
                        if (included != null)
                        {
                            ListValueItem li = new ListValueItem();
                            li.StateOfValue = ListValueItem.ValueState.Added;
                            li.Value = included;
                            node.TemplateListValues.Add(li);
                        }
                    }
                }
            }

            /* dates */
            else if (constraintOnValue is dateConstraint)
            {
                // A date constraint only narrows the allowed type; no date ranges are read here.
                if (set_default)
                {
                    SetSingleType(CONSTRAINT.ConstraintType.DATE, node.TemplateAllowedTypes);
                }
            }

            /* quantities */
            else if (constraintOnValue is quantityConstraint)
            {
                quantityConstraint quantity_constraint = (quantityConstraint)constraintOnValue;

                if (set_default)
                {
                    SetSingleType(CONSTRAINT.ConstraintType.QUANTITY, node.TemplateAllowedTypes);
                }
                // For each included unit, a matching existing entry is checked when units are not
                // exclusive. Otherwise a new Added entry is appended, even if an entry with the
                // same unit already exists.
                if (quantity_constraint.includedUnits != null)
                {
                    foreach (string unit in quantity_constraint.includedUnits)
                    {
                        ListValueItem temp_constraint = new ListValueItem();
                        NumberConstraint<double> numeric = new NumberConstraint<double>();
                        numeric.Unit = unit;
                        temp_constraint.Value = numeric;

                        // The temporary entry exists only so HasSameUnit can serve as the Find
                        // predicate for this unit.
                        ListValueItem existing_unit = node.TemplateUnits.Find(temp_constraint.HasSameUnit);
                        if (!node.ExclusiveUnits && existing_unit != null)
                        {
                            existing_unit.StateOfValue = ListValueItem.ValueState.Checked;
                        }
                        else
                        {
                            temp_constraint.StateOfValue = ListValueItem.ValueState.Added;
                            node.TemplateUnits.Add(temp_constraint);
                        }
                    }
                }
                if (quantity_constraint.excludedUnits != null)
                {
                    // Every TemplateUnits value must be a NumberConstraint<double>; entries whose
                    // unit is excluded are unchecked.
                    foreach (ListValueItem li in node.TemplateUnits)
                    {
                        if (Array.IndexOf(quantity_constraint.excludedUnits, ((NumberConstraint<double>)li.Value).Unit) > -1)
                        {
                            li.StateOfValue = ListValueItem.ValueState.UnChecked;
                        }
                    }
                }

                // Runs after the included units are handled, so a unit added by this same
                // constraint can also receive its range and precision.
                if (quantity_constraint.unitMagnitude != null)
                {
                    foreach (quantityUnitConstraint unit_constraint in quantity_constraint.unitMagnitude)
                    {
                        ListValueItem temp_constraint = new ListValueItem();
                        temp_constraint.Value = new NumberConstraint<double>(unit_constraint.unit);
                        // temp_constraint is replaced by the matching list entry, or by null when
                        // no unit matches, in which case the magnitude limits for that unit are
                        // ignored.
                        temp_constraint = node.TemplateUnits.Find(temp_constraint.HasSameUnit);

                        if (temp_constraint != null)
                        {
                            SetUnitConstraint(unit_constraint, (NumberConstraint<double>)temp_constraint.Value);
                        }

                    }
                }
            }

            /* counts */
            else if (constraintOnValue is countConstraint)
            {
                if (set_default)
                {
                    SetSingleType(CONSTRAINT.ConstraintType.INTEGER, node.TemplateAllowedTypes);
                }
                // A count constraint replaces the node's whole numeric constraint with a new one,
                // so a constraint with no bounds leaves an open range.
                countConstraint count_constraint = (countConstraint)constraintOnValue;

                NumberConstraint<int> numeric = new NumberConstraint<int>();
                int number;

                // Bounds that are not integer strings are skipped without an error; for example,
                // maxMagnitude "10" with includesMaximum true gives an upper bound of 10
                // inclusive.
                if (count_constraint.maxMagnitude != null && Int32.TryParse(count_constraint.maxMagnitude, out number))
                {
                    numeric.TemplateRange.Upper = number;
                    numeric.TemplateRange.HasUpper = true;
                    numeric.TemplateRange.IncludesUpper = count_constraint.includesMaximum;
                }
                if (count_constraint.minMagnitude != null && Int32.TryParse(count_constraint.minMagnitude, out number))
                {
                    numeric.TemplateRange.Lower = number;
                    numeric.TemplateRange.HasLower = true;
                    numeric.TemplateRange.IncludesLower = count_constraint.includesMinimum;
                }
                node.TemplateNumericConstraint = numeric;
            }
            else if (constraintOnValue is durationConstraint)
            {
                if (set_default)
                {
                    SetSingleType(CONSTRAINT.ConstraintType.DURATION, node.TemplateAllowedTypes);
                }

                // Each magnitude is a number followed by one unit character; "30D" traces to
                // time_unit "D" and value 30. An empty magnitude string would make Substring
                // throw, and when both bounds are given the unit from minMagnitude wins.
                durationConstraint duration_constraint = (durationConstraint)constraintOnValue;
                string time_unit = string.Empty;
                Interval<double> numeric = new Interval<double>();

                if (duration_constraint.maxMagnitude != null)
                {
                    int length = duration_constraint.maxMagnitude.Length;
                    time_unit = duration_constraint.maxMagnitude.Substring(length - 1);
                    double number;
                    if (double.TryParse(duration_constraint.maxMagnitude.Substring(0, length - 1), out number))
                    {
                        numeric.HasUpper = true;
                        numeric.Upper = number;
                        numeric.IncludesUpper = duration_constraint.includesMaximum;
                    }
                }
                if (duration_constraint.minMagnitude != null)
                {
                    int length = duration_constraint.minMagnitude.Length;
                    time_unit = duration_constraint.minMagnitude.Substring(length - 1);
                    double number;
                    if (double.TryParse(duration_constraint.minMagnitude.Substring(0, length - 1), out number))
                    {
                        numeric.HasLower = true;
                        numeric.Lower = number;
                        numeric.IncludesLower = duration_constraint.includesMinimum;
                    }
                }

                // Each unit entry is unchecked when the constraint's pattern does not allow it.
                // The pattern is split on "T". Years, months, weeks and days must find their
                // character in the part before it, and every other unit must find its character in
                // the part after it. pattern must not be null.
                foreach (ListValueItem li in node.TemplateUnits)
                {
                    NumberConstraint<double> temp_constraint = (NumberConstraint<double>)li.Value;
                    bool is_non_standard_duration;
                    if (temp_constraint.Unit == InternationalisationText.Years | 
                        temp_constraint.Unit == InternationalisationText.Months | 
                        temp_constraint.Unit == InternationalisationText.Weeks | 
                        temp_constraint.Unit == InternationalisationText.Days)
                    {
                        is_non_standard_duration = false;
                    }
                    else
                    {
                        is_non_standard_duration = true;
                    }

                    String[] ar_nt = duration_constraint.pattern.Split("T".ToCharArray());
                    String temp_unit = Internationalisation.InternationalisationUnits.GetStandardDurationCharacter(temp_constraint.Unit);
                    if (is_non_standard_duration == true)
                    {
                        // A time unit is unchecked when the pattern has no part after "T" or that
                        // part lacks the unit's character.
                        if (ar_nt.Length <= 1 || ar_nt[1].IndexOf(temp_unit) <= -1)
                        {
                            li.StateOfValue = ListValueItem.ValueState.UnChecked;
                        }
                    }
                    else
                    {
                        if (ar_nt[0].IndexOf(temp_unit) == -1)
                        {
                            li.StateOfValue = ListValueItem.ValueState.UnChecked;
                        }
                    }

                    // The parsed range goes only to the unit whose standard character equals the
                    // magnitude's unit character; the comparison is case-sensitive.
                    if (temp_unit == time_unit)
                    {
                        temp_constraint.TemplateRange = numeric;
                    }
                }
            }

            /* parsable */
            else if (constraintOnValue is parsableConstraint)
            {
                parsableConstraint parsable_constraint = constraintOnValue as parsableConstraint;
                DesignByContract.Check.Require(parsable_constraint != null, "constraint must not be null.");

                // Parsable values are compared by their string form, and each excluded value
                // unchecks every entry that matches it.
                if (parsable_constraint.excludedValues != null && parsable_constraint.excludedValues.Length > 0)
                {
                    foreach (String value in parsable_constraint.excludedValues)
                    {
                        foreach (ListValueItem li in node.TemplateListValues)
                        {
                            if (li.Value.ToString() == value)
                            {
                                li.StateOfValue = ListValueItem.ValueState.UnChecked;
                            }
                        }
                    }
                }

                if (parsable_constraint.includedValues != null && parsable_constraint.includedValues.Length > 0)
                {
                    foreach (string included in parsable_constraint.includedValues)
                    {
                        // Included parsable strings are appended as new Added entries without
                        // checking for existing ones.
                        node.TemplateListValues.Add(new ListValueItem(included, ListValueItem.ValueState.Added));
                    }
                }
            }

            /* ordinal */
            else if (constraintOnValue is ordinalConstraint)
            {
                if (set_default)
                {
                    SetSingleType(CONSTRAINT.ConstraintType.ORDINAL, node.TemplateAllowedTypes);
                }

                ordinalConstraint ordinal_constraint = (ordinalConstraint)constraintOnValue;

                // An excluded string matches an ordinal when it starts with that ordinal's value
                // and a "|". For example, "12|..." unchecks the ordinal 12 but not the ordinal 1,
                // because "12|" does not start with "1|". Every list entry must be a DV_ORDINAL.
                if (ordinal_constraint.excludedValues != null)
                {
                    foreach (string excluded in ordinal_constraint.excludedValues)
                    {
                        foreach (ListValueItem li in node.TemplateListValues)
                        {
                            if (excluded.StartsWith((li.Value as DV_ORDINAL).Value.ToString() + "|"))
                            {
                                li.StateOfValue = ListValueItem.ValueState.UnChecked;
                            }
                        }
                    }
                }
                if (ordinal_constraint.includedValues != null)
                {
                    foreach (string included in ordinal_constraint.includedValues)
                    {
                        // Each included string is parsed by DV_ORDINAL.SetFromString and appended
                        // as an Added entry.
                        DV_ORDINAL temp_ordinal = new DV_ORDINAL();
                        temp_ordinal.SetFromString(included);

                        ListValueItem lvi = new ListValueItem();
                        lvi.StateOfValue = ListValueItem.ValueState.Added;
                        lvi.Value = temp_ordinal;
                        node.TemplateListValues.Add(lvi);
                    }
                }
            }

            /* multiple */
            else if (constraintOnValue is multipleConstraint)
            {
                multipleConstraint multiple_constraint = (multipleConstraint)constraintOnValue;
                // Lists the types that stay allowed: each allowed-type entry is checked if its
                // string form is listed and unchecked otherwise. Without includedTypes nothing
                // changes.
                if (multiple_constraint.includedTypes != null)
                {
                    foreach (ListValueItem li in node.TemplateAllowedTypes)
                    {
                        if (Array.IndexOf(multiple_constraint.includedTypes, li.Value.ToString()) == -1)
                        {
                            li.StateOfValue = ListValueItem.ValueState.UnChecked;
                        }
                        else
                        {
                            li.StateOfValue = ListValueItem.ValueState.Checked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leaves exactly the entries whose constraint type equals ct checked and unchecks all
        /// others; if none match, every entry ends unchecked. Each value must be a
        /// ConstraintTypeWithDescription.
        /// </summary>
        private void SetSingleType(CONSTRAINT.ConstraintType ct, List<ListValueItem> list)
        {
            foreach (ListValueItem li in list)
            {
                if (((ConstraintTypeWithDescription)li.Value).ConstraintType == ct)
                {
                    li.StateOfValue = ListValueItem.ValueState.Checked;
                }
                else
                {
                    li.StateOfValue = ListValueItem.ValueState.UnChecked;
                }
            }
        }

        /// <summary>
        /// Unchecks null flavours whose defining code is excluded; non-coded entries and any
        /// included values are ignored.
        /// </summary>
        private void SetNullFlavourConstraint(TreeEhrNode node, textConstraint nullConstraint)
        {
            if (nullConstraint.excludedValues != null)
            {
                foreach (ListValueItem li in node.NullFlavours)
                {
                    if (li.Value is DV_CODED_TEXT)
                    {
                        if (Array.IndexOf(nullConstraint.excludedValues, (li.Value as DV_CODED_TEXT).DefiningCode.ToString()) > -1)
                        {
                            li.StateOfValue = ListValueItem.ValueState.UnChecked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binds a node's name to a terminology query and unchecks excluded names. The query's
        /// language goes into DataConstraintLanguageId, and only when that is still null or empty,
        /// so a language already set by a value constraint is kept.
        /// </summary>
        private void SetNameConstraint(TreeEhrNode node, textConstraint nameConstraint)
        {
            if (nameConstraint.termQueryId != null)
            {
                node.NameConstraintQueryID = nameConstraint.termQueryId.queryName;
                node.NameConstraintTerminologyID = nameConstraint.termQueryId.terminologyID;
                if (node.DataConstraintLanguageId == null | node.DataConstraintLanguageId == string.Empty)
                {
                    node.DataConstraintLanguageId = nameConstraint.termQueryId.terminologyLang;
                }
            }

            if (nameConstraint.excludedValues != null)
            {
                // Coded names are matched by defining code and the rest by text; every non-coded
                // entry must be a DV_TEXT.
                foreach (ListValueItem li in node.TemplateNameValues)
                {
                    if (li.Value is DV_CODED_TEXT)
                    {
                        if (Array.IndexOf(nameConstraint.excludedValues, (li.Value as DV_CODED_TEXT).DefiningCode.ToString()) > -1)
                        {
                            li.StateOfValue = ListValueItem.ValueState.UnChecked;
                        }
                    }
                    else if (Array.IndexOf(nameConstraint.excludedValues, (li.Value as DV_TEXT).Text) > -1)
                    {
                        li.StateOfValue = ListValueItem.ValueState.UnChecked;
                    }
                }
            }
        }

        /// <summary>
        /// Checks each data subject whose defining code is in includedValues. Others are left in
        /// their current state rather than unchecked. Every DataSubjects entry must be a
        /// DV_CODED_TEXT.
        /// </summary>
        private void SetSubjectConstraint(textConstraint subjectConstraint, TreeEhrNode node)
        {
            if (subjectConstraint.includedValues != null)
            {
                foreach (ListValueItem li in node.DataSubjects)
                {
                    if (Array.IndexOf(subjectConstraint.includedValues,
                        (li.Value as DV_CODED_TEXT).DefiningCode.ToString()) > -1)
                    {
                        li.StateOfValue = ListValueItem.ValueState.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Copies one unit's magnitude limits and precision into its numeric constraint. A bound is
        /// applied only when its Specified flag is set, so a bound of 0 can still be distinguished
        /// from an absent one.
        /// </summary>
        private void SetUnitConstraint(quantityUnitConstraint unitConstraint, NumberConstraint<double> numericConstraint)
        {
            if (unitConstraint.maxMagnitudeSpecified)
            {
                numericConstraint.TemplateRange.HasUpper = true;
                numericConstraint.TemplateRange.Upper = unitConstraint.maxMagnitude;
                numericConstraint.TemplateRange.IncludesUpper = unitConstraint.includesMaximum;
            }

            if (unitConstraint.minMagnitudeSpecified)
            {
                numericConstraint.TemplateRange.HasLower = true;
                numericConstraint.TemplateRange.Lower = unitConstraint.minMagnitude;
                numericConstraint.TemplateRange.IncludesLower = unitConstraint.includesMinimum;
            }

            if (!String.IsNullOrEmpty(unitConstraint.precision))
            {
                // A precision that is not an integer string makes Convert.ToInt32 throw
                // FormatException.
                numericConstraint.TemplatePrecision = Convert.ToInt32(unitConstraint.precision);
            }
        }

        /// <summary>
        /// Places an archetype into the slot found at an_insert_path below parent_node and returns
        /// the new child node. The node at that path is used if it accepts the archetype, and
        /// otherwise the first sibling slot that accepts it. When neither the path nor an accepting
        /// slot is found, an exception naming the path and archetype is thrown. ProcessContentItem
        /// catches it; ProcessItem and ProcessContext let it propagate.
        /// </summary>
        private TreeEhrNode AddArchetypeFromTemplate(ARCHETYPE_ID an_archetype_id, string an_insert_path,
                                        TreeEhrNode parent_node, Occurrences an_occurrences)
        {
            TreeEhrNode selected_node = GetNodeAtPath(parent_node, an_insert_path);

            if (selected_node != null)
            {
                if (!selected_node.HasSlotForArchetype(an_archetype_id.Value))
                {
                    bool found_valid_slot = false;
                    // may be able to slot archetype into slot node which is sibling of selected_node
                    foreach (TreeEhrNode sibling_node in selected_node.Parent.Nodes)
                    {
                        // The first sibling slot that accepts the archetype is used, in tree
                        // order.
                        if (sibling_node.IsSlot() && sibling_node.HasSlotForArchetype(an_archetype_id.Value))
                        {
                            selected_node = sibling_node;
                            found_valid_slot = true;
                            break;
                        }
                    }
                    if (!found_valid_slot)
                    {
                        string path = parent_node.Text;
                        if (parent_node.IsArchetypeRoot())
                        {
                            path = string.Format("{0} ({1})", path, (parent_node.EhrObject as Archetyped).ArchetypeID.Value);
                        }

                        throw new Exception(string.Format(InternationalisationText.ErrorNoSlotAtPathForArchetype, an_insert_path,
                                            an_archetype_id.Value.ToString(),
                                            path));
                    }
                }

                // Reduces the slot path to its attribute name before insertion. For example,
                // "/items[at0001]" has its bracket at index 6, so Substring(1, 5) gives "items",
                // and "/items" without a bracket also gives "items".
                String path_section = selected_node.SlotPath;

                int bracket_pos = path_section.IndexOf("[");
                if (bracket_pos > -1)
                {
                    // want to not have the last / and everything inside the [] which contains a node identifier
                    path_section = path_section.Substring(1, bracket_pos - 1);
                }
                else
                {
                    path_section = path_section.Substring(1);
                }
                // AddArchetype returns the index of the inserted node within selected_node.Nodes,
                // and that node is the one returned.
                int child_index = AddArchetype(an_archetype_id, selected_node.Nodes, -1, an_occurrences, path_section, false);
                return selected_node.Nodes[child_index] as TreeEhrNode;
            }
            else
            {
                // The error names the parent's text, with its archetype id added when the parent
                // is an archetype root.
                string path = parent_node.Text;
                if (parent_node.IsArchetypeRoot())
                {
                    path = string.Format("{0} ({1})", path, (parent_node.EhrObject as Archetyped).ArchetypeID.Value);
                }

                throw new Exception(string.Format(InternationalisationText.ErrorUnabletoFindArchetypePath, path, an_insert_path,
                                    an_archetype_id.Value.ToString()));
            }
        }
    }
}
