/*
 * Lets the user fill archetype slots in the template tree, edit and delete tree nodes, and see
 * each node painted with its constraints and template changes. A slot request queries the
 * repository with each slot's include and exclude patterns and shows the matches in
 * contextMenuTemplate, either as menu items or as a searchable combo box. A choice from either is
 * handled by a selection handler that inserts the archetype under activeSlotNode at the selected
 * node's index and sets IsDirty. Tree key presses map to delete, label edit and a simulated right
 * click. Owner drawing appends cardinality, change notes, metadata values and an annotation marker
 * to the right of each label.
 */
namespace TemplateTool
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    using DesignByContract;

    using EhrClasses;
    using EhrClasses.openEHR.Common.Generic;
    using EhrClasses.openEHR.Data_structures;
    using EhrClasses.openEHR.Data_structures.Constraints;
    using EhrClasses.openEHR.Data_types.Constraints;

    using EhrReaders.Template;

    using Lanrafen.KnowledgeTools.ArchetypeBuilder;

    using EhrReaders;

    using TemplateTool.RMAttributes;
    using ELEMENT = EhrClasses.ELEMENT;
    using ITEM = EhrClasses.ITEM;
    using ITEM_STRUCTURE = EhrClasses.openEHR.Data_structures.ITEM_STRUCTURE;

    public partial class templateDisplay : UserControl
    {
        /// <summary>
        /// Collects candidate archetypes from every slot of slotNode, removes excluded ones and
        /// shows them at formPoint in contextMenuTemplate. The selection handlers insert into
        /// activeSlotNode, not slotNode, so the choice lands in whatever node that field refers to
        /// when the user picks.
        /// </summary>
        private void SearchForArchetype(TreeEhrNode slotNode, int insertAt, Point formPoint)
        {
            // Earlier items are cleared so each request starts from an empty menu.
            contextMenuTemplate.Items.Clear();

            // With no slot available, control skips to the slot-full message at the end of the
            // method.
            if (slotNode.SlotsAvailable())
            {
                // A placeholder item is shown and repainted at once, because the repository
                // queries below run before the menu is rebuilt.
                contextMenuTemplate.Items.Add(InternationalisationText.GettingArchetypes, imageListEhrTypes.Images[75]);
                contextMenuTemplate.Show(this, formPoint);
                contextMenuTemplate.Refresh();
                List<ARCHETYPE_ID> archetypes = new List<ARCHETYPE_ID>();
                List<ARCHETYPE_ID> excludes = new List<ARCHETYPE_ID>();

                // Slots is walked as an array; includes and excludes from all slots are merged
                // into one pair of lists.
                for (int slot = 0; slot < slotNode.Slots.GetLength(0); slot++)
                {
                    // With no include patterns, a default pattern is derived from the slot class.
                    // Any class not listed below falls back to its enum name.
                    if (slotNode.Slots[slot].Constraint.Include.Count == 0)
                    {
                        List<Regex> includes = new List<Regex>();
                        string includeString = string.Empty;
                        if (slotNode.Slots[slot].Constraint.Class == CONSTRAINT_SLOT.SlotClasses.CLUSTERENTRY)
                            includeString = @"(OBSERVATION|EVALUATION|INSTRUCTION|ACTION|ADMIN_ENTRY|SECTION)";
                        else if (slotNode.Slots[slot].Constraint.Class == CONSTRAINT_SLOT.SlotClasses.CLUSTERITEM)
                            includeString = @"(OBSERVATION|EVALUATION|INSTRUCTION|ACTION|ADMIN_ENTRY)";
                        else if (slotNode.Slots[slot].Constraint.Class == CONSTRAINT_SLOT.SlotClasses.OBSERVATIONITEM)
                            includeString = @"(OBSERVATION|EVALUATION|INSTRUCTION|ACTION)";
                        else if (slotNode.Slots[slot].Constraint.Class == CONSTRAINT_SLOT.SlotClasses.ITEM)
                            includeString = @"(ITEM_SINGLE|ITEM_LIST|ITEM_TREE|ITEM_TABLE)";
                        else if (slotNode.Slots[slot].Constraint.Class == CONSTRAINT_SLOT.SlotClasses.EL0)
                            includeString = @"(CLUSTER|ELEMENT)";
                        else
                            includeString = slotNode.Slots[slot].Constraint.Class.ToString();
                        // The alternatives are wrapped as ".*(...).*" and matched without case, so
                        // they hit anywhere in an archetype ID. For class EL0 the pattern is
                        // ".*(CLUSTER|ELEMENT).*", matching any ID containing "cluster" or
                        // "element" in any case.
                        includes.Add(new Regex(string.Format(@".*{0}.*", includeString),
                                                  RegexOptions.CultureInvariant | RegexOptions.IgnoreCase));

                        archetypes.AddRange(_repository.GetArchetypeListRegEx(includes));
                    }
                    else
                    {
                        archetypes.AddRange(
                            _repository.GetArchetypeListRegEx(slotNode.Slots[slot].Constraint.Include));
                    }

                    // Exclusions are pooled across slots, so an archetype excluded by one slot is
                    // dropped even if another slot includes it.
                    excludes.AddRange(_repository.GetArchetypeListRegEx(slotNode.Slots[slot].Constraint.Exclude));
                }

                // finalList keeps the order in which the includes were found, minus anything in
                // the exclusion list.
                List<ARCHETYPE_ID> finalList = new List<ARCHETYPE_ID>();

                foreach (ARCHETYPE_ID id in archetypes)
                {
                    if (!excludes.Contains(id))
                    {
                        finalList.Add(id);
                    }
                }

                // Layout is suspended while the menu is rebuilt; each branch below resumes it.
                contextMenuTemplate.SuspendLayout();

                // Removes the placeholder item added before the queries.
                contextMenuTemplate.Items.Clear();

                // More than 20 matches go into a sorted combo box with autocomplete; 20 or fewer
                // become plain menu items. With 21 matches the user gets the combo box, with 20 a
                // list of 20 items.
                if (finalList.Count >20)
                {
                    ToolStripComboBox tscb = new ToolStripComboBox("archetypelist");
                    tscb.AutoToolTip = true;
                    tscb.AutoCompleteMode = AutoCompleteMode.Suggest;
                    tscb.AutoCompleteSource = AutoCompleteSource.ListItems;
                    tscb.Size = new Size(500, tscb.Height);
                    tscb.Sorted = true;
                    tscb.SelectionLength = 0;
                    // Return in the combo box is handled by
                    // contextMenuTemplate_ArchetypeSelected_from_TextBox, which reads
                    // SelectedItem.
                    tscb.KeyDown += contextMenuTemplate_ArchetypeSelected_from_TextBox;
                    contextMenuTemplate.Items.AddRange(new ToolStripItem[] { tscb });

                    for (int archetypeFound = 0; archetypeFound < finalList.Count; archetypeFound++)
                    {
                        tscb.Items.Add(finalList[archetypeFound]);
                    }
                    // Nothing is preselected, so Return before a choice inserts nothing, since the
                    // handler requires a selected item.
                    tscb.SelectedIndex = -1;
                    contextMenuTemplate.ResumeLayout();
                    contextMenuTemplate.Refresh();
                    // Focus goes to the combo box so the user can type at once.
                    tscb.Focus();   
                }
                else
                {
                    if (finalList.Count > 0)
                    {
                        for (int archetypeFound = 0; archetypeFound < finalList.Count; archetypeFound++)
                        {
                            // Repository results are cast to RepositoryArchetypeID to build a
                            // label of concept text plus version information.
                            string itemText = ((RepositoryArchetypeID)finalList[archetypeFound]).ConceptText + " " + ((RepositoryArchetypeID)finalList[archetypeFound]).VersionInfo;
                            ToolStripItem item = contextMenuTemplate.Items.Add(itemText, GetImageForArchetype(finalList[archetypeFound]));
                            // The Tag carries the ID string, which
                            // contextMenuTemplate_ArchetypeSelected turns back into an
                            // ARCHETYPE_ID.
                            item.Tag = finalList[archetypeFound].Value;
                        }

                        // Clicks on these items are handled by
                        // contextMenuTemplate_ArchetypeSelected.
                        contextMenuTemplate.ItemClicked += contextMenuTemplate_ArchetypeSelected;

                        contextMenuTemplate.ResumeLayout();
                        contextMenuTemplate.Refresh();
                    }
                    else
                    {
                        // When every candidate was excluded or none matched, a single message item
                        // is shown instead.
                        contextMenuTemplate.Items.Add(InternationalisationText.NoArchetypeMatchesConstraint, imageListEhrTypes.Images[81]);
                        contextMenuTemplate.ResumeLayout();
                        contextMenuTemplate.Refresh();
                    }
                }

                // Returns so the slot-full message below is not added to a built list.
                return;
            }

            // Reached only when SlotsAvailable is false.
            contextMenuTemplate.Items.Add(InternationalisationText.SlotIsFull, imageListEhrTypes.Images[81]);
            contextMenuTemplate.Show(this, formPoint);
            contextMenuTemplate.Refresh();
            return;
        }


        /// <summary>
        ///  Tests if the parent is multiple node being used just for grouping (no proper node class) that
        ///  has been set to zero or has been disabled already.
        /// </summary>
        /// <param name="selectedNode">
        /// This must be the selected node
        /// </param>
        /// <returns>
        /// true if the parent is a grouping node and can be shown to be unused (because it is 0..0 or disabled)
        /// </returns>
        private bool ParentSetToZeroOrDisabled(TreeEhrNode selectedNode)
        {
            if (selectedNode.IsArchetypeRoot()) { return false; }

            if (selectedNode.Parent == null) { return false; }

            TreeEhrNode parent = selectedNode.Parent as TreeEhrNode;
            // A parent with MaxOccurs 0, as in 0..0, counts as unused even if enabled; a disabled
            // parent counts whatever its occurrences, such as 1..*.
            if ((parent.MaxOccurs == 0) | !parent.Enabled)
            {
                return true;
            }
            return false;
        }

        #region Archetype and Template display, menus and Edit

        /// <summary>
        /// Handles a click on one of the plain archetype menu items. Items whose text is the
        /// slot-full or Add text are ignored; any other item's Tag is parsed as an archetype ID.
        /// </summary>
        private void contextMenuTemplate_ArchetypeSelected(object sender, ToolStripItemClickedEventArgs e)
        {
            Check.Require(activeSlotNode != null, "activeSlotNode must be set");

            if (e.ClickedItem.Text != InternationalisationText.SlotIsFull && e.ClickedItem.Text != InternationalisationText.Add)
            {
                ARCHETYPE_ID archetype = new ARCHETYPE_ID(e.ClickedItem.Tag.ToString());

                try
                {
                    // Occurrences are taken from the slot's constraint for this particular
                    // archetype.
                    Occurrences occurrences = GetOccurrencesForSlot(activeSlotNode, archetype.Value);

                    // The slot path loses its first character and everything from the first "["
                    // onward. For example, "/items[at0001]" becomes "items" and "/content" becomes
                    // "content".
                    string SlotPath = this.activeSlotNode.SlotPath;
                    int predicateStart = SlotPath.IndexOf("[");
                    if (predicateStart > -1)
                    {
                        SlotPath = SlotPath.Substring(1, predicateStart - 1);
                    }
                    else
                    {
                        SlotPath = SlotPath.Substring(1);
                    }

                    // The archetype is inserted into activeSlotNode's children at the index of the
                    // currently selected tree node. The returned index selects the new child, and
                    // the template is marked dirty.
                    int index = AddArchetype(archetype, activeSlotNode.Nodes, this.tvTemplate.SelectedNode.Index, occurrences, SlotPath, false);
                    tvTemplate.SelectedNode = activeSlotNode.Nodes[index];
                    IsDirty = true;
                }
                catch (Exception ex)
                {
                    // Any failure while loading or inserting is shown with the archetype ID and
                    // the exception message.
                    MessageBox.Show(
                        string.Format(
                            InternationalisationText.ErrorLoading,
                            archetype.Value,
                            ex.Message),
                        InternationalisationText.OceanTemplateDesigner,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Handles keys in the combo box used for long archetype lists; only Return acts, and the
        /// menu is hidden before inserting.
        /// </summary>
        private void contextMenuTemplate_ArchetypeSelected_from_TextBox(object sender, KeyEventArgs e)
        {
            Check.Require(activeSlotNode != null, "activeSlotNode must be set");

            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    this.contextMenuTemplate.Hide();

                    // The selected item must be a valid archetype ID before anything is inserted.
                    if ((sender as ToolStripComboBox).SelectedItem != null && ARCHETYPE_ID.IsValid(((ARCHETYPE_ID)(sender as ToolStripComboBox).SelectedItem).Value))
                    {
                        ARCHETYPE_ID archetype = new ARCHETYPE_ID(((ARCHETYPE_ID)(sender as ToolStripComboBox).SelectedItem).Value);
                        Occurrences occurrences = GetOccurrencesForSlot(activeSlotNode, archetype.Value);

                        // Same path trimming as the click handler: the leading character and any
                        // predicate from "[" are removed.
                        string SlotPath = this.activeSlotNode.SlotPath;
                        int predicateStart = SlotPath.IndexOf("[");
                        if (predicateStart > -1)
                        {
                            SlotPath = SlotPath.Substring(1, predicateStart - 1);
                        }
                        else
                        {
                            SlotPath = SlotPath.Substring(1);
                        }

                        int index = AddArchetype(archetype, activeSlotNode.Nodes, this.tvTemplate.SelectedNode.Index, occurrences, SlotPath, false);
                        // An index of -1 means nothing was inserted, so the selection and the
                        // dirty flag stay unchanged.
                        if (index > -1)
                        {
                            tvTemplate.SelectedNode = activeSlotNode.Nodes[index];
                            IsDirty = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error format's first placeholder receives the exception message and the
                // second an empty string.
                MessageBox.Show(String.Format(
                                  InternationalisationText.ErrorLoading,
                                  ex.Message, ""),
                                InternationalisationText.OceanTemplateDesigner,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return;
            }
        }

        #endregion

        /// <summary>
        /// Maps tree keys to commands: Delete removes, F2 renames and Shift+F10 opens the context
        /// menu. Letters typed with no modifier are swallowed, so they produce no key press in the
        /// tree; letters with Shift or Ctrl pass through.
        /// </summary>
        private void tvTemplate_KeyDown(object sender, KeyEventArgs e)
        {
            TreeEhrNode node = tvTemplate.SelectedNode as TreeEhrNode;
            if (node == null) { return; }

            if (e.KeyCode == Keys.Delete)
            {
                DeleteNode(node);
            }
            else if (e.KeyCode == Keys.F2)
            {
                EditNode(node);
            }
            else if (e.Modifiers == Keys.Shift && e.KeyCode == Keys.F10)
            {
                DisplayContextMenu(node);
            }
            else if (e.Modifiers == Keys.None && e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z)
            {
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Opens the context menu from the keyboard by faking a single right-button mouse-up at the
        /// centre of the node's bounds. For example, bounds X=40, Width=100, Y=20, Height=16 give
        /// the point (90, 28).
        /// </summary>
        private void DisplayContextMenu(TreeEhrNode node)
        {
            int x = node.Bounds.X + node.Bounds.Width / 2;
            int y = node.Bounds.Y + node.Bounds.Height / 2;
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Right, 1, x, y, 0);
            tvTemplate_MouseUp(this, e);
        }

        /// <summary>
        /// Editing starts only when the tree allows label edits; otherwise F2 does nothing.
        /// </summary>
        private void EditNode(TreeEhrNode node)
        {
            if (this.tvTemplate.LabelEdit)
            {
                node.BeginEdit();
            }
        }

        /// <summary>
        /// Only nodes whose model object is archetyped, or nodes that are clones, can be deleted,
        /// and only after the user confirms with OK. Other nodes are left untouched without a
        /// message.
        /// </summary>
        private void DeleteNode(TreeEhrNode node)
        {
            Check.Require(node != null, "Error, tree node expected.");

            if (node.EhrObject != null && (node.EhrObject.IsArchetyped || node.IsCloned()))
            {
                if (
                    MessageBox.Show(
                        string.Format(
                            InternationalisationText.RemoveArchetype, node.Text),
                        InternationalisationText.OceanTemplateDesigner,
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Question) == DialogResult.OK
                    )
                {
                    // The node's annotations go with it, once the removal is confirmed.
                    tvTemplate.DeleteAnnotations(node);
                    // Removes the node from the model where needed, then from the tree, before the
                    // template is marked dirty.
                    RemoveNode(node);
                    IsDirty = true;
                    AllowDrop = true;
                }
            }
        }

        /// <summary>
        /// Owner-draws a tree node. The label comes first, then further strings are laid out left
        /// to right after it: cardinality, a modified-label marker, a summary of template changes,
        /// the metadata value and an annotation image.
        /// </summary>
        private void tvTemplate_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            string metaData = "";
            TreeEhrNode ehrNode = e.Node as TreeEhrNode;

            // A node whose bounds sit at the origin is not drawn.
            if (e.Node.Bounds.Left == 0 && e.Node.Bounds.Top == 0) return;

            Rectangle rect = e.Node.Bounds;
            // The node's own font is used if set, otherwise the tree's font; nodeFont keeps this
            // plain font for the metadata value even after font is made bold below.
            Font font = e.Node.NodeFont ?? ((TreeView)sender).Font;
            Font nodeFont = font;

            // Name and Purpose metadata rows show the template's name and purpose; both the
            // localised label and the English label are recognised.
            if (ehrNode.EhrNodeType == TreeEhrNode.EhrType.MetaData)
            {
                try
                {
                    if (ehrNode.Text == InternationalisationText.Name || ehrNode.Text == "Name")
                    {
                        metaData = Template.name;
                    }
                    else if (ehrNode.Text == InternationalisationText.Purpose || ehrNode.Text == "Purpose")
                    {
                        if (Template.description != null && Template.description.details != null && Template.description.details.purpose != null)
                        {
                            metaData = Template.description.details.purpose;
                        }
                    }
                }
                catch
                {
                    // Do nothing, catch exception if null has been set as a value.
                }
            }

            // Annotation text uses an italic font at 90% of the base size, for example 9 pt for a
            // 10 pt tree font.
            Font annotationFont = new Font(font.FontFamily, (float)(font.SizeInPoints * 0.9), FontStyle.Italic);
            Font boldFont = new Font(font, FontStyle.Bold);

            // Archetype roots and template roots draw their labels in bold.
            if (ehrNode.IsArchetypeRoot() || ehrNode.IsTemplateRoot())
            {
                font = new Font(font, FontStyle.Bold);
            }

            // The rectangle is widened to the measured label width plus one pixel, so the
            // highlight covers a bold label and the later strings start after it.
            SizeF extent = e.Graphics.MeasureString(ehrNode.Text, font);
            if (rect.Width < ((int)extent.Width + 1))
            {
                rect.Width = (int)extent.Width + 1;
            }

            if ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, rect);
                ControlPaint.DrawFocusRectangle(e.Graphics, rect, SystemColors.HighlightText, SystemColors.Highlight);

                // Nodes with a maximum of 0, and orphan nodes, are drawn grey with nothing
                // appended; nodes from a referenced template also stop after their label.
                if ((ehrNode.HasMaxOccurs && ehrNode.MaxOccurs == 0) || ehrNode.State == TreeEhrNode.NodeState.Orphan)
                {
                    e.Graphics.DrawString(e.Node.Text, font, SystemBrushes.GrayText, Rectangle.Inflate(rect, 2, 0));
                    return;
                }
                else if (ehrNode.State == TreeEhrNode.NodeState.FromTemplate)
                {
                    e.Graphics.DrawString(e.Node.Text, font, SystemBrushes.HighlightText, Rectangle.Inflate(rect, 2, 0));
                    return;
                }
                else
                {
                    e.Graphics.DrawString(e.Node.Text, font, SystemBrushes.HighlightText, Rectangle.Inflate(rect, 2, 0));
                }
            }
            else
            {
                // First draw node name.
                e.Graphics.FillRectangle(SystemBrushes.Window, rect);
                // Unselected nodes follow the same early exits, and template roots are blue and
                // stop too. Metadata rows are blue but continue so their value is drawn.
                if ((ehrNode.HasMaxOccurs && ehrNode.MaxOccurs == 0) || ehrNode.State == TreeEhrNode.NodeState.Orphan)
                {
                    e.Graphics.DrawString(e.Node.Text, font, SystemBrushes.GrayText, Rectangle.Inflate(rect, 2, 0));
                    return;
                }
                else if (ehrNode.State == TreeEhrNode.NodeState.FromTemplate || ehrNode.IsTemplateRoot())
                {
                    e.Graphics.DrawString(e.Node.Text, font, Brushes.Blue, Rectangle.Inflate(rect, 2, 0));
                    return;
                }
                else if (ehrNode.EhrNodeType == TreeEhrNode.EhrType.MetaData)
                {
                    e.Graphics.DrawString(e.Node.Text, font, Brushes.Blue, Rectangle.Inflate(rect, 2, 0));
                }
                else
                {
                    e.Graphics.DrawString(e.Node.Text, font, SystemBrushes.WindowText, Rectangle.Inflate(rect, 2, 0));
                }
            }

            // offset grows with each appended string so the next one is placed further right.
            int offset = 0;

            // Display cardinality summary, after MetaData section because text falls outside bounds of tree view otherwise
            if (showCardinalityConstraint && !(ehrNode.EhrNodeType == TreeEhrNode.EhrType.MetaData) && !ehrNode.IsSlot())
            {
                DrawNodeString(ref rect, ehrNode.BuildConstraintString(false), font, e.Graphics, Brushes.Gray, ref offset);
            }

            // The change summary is built lazily, so it stays null when the node is neither hidden
            // nor updated.
            StringBuilder sb = null;
            if (ehrNode.HideOnForm)
            {
                sb = new StringBuilder();
                sb.AppendFormat("{0}{1}", separator, InternationalisationText.Hidden);
            }

            // A reference-model attribute node with a changed label shows the modified marker
            // followed by the new label.
            RMAttributeNode ehrAttributeNode = e.Node as RMAttributeNode;
            if (ehrAttributeNode != null && ehrAttributeNode.LabelModified)
            {
                DrawNodeString(ref rect, InternationalisationText.SymbolModified, boldFont, e.Graphics, Brushes.Black, ref offset);
                DrawNodeString(ref rect, ehrAttributeNode.ModifiedLabel, annotationFont, e.Graphics, Brushes.Gray, ref offset);
            }

            if (ehrNode.Updated)
            {
                DrawNodeString(ref rect, InternationalisationText.SymbolModified, boldFont, e.Graphics, Brushes.Black, ref offset);

                if (sb == null)
                {
                    sb = new StringBuilder();
                }

                // BuildConstraintString(true) fills the first placeholder, and
                // BuildConstraintString(false), the same form as the cardinality text, fills the
                // second.
                if (ehrNode.UpdatedOccurrences())
                {
                    sb.AppendFormat(separator + InternationalisationText.AtoB, ehrNode.BuildConstraintString(true),
                                    ehrNode.BuildConstraintString(false));
                }

                // The detailed change notes below are gathered only for reference-model attribute
                // nodes.
                if (ehrNode.EhrNodeType == TreeEhrNode.EhrType.RMAttribute)
                {
                    if (ehrNode.ItemName != "")
                    {
                        sb.AppendFormat(separator + InternationalisationText.NodeNameChange, ehrNode.EhrObject.Meaning);
                    }

                    if (ehrNode.HasNameValuesChanged())
                    {
                        sb.Append(separator + InternationalisationText.NameConstraintNarrowed);
                    }

                    if (ehrNode.NameConstraintQueryFromTemplate)
                    {
                        sb.AppendFormat(separator + InternationalisationText.NameTerminologyConstraintAdded, ehrNode.NameConstraintQueryID, ehrNode.NameConstraintTerminologyID);
                    }

                    if (ehrNode.IsCloned())
                    {
                        sb.Append(separator + InternationalisationText.Clone);
                    }

                    if (ehrNode.HasCondition())
                    {
                        sb.AppendFormat("{0}{1} ({2})", separator, InternationalisationText.Conditional, ConvertConstraintToString.ConditionalConstraint(ehrNode.Condition));
                    }

                    // Dispatch is on the exact runtime type name of the model object, so any type
                    // name not listed adds no type-specific notes.
                    switch (ehrNode.EhrObject.GetType().Name)
                    {
                        case "EVENT":
                        case "POINT_EVENT":
                        case "INTERVAL_EVENT":
                            if (ehrNode.HasTemplateEventConstraint())
                            {
                                sb.AppendFormat("{0}{1} ({2})", separator, InternationalisationText.EventDetailsChanged, ConvertConstraintToString.EventConstraint(ehrNode.EventConstraint));
                            }
                            break;
                        case "ELEMENT":
                            if (ehrNode.Value != "")
                            {
                                sb.AppendFormat(separator + InternationalisationText.DefaultValue, ehrNode.Value);
                            }

                            if (ehrNode.DataConstraintQueryFromTemplate)
                            {
                                sb.AppendFormat(separator + InternationalisationText.ValueTerminologyConstraintAdded, ehrNode.DataConstraintTerminologyID, ehrNode.DataConstraintQueryID);
                            }

                            if (ehrNode.HasTemplateUnitsChanged())
                            {
                                sb.Append(separator + InternationalisationText.ValueQuantityConstraintNarrowed);
                            }

                            if (ehrNode.HasTemplateNumericRangeChanged())
                            {
                                sb.Append(separator + InternationalisationText.ValueConstraintNarrowed);
                            }

                            // When the value is not limited to the list, the note depends on
                            // whether the data constraint is a parsable one.
                            if (!ehrNode.LimitTextToList)
                            {
                                ELEMENT element = ehrNode.EhrObject as ELEMENT;
                                Check.Require(element != null, "element nust not be null");
                                if (element.DataValue.DataConstraint is CONSTRAINT_PARSABLE)
                                {
                                    sb.Append(separator + InternationalisationText.ValueFormalismNotLimitedToList);
                                }
                                else
                                {
                                    sb.Append(separator + InternationalisationText.ValueNotLimitedToList);
                                }
                            }

                            if (ehrNode.HasTemplateValuesChanged())
                            {
                                ELEMENT element = ehrNode.EhrObject as ELEMENT;
                                Check.Require(element != null, "element nust not be null");
                                if (element.DataValue.DataConstraint is CONSTRAINT_PARSABLE)
                                {
                                    sb.Append(separator + InternationalisationText.FormalismChanged);
                                }
                                else
                                {
                                    sb.Append(separator + InternationalisationText.ValuesChanged);
                                }
                            }

                            if (!ehrNode.AllowTerminologyLookUp)
                            {
                                sb.Append(separator + InternationalisationText.NoTerminologyAccess);
                            }

                            if (ehrNode.HasTemplateNullFlavours())
                            {
                                sb.Append(separator + InternationalisationText.NullFlavour);
                            }

                            if (ehrNode.HasAllowedTypes())
                            {
                                sb.AppendFormat("{0}{1}", separator, InternationalisationText.TypesSet);
                                // For a single allowed type, the last character of the TypesSet
                                // text just appended is removed and "=type)" is added in its
                                // place. This relies on TypesSet ending with a closing character.
                                if (ehrNode.SingleDataType())
                                {
                                    sb.Remove(sb.Length - 1, 1);
                                    sb.AppendFormat("={0})", ehrNode.TemplateDataValueTyped.DataConstraint.ConstraintTypeAsString());
                                }
                            }
                            break;
                        case "INSTRUCTION":
                        case "EVALUATION":
                        case "ACTION":
                        case "OBSERVATION":
                            if (ehrNode.HasTemplateDataSubjects())
                            {
                                sb.Append(separator + InternationalisationText.DataSubject);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // The summary is drawn only if something was appended; a node that is only hidden
            // still shows the Hidden note.
            if (sb != null)
            {
                string modifiedString = sb.ToString();
                if (!string.IsNullOrEmpty(modifiedString))
                {
                    DrawNodeString(ref rect, modifiedString, annotationFont, e.Graphics, Brushes.Gray, ref offset);
                }
            }

            // The metadata value is drawn with the plain, unbolded font.
            if (ehrNode.EhrNodeType == TreeEhrNode.EhrType.MetaData)
            {
                DrawNodeString(ref rect, metaData, nodeFont, e.Graphics, Brushes.Sienna, ref offset);
            }

            // Check for annotation to display
            if (!String.IsNullOrEmpty(ehrNode.Annotation) || tvTemplate.ResourceAnnotations.HasAnnotation(ehrNode))
            {
                // The annotation image is placed after all drawn strings, with the same 10-pixel
                // gap rule as DrawNodeString, and made 4 pixels narrower than the image.
                Rectangle noteMarkerRectangle = rect;
                noteMarkerRectangle.Offset(rect.Width + offset + 10, 0);
                noteMarkerRectangle.Width = imageListEhrTypes.Images[82].Width - 4;
                offset += noteMarkerRectangle.Size.Width;
                e.Graphics.DrawImageUnscaled(imageListEhrTypes.Images[82], noteMarkerRectangle);
            }
        }

        /// <summary>
        /// Draws one string to the right of bounds, then adds its width to offset; bounds itself is
        /// not changed. With bounds width 80, offset 0 and a string measuring 40.3, it is drawn at
        /// X+90 with width 41 and offset becomes 41. The next string then starts at X+131, right
        /// where the first ended, so only the first string gets the 10-pixel gap.
        /// </summary>
        private void DrawNodeString(ref Rectangle bounds, string modifiedString, Font aFont, Graphics g, Brush aBrush, ref int offset)
        {
            Rectangle boundsModified = bounds;
            boundsModified.Offset(bounds.Width + offset + 10, 0);
            boundsModified.Width = ((int)g.MeasureString(modifiedString, aFont).Width + 1);
            offset = offset + boundsModified.Size.Width;
            g.DrawString(modifiedString, aFont, aBrush, Rectangle.Inflate(boundsModified, 2, 0));
        }

        private void deleteArchetypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeEhrNode node = tvTemplate.SelectedNode as TreeEhrNode;
            // Uses the same archetyped-or-cloned test as DeleteNode before delegating to it.
            if (node != null && (node.EhrObject.IsArchetyped || node.IsCloned()))
            {
                DeleteNode(node);
            }
        }

        /// <summary>
        /// Detaches a node in three places. For a clone, its model object is removed from its
        /// parent's item list; it is then dropped from its cloned parent's children list; finally
        /// it leaves the tree. Non-cloned nodes only leave the tree and any clone list.
        /// </summary>
        private void RemoveNode(TreeEhrNode a_node)
        {
            if (a_node.IsCloned() && a_node.EhrObject != null)
            {
                // The runtime type name chooses which kind of container the parent is cast to:
                // items, item structures or content items.
                switch (a_node.EhrObject.GetType().Name)
                {
                    case "CLUSTER":
                    case "ELEMENT":
                        EhrList<ITEM> items = ((iContainer<ITEM>)((PathedObject)a_node.EhrObject).Parent).Items;
                        items.RemoveItem(a_node.EhrObject as ITEM);
                        break;
                    case "ITEM_TABLE":
                    case "ITEM_LIST":
                    case "ITEM_TREE":
                    case "ITEM_SINGLE":
                        EhrList<ITEM_STRUCTURE> itemStructures = ((iContainer<ITEM_STRUCTURE>)((PathedObject)a_node.EhrObject).Parent).Items;
                        itemStructures.RemoveItem(a_node.EhrObject as ITEM_STRUCTURE);
                        break;
                    case "ADMIN_ENTRY":
                    case "OBSERVATION":
                    case "EVALUATION":
                    case "INSTRUCTION":
                    case "ACTION":
                    case "SECTION":
                        EhrList<CONTENT_ITEM> contentItems = ((iContainer<CONTENT_ITEM>)((PathedObject)a_node.EhrObject).Parent).Items;
                        contentItems.RemoveItem(a_node.EhrObject as CONTENT_ITEM);
                        break;
                    default:
                        break;
                }
            }

            // Keeps the original node's list of clones in step with the tree.
            if (a_node.ClonedParent != null)
            {
                a_node.ClonedParent.ClonedChildren.Remove(a_node);
            }
            a_node.Remove();
        }
        /// <summary>
        /// Replaces the selected node with the remote source template from that is added as a reference model in the template that was node of.
        /// </summary>
        private void releaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeEhrNode node = tvTemplate.SelectedNode as TreeEhrNode;
            if (node != null)
            {
                Check.Require(
                    node.TemplateId != null && node.TemplateId != String.Empty,
                    "Must have template ID");
                // If no template is found for the node's template ID, nothing changes.
                TEMPLATE releaseTemplate = GetTemplateFromId(node.TemplateId, null);
                if (releaseTemplate != null)
                {
                    try
                    {
                        // The wait cursor and BeginUpdate are undone in the finally block even if
                        // loading the template throws.
                        this.Cursor = Cursors.WaitCursor;
                        this.tvTemplate.BeginUpdate();
                        // The parent collection, index, parent paths and current occurrences are
                        // captured before node.Remove detaches the node.
                        TreeNodeCollection parent = node.Parent.Nodes;
                        int index = node.Index;
                        TreeEhrNode nodeParent = node.Parent as TreeEhrNode;
                        string parentPathPrefix = RemoveLastPredicate(nodeParent.PathPrefix);
                        string parentTemplatePath = RemoveLastPredicate(nodeParent.TemplatePath);
                        // Occurrences are rebuilt from the node's current constraint string, so
                        // the replacement keeps the node's cardinality.
                        Occurrences occurrences = new Occurrences(node.BuildConstraintString(false));
                        node.Remove();
                        // The template is inserted at the old node's index, so it takes that
                        // node's place among its siblings.
                        TreeEhrNode child = AddTemplate(releaseTemplate, parent, index, parentPathPrefix, false, occurrences, false);

                        // The released template's annotations and view constraints are merged
                        // under the parent's template path, with its last predicate removed.
                        if (releaseTemplate.annotations != null && releaseTemplate.annotations.Length > 0)
                        {
                            this.tvTemplate.ResourceAnnotations.AddAnnotations(parentTemplatePath, releaseTemplate.annotations, false);
                        }

                        if (releaseTemplate.view != null && releaseTemplate.view.Length > 0)
                        {
                            this.tvTemplate.ViewConstraints.AddConstraints(parentTemplatePath, releaseTemplate.view, false);
                        }
                        this.tvTemplate.SelectedNode = child;
                    }
                    finally
                    {
                        this.tvTemplate.EndUpdate();
                        this.Cursor = Cursors.Default;
                    }
                }
            }
        }
   }
}
