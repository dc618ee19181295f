/*
 * Turns the edits a user made on template tree nodes into constraint objects, and loads templates
 * into the tree. GetValueConstraint reads one node's template state and returns the single
 * matching constraint, or null when nothing applies. AddEmbeddedTemplate finds a template by id,
 * checks that its root archetype is the expected one and picks the parent node; it then calls
 * AddTemplate. AddTemplate adds the root archetype node and calls ProcessTemplate to walk the
 * definition, and ProcessTemplate dispatches on the reference-model entity to the item, rule,
 * attribute and context handlers. Errors go to a message box when CanDisplayMessageBox allows it,
 * and to DocumentErrors otherwise.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures.Constraints;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Data_types.Constraints;
using EhrReaders.Template;
using TemplateTool.Annotations;
using TemplateTool.Internationalisation;

namespace TemplateTool
{
	public partial class templateDisplay : UserControl
	{
		/// <summary>
		/// Updates the constraints for a single data value.
		/// </summary>
		/// <param name="a_node">a_node.</param>
		/// <returns></returns>
		private valueConstraint GetValueConstraint(TreeEhrNode a_node)
		{
			// Starts as the node's own data constraint; the numeric and unit branches below may
			// swap it for one bound of an interval.
			CONSTRAINT templateDataConstraint = a_node.TemplateDataValueTyped.DataConstraint;
			// If it has allowed types and it has a constraint attached, don't bother about it
			if (a_node.HasAllowedTypes() && a_node.SingleDataType() && !HasValueConstraint(a_node) ||
				a_node.HasAllowedTypes() && !a_node.SingleDataType())
			{
				// Because && binds tighter than ||, this branch runs when the node has allowed
				// types and either offers several data types, or offers one type with no value
				// constraint. It returns before any other branch is checked.
				multipleConstraint typeConstraint = new multipleConstraint();
				List<string> includednames = new List<string>();
				// Only Checked items are listed, by their ToString text; Added, UnChecked and
				// Removed items are left out, so an all-unchecked list gives an empty
				// includedTypes array.
				foreach (ListValueItem item in a_node.TemplateAllowedTypes)
				{
					if (item.StateOfValue == ListValueItem.ValueState.Checked)
					{
						includednames.Add(item.ToString());
					}
				}
				typeConstraint.includedTypes = includednames.ToArray();
				return typeConstraint;
			}
			// Then check for constraint types
			if (a_node.HasTemplateNumericRangeChanged() || a_node.HasTemplateUnitsChanged())
			{
				// Only single values supported for data conatraints
				if (templateDataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.CONSTRAINT_INTERVAL)
				{
					// Only one bound of an interval is used: Upper is preferred and Lower is taken
					// only when Upper is null. If both are null the interval stays, and neither
					// switch below has a case that builds a constraint for it, so the result is
					// null.
					if (((CONSTRAINT_INTERVAL)templateDataConstraint).Upper != null)
					{
						templateDataConstraint = ((CONSTRAINT_INTERVAL)templateDataConstraint).Upper;
					}
					else if (((CONSTRAINT_INTERVAL)templateDataConstraint).Lower != null)
					{
						templateDataConstraint = ((CONSTRAINT_INTERVAL)templateDataConstraint).Lower;
					}
				}
				// The numeric range is checked first and this branch always returns, so when both
				// range and units have changed the units are never turned into a constraint.
				if (a_node.HasTemplateNumericRangeChanged())
					{
						switch (templateDataConstraint.DataConstraintType)
						{
							// Only an integer constraint yields a count constraint; any other type
							// reaches the return null below.
							case CONSTRAINT.ConstraintType.CONSTRAINT_INTEGER:
								countConstraint intConstraint = new countConstraint();
								// The cast expects the node's numeric constraint to hold int
								// bounds, matching the CONSTRAINT_INTEGER case.
								NumberConstraint<int> intnumberConstraint = (NumberConstraint<int>) a_node.TemplateNumericConstraint;
                                if (intnumberConstraint.TemplateRange.HasUpper)
								{
                                    // Bounds are written as text. For example, an inclusive upper
                                    // bound of 10 gives maxMagnitude "10" with includesMaximum
                                    // true; a missing bound leaves its fields at their defaults.
                                    intConstraint.maxMagnitude = intnumberConstraint.TemplateRange.Upper.ToString();
                                    intConstraint.includesMaximum = intnumberConstraint.TemplateRange.IncludesUpper;
								}
                                if (intnumberConstraint.TemplateRange.HasLower)
								{
                                    intConstraint.minMagnitude = intnumberConstraint.TemplateRange.Lower.ToString();
                                    intConstraint.includesMinimum = intnumberConstraint.TemplateRange.IncludesLower;
								}
								return intConstraint;
						}
						return null;
					}
				if (a_node.HasTemplateUnitsChanged())
				{
					switch (templateDataConstraint.DataConstraintType)
					{
						case CONSTRAINT.ConstraintType.CONSTRAINT_INTEGER:
						case CONSTRAINT.ConstraintType.CONSTRAINT_INTERVAL:
						    // Not valid
						    break;
						// A real value with units becomes a quantity constraint holding per-unit
						// magnitude limits plus the lists of included and excluded units.
						case CONSTRAINT.ConstraintType.CONSTRAINT_REAL:
							quantityConstraint quantityConstraint = new quantityConstraint();
							var quantityUnitConstraints = new List<quantityUnitConstraint>();
							List<string> includedunits = new List<string>();
							List<string> excludedunits = new List<string>();

							// Each unit item is tested twice, independently: once for magnitude
							// limits and once for list membership. An Added unit is therefore
							// listed as included even when it carries no range of its own.
							foreach (ListValueItem item in a_node.TemplateUnits)
							{
								NumberConstraint<double> doubleNumberConstraint = (NumberConstraint<double>)item.Value;
								if (doubleNumberConstraint.HasTemplateConstraint() &&
									item.StateOfValue != ListValueItem.ValueState.UnChecked &&
									item.StateOfValue != ListValueItem.ValueState.Removed)
								{
									// Limits are recorded only for units that have a template
									// range and are still in use, meaning neither UnChecked nor
									// Removed.
									quantityUnitConstraint quantityUnitConstraint = new quantityUnitConstraint();
									quantityUnitConstraint.unit = doubleNumberConstraint.Unit;
									if (doubleNumberConstraint.TemplateRange.HasUpper)
									{
                                        quantityUnitConstraint.maxMagnitude = doubleNumberConstraint.TemplateRange.Upper;
                                        quantityUnitConstraint.includesMaximum = doubleNumberConstraint.TemplateRange.IncludesUpper;
										// The magnitudes are doubles, which cannot be null, so the
										// Specified flags mark which bounds are really present.
										quantityUnitConstraint.maxMagnitudeSpecified = true;
									}
                                    if (doubleNumberConstraint.TemplateRange.HasLower)
									{
                                        quantityUnitConstraint.minMagnitude = doubleNumberConstraint.TemplateRange.Lower;
                                        quantityUnitConstraint.includesMinimum = doubleNumberConstraint.TemplateRange.IncludesLower;
										quantityUnitConstraint.minMagnitudeSpecified = true;
									}
									// A precision of -1 means none was set; a precision of 2
									// becomes the text "2".
									if (doubleNumberConstraint.TemplatePrecision > -1)
									{
										quantityUnitConstraint.precision = doubleNumberConstraint.TemplatePrecision.ToString();
									}
									quantityUnitConstraints.Add(quantityUnitConstraint);
								}
								// An Added unit is always included. Otherwise ExclusiveUnits
								// decides the list: with it on, unchecked units are excluded, and
								// with it off, checked units are included. For example, an
								// UnChecked "kg" is excluded only when ExclusiveUnits is true.
								if (item.StateOfValue == ListValueItem.ValueState.Added)
								{
									includedunits.Add(doubleNumberConstraint.Unit);
								}
								else if (a_node.ExclusiveUnits && item.StateOfValue == ListValueItem.ValueState.UnChecked)
								{
									excludedunits.Add(doubleNumberConstraint.Unit);
								}
								else if (!a_node.ExclusiveUnits && item.StateOfValue == ListValueItem.ValueState.Checked)
								{
									includedunits.Add(doubleNumberConstraint.Unit);
								}
							}
								quantityConstraint.excludedUnits = excludedunits.ToArray();
								quantityConstraint.includedUnits = includedunits.ToArray();
							   quantityConstraint.unitMagnitude = quantityUnitConstraints.ToArray();
							return quantityConstraint;
						// A duration becomes a pattern that starts with "P". One character per
						// checked or added unit is appended in list order, and a single "T" goes
						// before the first of hours, minutes or seconds.
						case CONSTRAINT.ConstraintType.CONSTRAINT_DURATION:
							durationConstraint durationConstraint = new durationConstraint();
							StringBuilder pattern = new StringBuilder("P");
							bool istime = false;
							foreach (ListValueItem item in a_node.TemplateUnits)
							{
								if (item.StateOfValue == ListValueItem.ValueState.Checked ||
									item.StateOfValue == ListValueItem.ValueState.Added)
								{
									string preappend = string.Empty;
									NumberConstraint<double> doubleNumberConstraint = (NumberConstraint<double>)item.Value;
									// The T is written only once. Any unit that follows the first
									// time unit in the list is placed after it, whatever kind of
									// unit it is.
									if ((doubleNumberConstraint.Unit == InternationalisationText.Hours ||
										doubleNumberConstraint.Unit == InternationalisationText.Minutes ||
										doubleNumberConstraint.Unit == InternationalisationText.Seconds) && !istime)
									{
										istime = true;
										pattern.Append("T");
									}
									// The character for each unit comes from
									// InternationalisationUnits and is reused below as the suffix
									// of the magnitude strings.
									preappend = InternationalisationUnits.GetStandardDurationCharacter(doubleNumberConstraint.Unit);
									pattern.Append(preappend);
									// Each constrained unit overwrites the single min and max of
									// the duration constraint, so the last constrained unit in
									// list order wins. For example, an upper limit of 5 on the
									// hours unit gives "PT5" followed by the hours character.
									if (doubleNumberConstraint.HasTemplateConstraint() && doubleNumberConstraint.HasUnit())
									{
										string istimeString = string.Empty;
										// The T prefix reflects whether a time unit has been
										// reached by this item or an earlier one.
										if (istime) istimeString = "T";
                                        if (doubleNumberConstraint.TemplateRange.HasUpper)
										{
											durationConstraint.maxMagnitude =
                                                string.Format("P{0}{1}{2}", istimeString, doubleNumberConstraint.TemplateRange.Upper, preappend);
                                            durationConstraint.includesMaximum = doubleNumberConstraint.TemplateRange.IncludesUpper;
										}
                                        if (doubleNumberConstraint.TemplateRange.HasLower)
										{
											durationConstraint.minMagnitude =
                                                string.Format("P{0}{1}{2}", istimeString, doubleNumberConstraint.TemplateRange.Lower, preappend);
                                            durationConstraint.includesMinimum = doubleNumberConstraint.TemplateRange.IncludesLower;
										}
									}
								}
							}
							// A length over 1 means something was appended after the leading "P";
							// otherwise no duration constraint is returned.
							if (pattern.Length > 1)
							{
								durationConstraint.pattern = pattern.ToString();
								return durationConstraint;
							}
							// No constraints for empty pattern
							break;
					}
				}
				// Reached when the range or units changed but the type had no supported case,
				// including integers and intervals in the units switch.
				return null;
			}
			
			// Check for user defined constraints from a template
            if (a_node.DataConstraintQueryFromTemplate)
			{
				// A query - so has to be a text
				binding termQueryId = new binding();
				// A template query wins over any list of values, because it is tested before the
				// list branch below. The query binding carries the query name, terminology and
				// language ids.
				termQueryId.queryName = a_node.DataConstraintQueryID;
				termQueryId.terminologyID = a_node.DataConstraintTerminologyID;
				termQueryId.terminologyLang = a_node.DataConstraintLanguageId;
				textConstraint query = new textConstraint();
				query.termQueryId = termQueryId;
				// limitToList is set only to false; when the text is limited to the list the field
				// keeps its default.
				if (!a_node.LimitTextToList)
				{
					query.limitToList = false;
				}
				return query;
			}
			
			// Then check for user defined derived constraints
			if (a_node.HasTemplateValuesChanged() || !a_node.AllowTerminologyLookUp || !a_node.LimitTextToList)
			{
				// Check for list constraints. Fortunately becuase of our use of checkboxes
				// it's possible to reverse engineer the values that are included and excluded
				List<string> excludedlist = new List<string>();
				// Besides changed values, a disabled terminology lookup or unlimited text alone
				// also enters this branch, so those flags can yield a constraint whose lists are
				// empty.
				List<string> includedlist = new List<string>();
				// Check for special treatment, displaying results as test but storing as coded texts
				bool codedtexttext = false;
				CONSTRAINT.ConstraintType dataconstrainttype;
				// Only the first list value is inspected. If it is a coded text and the node's
				// constraint is a terminology constraint, the list is handled as coded text and
				// codedtexttext is set.
				if (a_node.TemplateListValues.Count > 0 &&
					((a_node.TemplateListValues[0]).Value as DV_CODED_TEXT) != null
					&& templateDataConstraint.DataConstraintType == CONSTRAINT.ConstraintType.CONSTRAINT_TERMINOLOGY)
				{
					dataconstrainttype = CONSTRAINT.ConstraintType.CONSTRAINT_CODE_DV_TEXT;
					codedtexttext = true;
				}
				else
				{
					dataconstrainttype = templateDataConstraint.DataConstraintType;
				}
				switch (dataconstrainttype)
				{
					// Only deviations from the archetype are stored: UnChecked values go to the
					// excluded list and Added ones to the included list, while Checked values are
					// omitted as already allowed.
					case CONSTRAINT.ConstraintType.CONSTRAINT_CODE:
						foreach (ListValueItem item in a_node.TemplateListValues)
						{
							if (item.StateOfValue == ListValueItem.ValueState.UnChecked)
							{
								excludedlist.Add(item.Value.ToString());
							}
							else if (item.StateOfValue == ListValueItem.ValueState.Added)
							{
								includedlist.Add(item.Value.ToString());
							}
						}
						parsableConstraint enumerationConstraint = new parsableConstraint();
						enumerationConstraint.includedValues = includedlist.ToArray();
						enumerationConstraint.excludedValues = excludedlist.ToArray();
						return enumerationConstraint;
					// Ordinals follow the same excluded and included rule, using each value's
					// ToString text.
					case CONSTRAINT.ConstraintType.CONSTRAINT_ORDINAL:
						ordinalConstraint ordinalConstraint = new ordinalConstraint();
						foreach (ListValueItem item in a_node.TemplateListValues)
						{
							if (item.StateOfValue == ListValueItem.ValueState.UnChecked)
							{
								excludedlist.Add(item.Value.ToString());
							}
							else if (item.StateOfValue == ListValueItem.ValueState.Added)
							{
								includedlist.Add(item.Value.ToString());
							}
						}
						ordinalConstraint.excludedValues = excludedlist.ToArray();
						ordinalConstraint.includedValues = includedlist.ToArray();
						return ordinalConstraint;
					// When codedtexttext is false, both lists hold the defining codes. When it is
					// true, unchecked items are dropped and added items are stored by their text.
					case CONSTRAINT.ConstraintType.CONSTRAINT_CODE_DV_TEXT:
						textConstraint textConstraint = new textConstraint();
						textConstraint = new textConstraint();
						bool isAdded = false;
						foreach (ListValueItem item in a_node.TemplateListValues)
						{
							if (item.StateOfValue == ListValueItem.ValueState.UnChecked)
							{
								if (!codedtexttext)
								{
									// Items in this list are expected to be coded texts; the cast
									// relies on it.
									DV_CODED_TEXT dv_coded_text = (DV_CODED_TEXT)item.Value;
									excludedlist.Add(dv_coded_text.DefiningCode.ToString());
								}
							}
							else if (item.StateOfValue == ListValueItem.ValueState.Added)
							{
								DV_CODED_TEXT dv_coded_text = (DV_CODED_TEXT)item.Value;
								if (!codedtexttext)
								{
									includedlist.Add(dv_coded_text.DefiningCode.ToString());
								}
								else
								{
									includedlist.Add(dv_coded_text.ToText());
								}
								// isAdded records that at least one value was added, because
								// limitToList is relaxed only when something was added.
								isAdded = true;
							}
						}
						textConstraint.excludedValues = excludedlist.ToArray();
						textConstraint.includedValues = includedlist.ToArray();
						if (isAdded && !a_node.LimitTextToList)
						{
							textConstraint.limitToList = false;
						}
						return textConstraint;
					// Plain terminology constraints store values by ToString and carry both the
					// limitToList flag and the terminology lookup flag, each written only when
					// false.
					case CONSTRAINT.ConstraintType.CONSTRAINT_TERMINOLOGY:
						textConstraint terminologyConstraint = new textConstraint();
						foreach (ListValueItem item in a_node.TemplateListValues)
						{
							if (item.StateOfValue == ListValueItem.ValueState.UnChecked)
							{
								excludedlist.Add(item.Value.ToString());
							}
							else if (item.StateOfValue == ListValueItem.ValueState.Added)
							{
								includedlist.Add(item.Value.ToString());
							}
						}
						terminologyConstraint.excludedValues = excludedlist.ToArray();
						terminologyConstraint.includedValues = includedlist.ToArray();
						if (!a_node.LimitTextToList)
						{
							terminologyConstraint.limitToList = false;
						}
						if (!a_node.AllowTerminologyLookUp)
						{
							terminologyConstraint.allowTerminologyLookUp = false;
						}
						return terminologyConstraint;
				}
			}
			// Null means no constraint applies to the node, for example when nothing matched any
			// branch above.
			return null;
		}

		/// <summary>
		/// Adds an embedded template.
		/// </summary>
		/// <param name="a_templateId">The id of the template to embed.</param>
		private TreeEhrNode AddEmbeddedTemplate(string a_templateId, string templateName, string expectedArchetypeId, TreeEhrNode a_parentNode, string a_path, Occurrences occurrences, int insertIndex)
		{
			// Stays null when the template cannot be found, has no definition, or its root
			// archetype id is not the expected one.
			TreeEhrNode returnnode = null;
			TEMPLATE externalTemplate = GetTemplateFromId(a_templateId, templateName);
			if (externalTemplate != null && externalTemplate.definition != null)
			{
                // A mismatch is reported, and nothing is added to the tree.
                if (externalTemplate.definition.archetype_id != expectedArchetypeId)
                {
                    if (CanDisplayMessageBox)
                    {
                        MessageBox.Show(string.Format(InternationalisationText.ErrorInvalidID, externalTemplate.definition.archetype_id),
                            InternationalisationText.OceanTemplateDesigner, 
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        TemplateTool.Documentation.DocumentErrors.AddError(string.Format(InternationalisationText.ErrorInvalidID, externalTemplate.definition.archetype_id));
                    }
                }
                else
                {
                    // The path is resolved below the given parent; if nothing is found there, the
                    // parent itself is the target.
                    TreeEhrNode parentnode = GetNodeAtPath(a_parentNode, a_path);
                    if (parentnode == null)
                        parentnode = a_parentNode;
                    // For a slot, the slot's own path replaces the given path prefix.
                    if (parentnode.IsSlot())
                    {
                        // Check the path
                        string basepath = parentnode.SlotPath;
                        // Remove the predicate
                        int predicatePos = basepath.IndexOf("[");
                        if (predicatePos > -1)
                        {
                            // For example, "/items[at0001]" has its "[" at index 6, so
                            // Substring(1, 5) gives "items"; a path with no predicate such as
                            // "/items" gives "items" too.
                            basepath = basepath.Substring(1, predicatePos - 1);
                        }
                        else // Remove the leading /
                        {
                            basepath = basepath.Substring(1);
                        }
                        a_path = basepath;
                    }
                    TreeNodeCollection targetNode = parentnode.Nodes;
                    // The template is added as embedded at the requested index, and not as a
                    // clone.
                    returnnode = AddTemplate(externalTemplate, targetNode, insertIndex, a_path, true, occurrences, false);
                }
			}
			return returnnode;
		}

        /// <summary>
        /// Adds the template.
        /// </summary>
        /// <param name="a_template">a_template.</param>
        /// <param name="tvNodeCollection">tv node collection.</param>
        /// <param name="insertAt">Index at which to insert the node.</param>
        /// <param name="a_path_prefix">prefix needed for backward compatibility of rm paths, only used for archetypes currently</param>
        /// <param name="isEmbedded">if set to <c>true</c> [is embedded].</param>
        /// <param name="occurrences"></param>
        /// <param name="cloning"></param>
        private TreeEhrNode AddTemplate(TEMPLATE a_template, TreeNodeCollection tvNodeCollection, int insertAt,
            string a_path_prefix, bool isEmbedded, Occurrences occurrences, bool cloning)
        {
            TreeEhrNode archetypednode = null;
            // The archetype id is built outside the try, so a failure while parsing it is not
            // reported by the handler below; the catch block also uses it in its message.
            var archetypeID = new ARCHETYPE_ID(a_template.definition.archetype_id);
            try
            {
                // AddArchetype returns the position of the new node in the collection; -1 means
                // nothing was added, and the method then returns null.
                int newindex = AddArchetype(archetypeID, tvNodeCollection, insertAt, occurrences, a_path_prefix, true);
                if (newindex > -1)
                {
                    TreeEhrNode archetypenode = (TreeEhrNode)tvNodeCollection[newindex];
                    // The template definition's constraints are applied under the freshly added
                    // archetype node.
                    ProcessTemplate(a_template.definition, archetypenode);
                    if (isEmbedded)
                    {
                        // Embedded templates keep their id and name on the root node, and the
                        // whole subtree is marked as coming from a template.
                        archetypenode.TemplateId = a_template.id;
                        archetypenode.EhrObject.TemplateName = new DV_TEXT(a_template.name);
                        archetypenode.State = TreeEhrNode.NodeState.FromTemplate;
                        archetypenode.SetChildNodesState(TreeEhrNode.NodeState.FromTemplate);
                        TreeEhrNode parentNode = archetypenode.Parent as TreeEhrNode;
                        // Annotations and view constraints are merged under the parent's template
                        // path with its last predicate removed, or under an empty path when there
                        // is no parent tree node.
                        string basepath = (parentNode != null) ? RemoveLastPredicate(parentNode.TemplatePath) : "";
                        if (a_template.annotations != null && a_template.annotations.Length > 0)
                        {
                            tvTemplate.ResourceAnnotations.AddAnnotations(basepath, a_template.annotations, true);
                        }
                        if (a_template.view != null && a_template.view.Length > 0)
                        {
                            tvTemplate.ViewConstraints.AddConstraints(basepath, a_template.view, true);
                        }
                    }
                    archetypednode = archetypenode;
                }
            }
            catch (Exception ex)
            {
                // Any exception during adding or processing is reported, and the method returns
                // null.
                if (CanDisplayMessageBox)
                {
                    MessageBox.Show(string.Format(InternationalisationText.ErrorLoading,
                        string.Format("{0} ({1})", archetypeID, ""), ex.Message),
                        InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    TemplateTool.Documentation.DocumentErrors.AddError(string.Format(InternationalisationText.ErrorLoading, 
                        string.Format("{0} ({1})", archetypeID, ""), ex.Message));
                }
            }
			// Runs whether or not the template was added.
			tvTemplate.DisplayVisibleRMAttributes();
            return archetypednode;
        }

		/// <summary>
		/// Processes the template.
		/// </summary>
		/// <param name="a_template_node">a_template_node.</param>
		/// <param name="a_parent_node">a_parent_node.</param>
		private void ProcessTemplate(archetyped a_template_node, TreeEhrNode a_parent_node)
		{
			// The switch uses the lower-cased reference-model entity from the archetype id; an
			// entity with no case is ignored. Each case uses an "as" cast to the matching class.
			ARCHETYPE_ID archetypeID = new ARCHETYPE_ID(a_template_node.archetype_id);
			string entity = archetypeID.RmEntity.ToLowerInvariant();
			switch (entity)
			{
				// A composition processes its content items first, then its context and rule, and
				// finally its attributes.
				case "composition":
					COMPOSITION composition = a_template_node as COMPOSITION;
					content_item[] content = composition.Content;
					if (content != null)
					{
						foreach (content_item citem in content)
						{
							ProcessContentItem(a_parent_node, citem);
						}
					}
					// Now process the context
					EVENT_CONTEXT context = composition.Context;
					if (context != null)
					{
						ProcessContext(a_parent_node, context);
					}
					if (composition.Rule != null)
					{
						ProcessRule(a_parent_node, composition.Rule);
					}
					ProcessAttributes(a_parent_node, composition);
					break;
				// A section applies its rule and attributes before its items.
				case "section":
					SECTION section = a_template_node as SECTION;
					content_item[] sectionitems = section.Item;
					if (section.Rule != null)
					{
						ProcessRule(a_parent_node, section.Rule);
					}
					ProcessAttributes(a_parent_node, section);
					if (sectionitems != null)
					{
						foreach (content_item citem in sectionitems)
						{
							ProcessContentItem(a_parent_node, citem);
						}
					}
					break;
                // An action with a description gets a separate archetype node for that
                // description, added with 1..1 occurrences; the description's rule, attributes and
                // items are applied to that node. Without a description, the action's own items go
                // under the parent.
                case "action":
                    ACTION action = a_template_node as ACTION;
                    ITEM_STRUCTURE description = action.description;
					if (description != null)
					{
						archetypeID = new ARCHETYPE_ID(description.archetype_id);
						// Using a literal archetype
						TreeEhrNode actionnode = AddArchetypeFromTemplate(archetypeID, description.path, a_parent_node, new Occurrences("1..1"));
						if (description.Rule != null)
						{
							ProcessRule(actionnode, description.Rule);
						}
						ProcessAttributes(actionnode, description);
						ITEM[] descriptionitems = action.description.Items;
						if (descriptionitems != null)
						{
							foreach (ITEM item in descriptionitems)
							{
								ProcessItem(actionnode, item);
							}
						}
					}
					else
					{
						ITEM[] actionitems = action.Items;
						if (actionitems != null)
						{
							foreach (ITEM item in actionitems)
							{
								ProcessItem(a_parent_node, item);
							}
						}
					}
					// The action's own attributes and rule are applied after its items, in both
					// branches.
					ProcessAttributes(a_parent_node, action);
					if (action.Rule != null)
					{
						ProcessRule(a_parent_node, action.Rule);
					}
					break;
				// An instruction adds one node per activity description, each with 0..*
				// occurrences, and applies that description's rule, attributes and items to it.
				// The instruction's own rule and items are processed only when there are no
				// activity descriptions.
				case "instruction":
					INSTRUCTION instruction = a_template_node as INSTRUCTION;
					if (instruction.activityDescription != null)
					{
						foreach (ITEM_STRUCTURE activityNode in instruction.activityDescription)
						{
							archetypeID = new ARCHETYPE_ID(activityNode.archetype_id);
							// Using a literal archetype
							TreeEhrNode actionnode = AddArchetypeFromTemplate(archetypeID, activityNode.path, a_parent_node, new Occurrences("0..*"));
							if (activityNode.Rule != null)
							{
								ProcessRule(actionnode, activityNode.Rule);
							}
							ProcessAttributes(actionnode, activityNode);
							ITEM[] activityNodeitems = activityNode.Items;
							if (activityNodeitems != null)
							{
								foreach (ITEM item in activityNodeitems)
								{
									ProcessItem(actionnode, item);
								}
							}
						}
					}
					else
					{
						if (instruction.Rule != null)
						{
							ProcessRule(a_parent_node, instruction.Rule);
						}
						ITEM[] instructionitems = instruction.Items;
						if (instructionitems != null)
						{
							foreach (ITEM item in instructionitems)
							{
								ProcessItem(a_parent_node, item);
							}
						}
					}
					// Instruction attributes are applied in either case.
					ProcessAttributes(a_parent_node, instruction);
					break;
                // Admin entries, evaluations, observations and the item structures and clusters
                // below all follow one order: rule, then attributes, then items.
                case "admin_entry":
                    ADMIN_ENTRY admin_entry = a_template_node as ADMIN_ENTRY;
                    if (admin_entry.Rule != null)
                    {
                        ProcessRule(a_parent_node, admin_entry.Rule);
                    }
                    ProcessAttributes(a_parent_node, admin_entry);
                    ITEM[] admin_entryitems = admin_entry.Items;
                    if (admin_entryitems != null)
                    {
                        foreach (ITEM item in admin_entryitems)
                        {
                            ProcessItem(a_parent_node, item);
                        }
                    }
                    break;
				case "evaluation":
					EVALUATION evaluation = a_template_node as EVALUATION;
					if (evaluation.Rule != null)
					{
						ProcessRule(a_parent_node, evaluation.Rule);
					}
					ProcessAttributes(a_parent_node, evaluation);
					ITEM[] evaluationitems = evaluation.Items;
					if (evaluationitems != null)
					{
						foreach (ITEM item in evaluationitems)
						{
							ProcessItem(a_parent_node, item);
						}
					}
					break;
				case "observation":
					OBSERVATION observation = a_template_node as OBSERVATION;
					if (observation.Rule != null)
					{
						ProcessRule(a_parent_node, observation.Rule);
					}
					ProcessAttributes(a_parent_node, observation);
					ITEM[] observationitems = observation.Items;
					if (observationitems != null)
					{
						foreach (ITEM item in observationitems)
						{
							ProcessItem(a_parent_node, item);
						}
					}
					break;
				case "item_single":
					ITEM_SINGLE item_single = a_template_node as ITEM_SINGLE;
					if (item_single.Rule != null)
					{
						ProcessRule(a_parent_node, item_single.Rule);
					}
					ProcessAttributes(a_parent_node, item_single);
					ITEM[] item_singleitems = item_single.Items;
					if (item_singleitems != null)
					{
						foreach (ITEM item in item_singleitems)
						{
							ProcessItem(a_parent_node, item);
						}
					}
					break;
				case "item_list":
					ITEM_LIST item_List = a_template_node as ITEM_LIST;
					if (item_List.Rule != null)
					{
						ProcessRule(a_parent_node, item_List.Rule);
					}
					ProcessAttributes(a_parent_node, item_List);
					ITEM[] item_Listitems = item_List.Items;
					if (item_Listitems != null)
					{
						foreach (ITEM item in item_Listitems)
						{
							ProcessItem(a_parent_node, item);
						}
					}
					break;
				case "item_tree":
					ITEM_TREE item_Tree = a_template_node as ITEM_TREE;
					if (item_Tree.Rule != null)
					{
						ProcessRule(a_parent_node, item_Tree.Rule);
					}
					ProcessAttributes(a_parent_node, item_Tree);
					ITEM[] item_Treeitems = item_Tree.Items;
					if (item_Treeitems != null)
					{
						foreach (ITEM item in item_Treeitems)
						{
							ProcessItem(a_parent_node, item);
						}
					}
					break;
				case "item_table":
					ITEM_TABLE item_Table = a_template_node as ITEM_TABLE;
					if (item_Table.Rule != null)
					{
						ProcessRule(a_parent_node, item_Table.Rule);
					}
					ProcessAttributes(a_parent_node, item_Table);
					ITEM[] item_Tableitems = item_Table.Items;
					if (item_Tableitems != null)
					{
						foreach (ITEM item in item_Tableitems)
						{
							ProcessItem(a_parent_node, item);
						}
					}
					break;
				case "cluster":
					CLUSTER cluster = a_template_node as CLUSTER;
					if (cluster.Rule != null)
					{
						ProcessRule(a_parent_node, cluster.Rule);
					}
					ProcessAttributes(a_parent_node, cluster);
					ITEM[] clusteritems = cluster.Items;
					if (clusteritems != null)
					{
						foreach (ITEM item in clusteritems)
						{
							ProcessItem(a_parent_node, item);
						}
					}
					break;
				// An element has no child items, and its attributes are applied before its rule.
				case "element":
					ELEMENT element = a_template_node as ELEMENT;
					ProcessAttributes(a_parent_node, element);
					if (element.Rule != null)
					{
						ProcessRule(a_parent_node, element.Rule);
					}
					break;
			}
		}
	}
}
