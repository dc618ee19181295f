/*
 * Builds the templateDisplay control. It loads an image list of node icons from resources, creates
 * a context menu with occurrence, clone, template and archetype commands, and sets up tooltips and
 * the AnnotatedTemplateTree. The tree's drag, draw, label-edit, hover, selection and key events
 * are wired to handlers. A nested renderer draws radio marks for the occurrence items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EhrReaders.Template;
using openEHRTerminologySupport;
using OpenEhr.V1.Its.Xml;
using static TemplateTool.TemplateDesigner;
using TemplateTool.Annotations;
using TemplateTool.FormDesigner;
using TemplateTool.RMAttributes;
using DV_PROPORTION=EhrClasses.openEHR.Data_types.DV_PROPORTION;

namespace TemplateTool
{
    public partial class templateDisplay : UserControl
    {
        public delegate void BeginDragHandler(object sender, ItemDragEventArgs e);

        /// <summary>
        /// Icon keys are assigned by position in the streamed image list, so inserting an entry
        /// shifts every later index. Also, the multi-, single- and no-occurrence menu items all
        /// share one click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(templateDisplay));
            ResourceAnnotations resourceAnnotations1 = new ResourceAnnotations();
            ViewConstraints viewConstraints1 = new ViewConstraints();
            this.imageListEhrTypes = new ImageList(this.components);
            this.contextMenuTemplate = new ContextMenuStrip(this.components);
            this.hideOnFormToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.setMandatoryToolStripMenuItem = new ToolStripMenuItem();
            this.setMultiOccurenceToolStripMenuItem = new ToolStripMenuItem();
            this.setSingleOccurenceToolStripMenuItem = new ToolStripMenuItem();
            this.setNoOccurrenceToolStripMenuItem = new ToolStripMenuItem();
            this.viewCardinalityConstraintToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.cloneNodeToolStripMenuItem = new ToolStripMenuItem();
            this.templateToolStripMenuItem = new ToolStripMenuItem();
            this.releaseToolStripMenuItem = new ToolStripMenuItem();
            this.createToolStripMenuItem = new ToolStripMenuItem();
            this.addToolStripMenuItem = new ToolStripMenuItem();
            this.archetypeToolStripMenuItem = new ToolStripMenuItem();
            this.addTemplateToolStripMenuItem = new ToolStripMenuItem();
            this.editarchetypeToolStripMenuItem = new ToolStripMenuItem();
            this.deleteArchetypeToolStripMenuItem = new ToolStripMenuItem();
            this.showAllModifiiedToolStripMenuItem = new ToolStripMenuItem();
            this.expandAllChildrenToolStripMenuItem = new ToolStripMenuItem();
            this.tipTemplate = new ToolTip(this.components);
            this.tipArchetypelist = new ToolTip(this.components);
            this.tvTemplate = new AnnotatedTemplateTree();
            this.contextMenuTemplate.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListEhrTypes
            // 
            this.imageListEhrTypes.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListEhrTypes.ImageStream")));
            this.imageListEhrTypes.TransparentColor = Color.Transparent;
            this.imageListEhrTypes.Images.SetKeyName(0, "any.gif");
            this.imageListEhrTypes.Images.SetKeyName(1, "Choice.png");
            this.imageListEhrTypes.Images.SetKeyName(2, "Cluster.png");
            this.imageListEhrTypes.Images.SetKeyName(3, "count.gif");
            this.imageListEhrTypes.Images.SetKeyName(4, "datetime.gif");
            this.imageListEhrTypes.Images.SetKeyName(5, "duration.png");
            this.imageListEhrTypes.Images.SetKeyName(6, "interval.png");
            this.imageListEhrTypes.Images.SetKeyName(7, "multimedia.png");
            this.imageListEhrTypes.Images.SetKeyName(8, "ordinal.gif");
            this.imageListEhrTypes.Images.SetKeyName(9, "quantity.gif");
            this.imageListEhrTypes.Images.SetKeyName(10, "ratio.png");
            this.imageListEhrTypes.Images.SetKeyName(11, "text.gif");
            this.imageListEhrTypes.Images.SetKeyName(12, "truefalse.gif");
            this.imageListEhrTypes.Images.SetKeyName(13, "uri.png");
            this.imageListEhrTypes.Images.SetKeyName(14, "PointInTime.png");
            this.imageListEhrTypes.Images.SetKeyName(15, "Interval_Event.png");
            this.imageListEhrTypes.Images.SetKeyName(16, "archetype_slot.png");
            this.imageListEhrTypes.Images.SetKeyName(17, "action.png");
            this.imageListEhrTypes.Images.SetKeyName(18, "evaluation.png");
            this.imageListEhrTypes.Images.SetKeyName(19, "instruction.png");
            this.imageListEhrTypes.Images.SetKeyName(20, "observation.png");
            this.imageListEhrTypes.Images.SetKeyName(21, "section.png");
            this.imageListEhrTypes.Images.SetKeyName(22, "structure.png");
            this.imageListEhrTypes.Images.SetKeyName(23, "history.png");
            this.imageListEhrTypes.Images.SetKeyName(24, "composition.png");
            this.imageListEhrTypes.Images.SetKeyName(25, "activity.png");
            this.imageListEhrTypes.Images.SetKeyName(26, "context.png");
            this.imageListEhrTypes.Images.SetKeyName(27, "any_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(28, "Choice_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(29, "Cluster_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(30, "Count_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(31, "DateTimel_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(32, "duration_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(33, "interval_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(34, "multimedia.png");
            this.imageListEhrTypes.Images.SetKeyName(35, "Ordinal_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(36, "Quantity_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(37, "ratio_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(38, "Text_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(39, "TrueFalse_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(40, "uri_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(41, "PointInTime_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(42, "Interval_event_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(43, "archetype_slot.png");
            this.imageListEhrTypes.Images.SetKeyName(44, "action_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(45, "evaluation_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(46, "instruction_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(47, "observation_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(48, "section_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(49, "structure_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(50, "history_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(51, "composition_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(52, "activity_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(53, "context_selected.png");
            this.imageListEhrTypes.Images.SetKeyName(54, "any_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(55, "Choice_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(56, "Cluster_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(57, "count_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(58, "datetime_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(59, "duration_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(60, "interval_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(61, "multimedia_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(62, "ordinal_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(63, "quantity_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(64, "ratio_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(65, "text_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(66, "truefalse_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(67, "uri_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(68, "PointInTime_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(69, "Interval_Event_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(70, "archetype_slot.png");
            this.imageListEhrTypes.Images.SetKeyName(71, "action_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(72, "evaluation_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(73, "instruction_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(74, "observation_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(75, "section_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(76, "structure_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(77, "indicator.gif");
            this.imageListEhrTypes.Images.SetKeyName(78, "composition_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(79, "activity_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(80, "context_updated.png");
            this.imageListEhrTypes.Images.SetKeyName(81, "Information.png");
            this.imageListEhrTypes.Images.SetKeyName(82, "document.ico");
            this.imageListEhrTypes.Images.SetKeyName(83, "clock.bmp");
            this.imageListEhrTypes.Images.SetKeyName(84, "id.bmp");
            this.imageListEhrTypes.Images.SetKeyName(85, "id_selected.bmp");
            this.imageListEhrTypes.Images.SetKeyName(86, "archetype_slot_green.png");
            this.imageListEhrTypes.Images.SetKeyName(87, "archetype_slot_grey.png");
            this.imageListEhrTypes.Images.SetKeyName(88, "Parsable.bmp");
            this.imageListEhrTypes.Images.SetKeyName(89, "ParsableSelected.bmp");
            this.imageListEhrTypes.Images.SetKeyName(90, "archetype_slot_dark.png");
            this.imageListEhrTypes.Images.SetKeyName(91, "attestation.png");
            this.imageListEhrTypes.Images.SetKeyName(92, "capability.png");
            this.imageListEhrTypes.Images.SetKeyName(93, "contact.png");
            this.imageListEhrTypes.Images.SetKeyName(94, "genericEntry.png");
            this.imageListEhrTypes.Images.SetKeyName(95, "id.png");
            this.imageListEhrTypes.Images.SetKeyName(96, "internalRef.png");
            this.imageListEhrTypes.Images.SetKeyName(97, "link.png");
            this.imageListEhrTypes.Images.SetKeyName(98, "objectRef.png");
            this.imageListEhrTypes.Images.SetKeyName(99, "organisation.png");
            this.imageListEhrTypes.Images.SetKeyName(100, "participation.png");
            this.imageListEhrTypes.Images.SetKeyName(101, "partyIdentity.png");
            this.imageListEhrTypes.Images.SetKeyName(102, "partyProxyAndSub.png");
            this.imageListEhrTypes.Images.SetKeyName(103, "partyRef.png");
            this.imageListEhrTypes.Images.SetKeyName(104, "partyRelationship.png");
            this.imageListEhrTypes.Images.SetKeyName(105, "person.png");
            this.imageListEhrTypes.Images.SetKeyName(106, "role.png");
            this.imageListEhrTypes.Images.SetKeyName(107, "timing.png");
            this.imageListEhrTypes.Images.SetKeyName(108, "transition.png");
            this.imageListEhrTypes.Images.SetKeyName(109, "feederAudit.png");
            this.imageListEhrTypes.Images.SetKeyName(110, "type-string.png");
            this.imageListEhrTypes.Images.SetKeyName(111, "mapping.png");
            this.imageListEhrTypes.Images.SetKeyName(112, "referencej.gif");
            this.imageListEhrTypes.Images.SetKeyName(113, "real.png");
            this.imageListEhrTypes.Images.SetKeyName(114, "Integer.gif");
            this.imageListEhrTypes.Images.SetKeyName(115, "amount.png");
            this.imageListEhrTypes.Images.SetKeyName(116, "octet-stream.png");
            this.imageListEhrTypes.Images.SetKeyName(117, "float.png");
            // 
            // contextMenuTemplate
            // 
            this.contextMenuTemplate.Items.AddRange(new ToolStripItem[] {
            this.hideOnFormToolStripMenuItem,
            this.toolStripSeparator1,
            this.setMandatoryToolStripMenuItem,
            this.setMultiOccurenceToolStripMenuItem,
            this.setSingleOccurenceToolStripMenuItem,
            this.setNoOccurrenceToolStripMenuItem,
            this.viewCardinalityConstraintToolStripMenuItem,
            this.toolStripSeparator2,
            this.cloneNodeToolStripMenuItem,
            this.templateToolStripMenuItem,
            this.addToolStripMenuItem,
            this.editarchetypeToolStripMenuItem,
            this.deleteArchetypeToolStripMenuItem,
            this.showAllModifiiedToolStripMenuItem,
            this.expandAllChildrenToolStripMenuItem});
            this.contextMenuTemplate.Name = "contextMenuTemplate";
            resources.ApplyResources(this.contextMenuTemplate, "contextMenuTemplate");
            // 
            // hideOnFormToolStripMenuItem
            // 
            this.hideOnFormToolStripMenuItem.Checked = true;
            this.hideOnFormToolStripMenuItem.CheckOnClick = true;
            this.hideOnFormToolStripMenuItem.CheckState = CheckState.Checked;
            this.hideOnFormToolStripMenuItem.Name = "hideOnFormToolStripMenuItem";
            resources.ApplyResources(this.hideOnFormToolStripMenuItem, "hideOnFormToolStripMenuItem");
            this.hideOnFormToolStripMenuItem.Click += new EventHandler(this.hideOnFormToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // setMandatoryToolStripMenuItem
            // 
            this.setMandatoryToolStripMenuItem.Name = "setMandatoryToolStripMenuItem";
            resources.ApplyResources(this.setMandatoryToolStripMenuItem, "setMandatoryToolStripMenuItem");
            this.setMandatoryToolStripMenuItem.Click += new EventHandler(this.setMandatoryToolStripMenuItem_Click);
            // 
            // setMultiOccurenceToolStripMenuItem
            // 
            this.setMultiOccurenceToolStripMenuItem.CheckOnClick = true;
            this.setMultiOccurenceToolStripMenuItem.Name = "setMultiOccurenceToolStripMenuItem";
            resources.ApplyResources(this.setMultiOccurenceToolStripMenuItem, "setMultiOccurenceToolStripMenuItem");
            this.setMultiOccurenceToolStripMenuItem.Click += new EventHandler(this.setNoOccurrenceToolStripMenuItem_Click);
            // 
            // setSingleOccurenceToolStripMenuItem
            // 
            this.setSingleOccurenceToolStripMenuItem.CheckOnClick = true;
            this.setSingleOccurenceToolStripMenuItem.Name = "setSingleOccurenceToolStripMenuItem";
            resources.ApplyResources(this.setSingleOccurenceToolStripMenuItem, "setSingleOccurenceToolStripMenuItem");
            this.setSingleOccurenceToolStripMenuItem.Click += new EventHandler(this.setNoOccurrenceToolStripMenuItem_Click);
            // 
            // setNoOccurrenceToolStripMenuItem
            // 
            this.setNoOccurrenceToolStripMenuItem.CheckOnClick = true;
            this.setNoOccurrenceToolStripMenuItem.Name = "setNoOccurrenceToolStripMenuItem";
            resources.ApplyResources(this.setNoOccurrenceToolStripMenuItem, "setNoOccurrenceToolStripMenuItem");
            this.setNoOccurrenceToolStripMenuItem.Click += new EventHandler(this.setNoOccurrenceToolStripMenuItem_Click);
            // 
            // viewCardinalityConstraintToolStripMenuItem
            // 
            this.viewCardinalityConstraintToolStripMenuItem.CheckOnClick = true;
            this.viewCardinalityConstraintToolStripMenuItem.Name = "viewCardinalityConstraintToolStripMenuItem";
            resources.ApplyResources(this.viewCardinalityConstraintToolStripMenuItem, "viewCardinalityConstraintToolStripMenuItem");
            this.viewCardinalityConstraintToolStripMenuItem.Click += new EventHandler(this.viewCardinalityConstraintToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // cloneNodeToolStripMenuItem
            // 
            resources.ApplyResources(this.cloneNodeToolStripMenuItem, "cloneNodeToolStripMenuItem");
            this.cloneNodeToolStripMenuItem.Name = "cloneNodeToolStripMenuItem";
            this.cloneNodeToolStripMenuItem.Click += new EventHandler(this.cloneNodeToolStripMenuItem_Click);
            // 
            // templateToolStripMenuItem
            // 
            this.templateToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.releaseToolStripMenuItem,
            this.createToolStripMenuItem});
            this.templateToolStripMenuItem.Name = "templateToolStripMenuItem";
            resources.ApplyResources(this.templateToolStripMenuItem, "templateToolStripMenuItem");
            // 
            // releaseToolStripMenuItem
            // 
            this.releaseToolStripMenuItem.Name = "releaseToolStripMenuItem";
            resources.ApplyResources(this.releaseToolStripMenuItem, "releaseToolStripMenuItem");
            this.releaseToolStripMenuItem.Click += new EventHandler(this.releaseToolStripMenuItem_Click);
            // 
            // createToolStripMenuItem
            // 
            resources.ApplyResources(this.createToolStripMenuItem, "createToolStripMenuItem");
            this.createToolStripMenuItem.Name = "createToolStripMenuItem";
            this.createToolStripMenuItem.Click += new EventHandler(this.createToolStripMenuItem_Click);
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.archetypeToolStripMenuItem,
            this.addTemplateToolStripMenuItem});
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            // 
            // archetypeToolStripMenuItem
            // 
            this.archetypeToolStripMenuItem.Name = "archetypeToolStripMenuItem";
            resources.ApplyResources(this.archetypeToolStripMenuItem, "archetypeToolStripMenuItem");
            this.archetypeToolStripMenuItem.Click += new EventHandler(this.archetypeToolStripMenuItem_Click);
            // 
            // addTemplateToolStripMenuItem
            // 
            resources.ApplyResources(this.addTemplateToolStripMenuItem, "addTemplateToolStripMenuItem");
            this.addTemplateToolStripMenuItem.Name = "addTemplateToolStripMenuItem";
            // 
            // editarchetypeToolStripMenuItem
            // 
            this.editarchetypeToolStripMenuItem.Name = "editarchetypeToolStripMenuItem";
            resources.ApplyResources(this.editarchetypeToolStripMenuItem, "editarchetypeToolStripMenuItem");
            this.editarchetypeToolStripMenuItem.Click += new EventHandler(this.editarchetypeToolStripMenuItem_Click);
            // 
            // deleteArchetypeToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteArchetypeToolStripMenuItem, "deleteArchetypeToolStripMenuItem");
            this.deleteArchetypeToolStripMenuItem.Name = "deleteArchetypeToolStripMenuItem";
            this.deleteArchetypeToolStripMenuItem.Click += new EventHandler(this.deleteArchetypeToolStripMenuItem_Click);
            // 
            // showAllModifiiedToolStripMenuItem
            // 
            resources.ApplyResources(this.showAllModifiiedToolStripMenuItem, "showAllModifiiedToolStripMenuItem");
            this.showAllModifiiedToolStripMenuItem.Name = "showAllModifiiedToolStripMenuItem";
            this.showAllModifiiedToolStripMenuItem.Click += new EventHandler(this.showAllModifiedToolStripMenuItem_Click);
            // 
            // expandAllChildrenToolStripMenuItem
            // 
            resources.ApplyResources(this.expandAllChildrenToolStripMenuItem, "expandAllChildrenToolStripMenuItem");
            this.expandAllChildrenToolStripMenuItem.Name = "expandAllChildrenToolStripMenuItem";
            this.expandAllChildrenToolStripMenuItem.Click += new EventHandler(this.expandAllChildrenToolStripMenuItem_Click);
            // 
            // tipTemplate
            // 
            this.tipTemplate.Popup += new PopupEventHandler(this.tipTemplate_Popup);
            // 
            // tvTemplate
            // 
            this.tvTemplate.AllowDrop = true;
            resources.ApplyResources(this.tvTemplate, "tvTemplate");
            this.tvTemplate.DrawMode = TreeViewDrawMode.OwnerDrawText;
            this.tvTemplate.ImageList = this.imageListEhrTypes;
            this.tvTemplate.LabelEdit = true;
            this.tvTemplate.Name = "tvTemplate";
            this.tvTemplate.ResourceAnnotations = resourceAnnotations1;
            this.tvTemplate.ShowNodeToolTips = true;
            this.tvTemplate.UsingNodeAnnotations = false;
            this.tvTemplate.ViewConstraints = viewConstraints1;
            this.tvTemplate.DragLeave += new EventHandler(this.tvTemplate_DragLeave);
            this.tvTemplate.DrawNode += new DrawTreeNodeEventHandler(this.tvTemplate_DrawNode);
            this.tvTemplate.AfterLabelEdit += new NodeLabelEditEventHandler(this.tvTemplate_AfterLabelEdit);
            this.tvTemplate.NodeMouseHover += new TreeNodeMouseHoverEventHandler(this.tvTemplate_NodeMouseHover);
            this.tvTemplate.MouseUp += new MouseEventHandler(this.tvTemplate_MouseUp);
            this.tvTemplate.DragDrop += new DragEventHandler(this.tvTemplate_DragDrop);
            this.tvTemplate.AfterSelect += new TreeViewEventHandler(this.tvTemplate_AfterSelect);
            this.tvTemplate.DragEnter += new DragEventHandler(this.tvTemplate_DragEnter);
            this.tvTemplate.KeyDown += new KeyEventHandler(this.tvTemplate_KeyDown);
            this.tvTemplate.ItemDrag += new ItemDragEventHandler(this.tvTemplate_ItemDrag);
            this.tvTemplate.DragOver += new DragEventHandler(this.tvTemplate_DragOver);
            // 
            // templateDisplay
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tvTemplate);
            this.Name = "templateDisplay";
            this.contextMenuTemplate.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private class RadioCheckRenderer : ToolStripProfessionalRenderer
        {
            protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
            {
                if (isRadioButton(e.Item))
                {
                    RadioButtonRenderer.DrawRadioButton(e.Graphics, e.ImageRectangle.Location, System.Windows.Forms.VisualStyles.RadioButtonState.CheckedNormal);
                    return;
                }
                base.OnRenderItemCheck(e);
            }

            /// <summary>
            /// Radio items are recognised by their exact menu text, including the mnemonic
            /// ampersand. Renaming or localising these texts makes them fall back to the ordinary
            /// check mark.
            /// </summary>
            private bool isRadioButton(ToolStripItem item)
            {
                return item.Text == "&Zero Occurrence"
                    || item.Text == "&Single Occurrence"
                    || item.Text == "&Unlimited Occurrence";
            }
        }
    }
}
