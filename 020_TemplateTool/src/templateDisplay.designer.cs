#region Using directives

using System;
using System.Data;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using System.Collections.Generic;
using DesignByContract;
using EhrClasses;
using EhrClasses.openEHR;
using EhrClasses.openEHR.Common;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures.Constraints;
using Microsoft.Win32;
using EhrReaders.Template;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;

#endregion


namespace TemplateTool
{
    public partial class templateDisplay
    {
        private void HighLightValidSlots(DragEventArgs e)
        {
            List<TreeEhrNode> slots = GetSlotNodes();
            string archetypeID;

            TreeEhrNode ehrNode = null;

            if (e.Data.GetDataPresent(typeof(TreeEhrNode)))
            {
                ehrNode = e.Data.GetData(typeof(TreeEhrNode)) as TreeEhrNode;
                archetypeID = ehrNode.EhrObject.ArchetypeID.ToString();
            }
            else
            {
                archetypeID = GetArchetypeIDfromDragEvents(e);
            }

            foreach (TreeEhrNode slotNode in slots)
            {
                if (ehrNode == null || !IsParentNode(ehrNode, slotNode))
                {
                    if (slotNode.HasIncludedSlotForArchetype(archetypeID))
                    {
                        slotNode.ImageKey = "archetype_slot_green.png";
                        slotNode.SelectedImageKey = "archetype_slot_green.png";
                    }
                    else
                        if (slotNode.HasSlotForArchetype(archetypeID))
                        {
                            slotNode.ImageKey = "archetype_slot_dark.png";
                            slotNode.SelectedImageKey = "archetype_slot_dark.png";
                        }
                        else
                        {
                            slotNode.ImageKey = "archetype_slot_grey.png";
                            slotNode.SelectedImageKey = "archetype_slot_grey.png";
                        }
                }
                else
                {
                    slotNode.ImageKey = "archetype_slot_grey.png";
                    slotNode.SelectedImageKey = "archetype_slot_grey.png";
                }
            }

        }

        private void UnHighLightValidSlots()
        {
            List<TreeEhrNode> slots = GetSlotNodes();

            foreach (TreeEhrNode slotNode in slots)
            {
                slotNode.ImageKey = "archetype_slot.png";
                slotNode.SelectedImageKey = "archetype_slot.png";
            }
        }

        private string GetArchetypeIDfromDragEvents(DragEventArgs e)
        {
            string archetypeID = "";
            if (e.Data.GetDataPresent(typeof(TreeEhrNode)))
            {
                TreeEhrNode ehrNode = e.Data.GetData(typeof(TreeEhrNode)) as TreeEhrNode;
                archetypeID = ehrNode.EhrObject.ArchetypeID.ToString();
            }
            else if (e.Data.GetDataPresent(typeof(string)))
            {
                archetypeID = e.Data.GetData(typeof(string)) as string;
            }
            else if (e.Data.GetDataPresent(typeof(RepositoryArchetypeID)))
            {
                //From treeview
                RepositoryArchetypeID archId = e.Data.GetData(typeof(RepositoryArchetypeID)) as RepositoryArchetypeID;
                archetypeID = archId.Value;


            }
            else if (e.Data.GetDataPresent(typeof(RepositoryTemplateID)))
            {
                RepositoryTemplateID archId = e.Data.GetData(typeof(RepositoryTemplateID)) as RepositoryTemplateID;
                archetypeID = archId.RootArchetypeID.ToString();
            }
            else if (e.Data.GetDataPresent("FileNameW"))
            {
                //From explorer
                string fileName = System.IO.Path.GetFileName(((string[])e.Data.GetData("FileNameW"))[0]);
                archetypeID = Path.GetFileNameWithoutExtension(fileName);
            }
            return archetypeID;
        }

        private List<TreeEhrNode> GetSlotNodes()
        {
            List<TreeEhrNode> allSlots = new List<TreeEhrNode>();

            foreach (TreeEhrNode childNode in tvTemplate.Nodes)
            {
                iterateSlots(allSlots, childNode);
            }
            return allSlots;
        }

        private void iterateSlots(List<TreeEhrNode> allSlots, TreeEhrNode currentNode)
        {
            for (int i = 0; i < currentNode.Nodes.Count; i++)
            {
                if (((TreeEhrNode)currentNode.Nodes[i]).IsSlot())
                    allSlots.Add((TreeEhrNode)currentNode.Nodes[i]);
                if (currentNode.Nodes[i].Nodes.Count != 0)
                    iterateSlots(allSlots, (TreeEhrNode)currentNode.Nodes[i]);
            }
        }


        #region Drag/Drop
        #region Properties
        public override bool AllowDrop
        {
            get
            {
                return tvTemplate.AllowDrop;
            }
            set
            {
                tvTemplate.AllowDrop = value;
            }
        }
        #endregion

        private void tvTemplate_DragDrop(object sender, DragEventArgs e)
        {
            TreeNodeCollection nodes;
            TreeEhrNode ehrNode = (TreeEhrNode)tvTemplate.GetNodeAt(tvTemplate.PointToClient(new Point(e.X, e.Y)));
            TreeEhrNode slotNode = null;
            int insertIndex = -1;
            string insertSlotPath = "";
            Occurrences insertOccurrences = new Occurrences("0..*");
            string nodePath = "";

            //Reset colours of Slots so that none are highlighted now
            UnHighLightValidSlots();
            HideDragStatusLabel();

            if (ehrNode != null || tvTemplate.GetNodeCount(false) >= 2)
            {
                //Check to see if the node being dragged is compatible with the slot it is being dropped into
                if (!ValidDropNode(ehrNode, e)) return;
            }

            if (ehrNode != null)
            {
                if (ehrNode.EhrNodeType == TreeEhrNode.EhrType.Slot)
                {
                    slotNode = ehrNode;
                }
                else
                {
                    slotNode = (TreeEhrNode)ehrNode.Parent;
                    insertIndex = ehrNode.Index;
                }

                nodePath = slotNode.ArchetypePath();

                nodes = slotNode.Nodes;

                string insertPath = slotNode.SlotPath;
                int pos = insertPath.IndexOf("[");
                if (pos > -1)
                    insertPath = insertPath.Substring(1, pos - 1);
                else
                    insertPath = insertPath.Substring(1);

                insertSlotPath = insertPath;
            }
            else
            {
                nodes = tvTemplate.Nodes;
                insertOccurrences.SetFromString("1..1");
            }

            this.Focus();

            if (e.Data.GetDataPresent(typeof(TreeEhrNode)) && ehrNode != null)
            {
                TreeEhrNode dragEhrNode = e.Data.GetData(typeof(TreeEhrNode)) as TreeEhrNode;

                if (ehrNode != dragEhrNode)
                {
                    dragEhrNode.Remove();
                    if (insertIndex < 0)
                        nodes.Add(dragEhrNode);
                    else
                        nodes.Insert(insertIndex, dragEhrNode);
                    tvTemplate.SelectedNode = dragEhrNode;
                    dragEhrNode.EnsureVisible();

                    IsDirty = true;
                }
            }
            else if (e.Data.GetDataPresent("FileNameW"))
            {
                string fileName = System.IO.Path.GetFileName(((string[])e.Data.GetData("FileNameW"))[0]);
                if (ARCHETYPE_ID.IsValid(Path.GetFileNameWithoutExtension(fileName)) && Path.GetExtension(fileName) == ".adl")
                {
                    ARCHETYPE_ID newId = new ARCHETYPE_ID(Path.GetFileNameWithoutExtension(fileName));
                    if (slotNode != null)
                        insertOccurrences = GetOccurrencesForSlot(slotNode, newId.Value);
                    AddArchetype(newId, nodes, insertIndex, insertOccurrences, insertSlotPath, false);
                    IsDirty = true;
                }
                else if (Path.GetExtension(fileName) == ".oet")
                {
                    TEMPLATE newTemplate = GetTemplateFromFile(fileName);
                    if (newTemplate!=null && ValidateIntegrity(newTemplate.integrity_checks) != DialogResult.No)
                    {
                        try
                        {
                            Cursor = Cursors.WaitCursor;
                            tvTemplate.BeginUpdate();
                            if (slotNode != null)
                                insertOccurrences = GetOccurrencesForSlot(slotNode, newTemplate.definition.archetype_id);

                            //If there is a current selection then insert it, otherwise replace entire template
                            if (ehrNode != null)
                                AddTemplate(newTemplate, nodes, insertIndex, nodePath, true, insertOccurrences, false);
                            else
                                Template = newTemplate;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(string.Format("{0}: {1}", InternationalisationText.ErrorLoading, ex.Message), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        finally
                        {
                            tvTemplate.EndUpdate();
                            Cursor = Cursors.Default;
                        }
                        IsDirty = true;
                    }
                }
                else
                {
                    MessageBox.Show(string.Format(InternationalisationText.ErrorInvalidID, fileName), InternationalisationText.OceanTemplateDesigner);
                }
            }
            else if (e.Data.GetDataPresent(typeof(RepositoryTemplateID)))
            {
                RepositoryTemplateID archId = e.Data.GetData(typeof(RepositoryTemplateID)) as RepositoryTemplateID;

                TEMPLATE newTemplate = GetTemplateFromId(archId.GUID.ToString(), null);
                if(newTemplate!=null && ValidateIntegrity(newTemplate.integrity_checks) != DialogResult.No)
                {
                    if (ehrNode != null)
                    {
                        try
                        {
                            Cursor = Cursors.WaitCursor;
                            tvTemplate.BeginUpdate();
                            if (slotNode != null)
                                insertOccurrences = GetOccurrencesForSlot(slotNode, newTemplate.definition.archetype_id);
                            AddTemplate(newTemplate, nodes, insertIndex, insertSlotPath, true, insertOccurrences, false);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(string.Format(InternationalisationText.ErrorLoading, ex.Message, ""), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        finally
                        {
                            tvTemplate.EndUpdate();
                            Cursor = Cursors.Default;
                        }
                    }
                    else
                    {
                        Template = newTemplate;
                    }
                    IsDirty = true;
                }
            }
            else if (e.Data.GetDataPresent(typeof(RepositoryArchetypeID)))
            {
                //Drag from treeview
                RepositoryArchetypeID archId = e.Data.GetData(typeof(RepositoryArchetypeID)) as RepositoryArchetypeID;
              
                DialogResult result = DialogResult.Yes;
                if (this.Repository.UseIntegrityChecks)
                {

                    if (!archId.HasValidatedDigest)
                    {
                        //archetype hasn't been opened yet so need to create archetype to get digest
                        Repository.OpenArchetype(archId);
                    }
                    
                    if(!archId.IsDigestValid)
                    {
                        result = MessageBox.Show("Archetype checksum does not match content.\r\n\r\nDo you want to continue?", "Archetype checksum mismatch", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }

                }
                
                if(result!=DialogResult.No)
                {
                    if (slotNode != null)
                        insertOccurrences = GetOccurrencesForSlot(slotNode, archId.Value);
                    insertIndex = AddArchetype(archId, nodes, insertIndex, insertOccurrences, insertSlotPath, false);
                    nodes[insertIndex].EnsureVisible();

                    IsDirty = true;
                }

                
            }
            else
            {
                //Drag from HubTab
                string val = e.Data.GetData(typeof(string)) as string;
                if (val == null)
                    return;
                if (val.EndsWith(".adl") | val.EndsWith(".xml"))
                    val = val.Substring(0, val.LastIndexOf("."));

                if (!ARCHETYPE_ID.IsValid(val))
                {
                    MessageBox.Show(string.Format(InternationalisationText.ErrorInvalidID, val), InternationalisationText.OceanTemplateDesigner);
                    return;
                }

                ARCHETYPE_ID newId = new ARCHETYPE_ID(val);
                if (slotNode != null)
                    insertOccurrences = GetOccurrencesForSlot(slotNode, newId.Value);
                insertIndex = AddArchetype(newId, nodes, insertIndex, insertOccurrences, insertSlotPath, false);
                nodes[insertIndex].EnsureVisible();
                IsDirty = true;
            }
        }


        private Occurrences GetOccurrencesForSlot(TreeEhrNode slotNode, string archetypeID)
        {
            Check.Require(slotNode.IsSlot(), "Insert node must be a slot!");

            Occurrences slotOccurrences = new Occurrences("0..*");

            foreach (iSlot slot in slotNode.Slots)
            {
                if (slot.AllowedArchetype(archetypeID) && slot.Occurrences != null)
                {
                    slotOccurrences = slot.Occurrences;
                    break;
                }
            }
            return slotOccurrences;
        }

        private void tvTemplate_DragOver(object sender, DragEventArgs e)
        {
            TreeEhrNode ehrNode = (TreeEhrNode)tvTemplate.GetNodeAt(tvTemplate.PointToClient(new Point(e.X, e.Y)));
            HideDragStatusLabel();

            //Check to see if the node being dragged is compatible with the slot it is being dropped into
            if (ehrNode != null && ehrNode.IsSlot())
            {
                if (ValidDropNode(ehrNode, e))
                {
                    if (!ehrNode.SlotsAvailable())
                    {
                        toolStripDragStatusLabel.Text = InternationalisationText.SlotIsFull;
                        ShowDragStatusLabel();
                    }
                }
                else
                {
                    string archetypeID = GetArchetypeIDfromDragEvents(e);
                    toolStripDragStatusLabel.Text = string.Format(InternationalisationText.ArchetypeDoesntMatchConstraint, archetypeID);
                    ShowDragStatusLabel();
                }
            }
        }

        /// <summary>
        /// Archetypes, templates, template nodes and files dragged over the tree are copied in
        /// when dropped; anything else is refused.
        /// </summary>
        private void tvTemplate_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeEhrNode)) || e.Data.GetDataPresent(typeof(string))
                || e.Data.GetDataPresent(typeof(RepositoryArchetypeID)) || e.Data.GetDataPresent(typeof(RepositoryTemplateID))
                || e.Data.GetDataPresent("FileNameW"))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void OnBeginDrag(object sender, ItemDragEventArgs e)
        {
            if (beginDrag != null)
            {
                beginDrag(sender, e);
            }
        }

        /// <summary>
        /// Whether the node is the other node or one of its ancestors, so that a node is not
        /// dropped into itself.
        /// </summary>
        private static bool IsParentNode(TreeNode node, TreeNode other)
        {
            for (TreeNode current = other; current != null; current = current.Parent)
            {
                if (current == node)
                {
                    return true;
                }
            }
            return false;
        }

        private void ShowDragStatusLabel()
        {
            Program.templateDesigner.statusStrip1.Items.Add(toolStripDragStatusLabel);
        }

        private void HideDragStatusLabel()
        {
            if (Program.templateDesigner.statusStrip1.Items.Contains(toolStripDragStatusLabel))
            {
                Program.templateDesigner.statusStrip1.Items.Remove(toolStripDragStatusLabel);
            }
        }

        /// <summary>
        /// Check if the ehrNode is a valid drop destination for the node being dragged
        /// </summary>
        private bool ValidDropNode(TreeEhrNode ehrNode, DragEventArgs e)
        {
            string archetypeID;
            TreeEhrNode dragEhrNode = null;
            if (e.Data.GetDataPresent(typeof(TreeEhrNode)))
            {
                dragEhrNode = e.Data.GetData(typeof(TreeEhrNode)) as TreeEhrNode;
                archetypeID = dragEhrNode.EhrObject.ArchetypeID.ToString();
            }
            else
            {
                archetypeID = GetArchetypeIDfromDragEvents(e);
            }

            if (ehrNode != null)
            {
                if (ehrNode.Enabled)
                {
                    if (dragEhrNode == null || !IsParentNode(dragEhrNode, ehrNode))
                    {
                        if (ehrNode.EhrNodeType == TreeEhrNode.EhrType.Slot)
                        {
                            if (ehrNode.HasSlotForArchetype(archetypeID))
                                return true;
                        }
                        TreeEhrNode parentNode = (TreeEhrNode)ehrNode.Parent;

                        if (parentNode != null)
                        {
                            //this is slot, so we need to check ehrNodes parent slot constraint for matching node constraint.
                            if (parentNode.EhrNodeType == TreeEhrNode.EhrType.Slot && parentNode.HasSlotForArchetype(archetypeID))
                                return true;
                        }
                    }
                }
            }
            return false;
        }

        private void tvTemplate_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                TreeEhrNode ehrNode = e.Item as TreeEhrNode;
                if (ehrNode != null && !ehrNode.IsSlot() && ehrNode.EhrNodeType != TreeEhrNode.EhrType.MetaData && ehrNode.EhrObject != null)
                {
                    if (ehrNode.EhrObject.IsArchetyped)
                    {
                        tvTemplate.DoDragDrop(ehrNode, DragDropEffects.All);
                        tvTemplate.AllowDrop = true;
                        OnBeginDrag(this, e);
                    }
                    else if (ehrNode.MaxOccurs != 0)
                    {
                        tvTemplate.AllowDrop = false;
                        tvTemplate.DoDragDrop(ehrNode, DragDropEffects.Copy);
                        OnBeginDrag(this, e);
                    }
                }
            }
        }
        #endregion

        private void ShowUpdated(TreeNodeCollection a_tree_node_collection)
        {
            foreach (TreeEhrNode node in a_tree_node_collection)
            {
                if (node.Updated)
                    node.EnsureVisible();
                if (node.GetNodeCount(false) > 0)
                    ShowUpdated(node.Nodes);
            }
        }

        protected virtual void tvTemplate_MouseUp(object sender, MouseEventArgs e)
        {
            activeSlotNode = null;
            if (e.Button == MouseButtons.Right)
            {
                this.contextMenuTemplate.ItemClicked -= new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuTemplate_ArchetypeSelected);
                Point originalPoint = new Point(e.X, e.Y);
                TreeEhrNode clickNode = (TreeEhrNode)tvTemplate.GetNodeAt(originalPoint);

                if (clickNode != null)
                {
                    tvTemplate.SelectedNode = clickNode;
                    Point screenPoint = tvTemplate.PointToScreen(originalPoint);
                    Point localPoint = PointToClient(screenPoint);

                    if (clickNode.IsSlot())
                    {
                        activeSlotNode = clickNode;

                        SearchForArchetype(clickNode, -1, localPoint);
                        activeSlotNode = clickNode;
                    }
                    else if (clickNode.EhrNodeType != TreeEhrNode.EhrType.MetaData)
                    {
                        contextMenuTemplate.Items.Clear();

                        if (clickNode.IsArchetypeRoot() || clickNode.IsCloned())
                        {
                            //add the menu to delete the node
                            deleteArchetypeToolStripMenuItem.Text = string.Format(InternationalisationText.DeleteNode, clickNode.Text);
                            contextMenuTemplate.Items.Add(deleteArchetypeToolStripMenuItem);

                            if (clickNode.IsArchetypeRoot() && clickNode.Parent != null)
                            {
                                //only show the "Template Options" menu is this is an archetype and isn't the root object.
                                contextMenuTemplate.Items.Add(templateToolStripMenuItem);
                                if (clickNode.TemplateId != null && clickNode.TemplateId != string.Empty)
                                {
                                    releaseToolStripMenuItem.Enabled = true;
                                    createToolStripMenuItem.Enabled = false;
                                }
                                else
                                {
                                    releaseToolStripMenuItem.Enabled = false;
                                    createToolStripMenuItem.Enabled = true;
                                }
                            }
                            RefreshContextMenuEditOption(clickNode);
                            AddContextMenuSeparator();

                        }
                        else if (clickNode.Enabled)
                        {
                            if (!clickNode.IsEvent() || !(clickNode.PrevNode == null & clickNode.NextNode == null))
                            {
                                RefreshContextMenuMandatoryOption(clickNode);
                                RefreshContextMenuOcurrenceOptions(clickNode);
                            }
                        }

                        hideOnFormToolStripMenuItem.Checked = clickNode.HideOnForm;
                        if (clickNode.MaxOccurs > 0 & clickNode.Enabled)
	                    {
		                    contextMenuTemplate.Items.Add(hideOnFormToolStripMenuItem);
	                    }
                        AddContextMenuSeparator();

                        if (clickNode.Cloneable)
                        {
                            cloneNodeToolStripMenuItem.Text = String.Format(InternationalisationText.CloneNode, clickNode.Text);
                            //Build the submenu list of names
                            BuildCloneSubMenuItems(cloneNodeToolStripMenuItem, clickNode);
                            contextMenuTemplate.Items.Add(cloneNodeToolStripMenuItem);
                            if (contextMenuTemplate.Items.Count != 0)
                            {
                                contextMenuTemplate.Items.Add(new ToolStripSeparator());
                            }
                        }

                        contextMenuTemplate.Items.Add(showAllModifiiedToolStripMenuItem);
                        contextMenuTemplate.Items.Add(viewCardinalityConstraintToolStripMenuItem);
                        if (clickNode.Nodes.Count > 0)
                        {
                            contextMenuTemplate.Items.Add(expandAllChildrenToolStripMenuItem);
                        }


                        contextMenuTemplate.Show(this, localPoint);
                    }
                }
            }
        }

        private void BuildCloneSubMenuItems(ToolStripMenuItem cloneNodeToolStripMenuItem, TreeEhrNode clickNode)
        {
            //remove existed menu entries first.
            foreach (ToolStripMenuItem item in cloneNodeToolStripMenuItem.DropDownItems)
            {
                item.Click -= cloneNodeToolStripMenuItem_Click;
            }
            cloneNodeToolStripMenuItem.DropDownItems.Clear();

            if (clickNode.Cloneable || clickNode.IsCloned())
            {
                foreach (string item in clickNode.AllowedCloneNames)
                {
                    var menuItem = new CloneMenuItem(item, cloneNodeToolStripMenuItem.Image);
                    cloneNodeToolStripMenuItem.DropDownItems.Add(menuItem);
                    menuItem.Click += new EventHandler(cloneNodeToolStripMenuItem_Click);
                }
                
            }
        }

        private IEnumerable<string> GetAllowedNames(TreeEhrNode node)
        {
           
            List<string> allowedNames = new List<string>();
            foreach (ListValueItem lvi in node.TemplateNameValues)
            {
                allowedNames.Add(lvi.Value.ToString());
            }
            return allowedNames;
        }

        private void AddContextMenuSeparator()
        {
            if (contextMenuTemplate.Items.Count != 0 && !(contextMenuTemplate.Items[contextMenuTemplate.Items.Count - 1] is ToolStripSeparator))
            {
                contextMenuTemplate.Items.Add(new ToolStripSeparator());
            }
        }

        private void RefreshContextMenuMandatoryOption(TreeEhrNode clickNode)
        {
            if (clickNode.EhrObject != null && clickNode.EhrObject.Occurrences.MinVal == 0)
            {
                contextMenuTemplate.Items.Add(setMandatoryToolStripMenuItem);
                setMandatoryToolStripMenuItem.Checked = clickNode.MinOccurs == 1;
                AddContextMenuSeparator();
            }
        }

        private void RefreshContextMenuOcurrenceOptions(TreeEhrNode clickNode)
        {
            //Show the ocurrences menu if the slot isn't overriden by the template and the slot can have
            //an occurrence
            EHR_OBJECT objectNode = null;
            if (clickNode.EhrObject != null)
            {
                objectNode = clickNode.EhrObject;
            }

            int parentOccurrencesMin = 1;
            if (objectNode != null)
            {
                parentOccurrencesMin = clickNode.EhrObject.Occurrences.MinVal;
            }

            bool parentOccurrencesHasMax = true;
            if (objectNode != null)
            {
                parentOccurrencesHasMax = clickNode.EhrObject.Occurrences.HasMaxVal;
            }

            bool parentOccurrences0 = (parentOccurrencesMin == 0) && (clickNode.MinOccurs == 0) ;

            bool parentOccurrences1 = !parentOccurrencesHasMax && String.IsNullOrEmpty(clickNode.ItemName);

            if (parentOccurrences0)
            {
                contextMenuTemplate.Items.Add(setNoOccurrenceToolStripMenuItem);
            }

            if (parentOccurrences0 || parentOccurrences1)
            {
                contextMenuTemplate.Items.Add(setSingleOccurenceToolStripMenuItem);
            }

            if (parentOccurrences1)
            {
                contextMenuTemplate.Items.Add(setMultiOccurenceToolStripMenuItem);
            }


            if (clickNode.HasMaxOccurs && clickNode.MaxOccurs == 0)
            {
                setNoOccurrenceToolStripMenuItem.Checked = true;
                setSingleOccurenceToolStripMenuItem.Checked = false;
                setMultiOccurenceToolStripMenuItem.Checked = false;
            }
            else if (clickNode.HasMaxOccurs && clickNode.MaxOccurs == 1)
            {
                setNoOccurrenceToolStripMenuItem.Checked = false;
                setSingleOccurenceToolStripMenuItem.Checked = true;
                setMultiOccurenceToolStripMenuItem.Checked = false;
            }
            else
            {
                setNoOccurrenceToolStripMenuItem.Checked = false;
                setSingleOccurenceToolStripMenuItem.Checked = false;
                setMultiOccurenceToolStripMenuItem.Checked = true;
            }
            AddContextMenuSeparator();
        }

        private void RefreshContextMenuEditOption(TreeEhrNode clickNode)
        {
            string archetypeid = string.Empty;

            Archetyped a = clickNode.EhrObject as Archetyped;
            if (a != null)
            {
                if (clickNode.TemplateId == null && a.ArchetypeID != null)
                    archetypeid = a.ArchetypeID.ToString();
                else if (clickNode.TemplateId != null)
                    archetypeid = Path.GetFileName(this._repository.GetTemplatePathByUniqueId(clickNode.TemplateId));
            }
            editarchetypeToolStripMenuItem.Visible = !string.IsNullOrEmpty(archetypeid);

            editarchetypeToolStripMenuItem.Text = string.Format(InternationalisationText.EditNode, archetypeid);
            if ((clickNode.TemplateId == null && Repository.AdlEditorRegistered()) || clickNode.TemplateId != null)
                contextMenuTemplate.Items.Add(editarchetypeToolStripMenuItem);

            if (clickNode.Parent != null && ((TreeEhrNode)clickNode.Parent).IsSlot())
            {
                contextMenuTemplate.Items.Add(addToolStripMenuItem);
                activeSlotNode = (TreeEhrNode)clickNode.Parent;
            }
        }
    }
}
