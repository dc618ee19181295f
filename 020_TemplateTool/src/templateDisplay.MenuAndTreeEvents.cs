/*
 * Handles the template tree's context-menu, selection, label-edit and hover events, and exports
 * the open template in the chosen format. Menu handlers act on the tree's selected node, usually a
 * TreeEhrNode. They change its occurrences, name, visibility or structure, then refresh the tree
 * so its colouring matches, and push the node to the properties view through onUpdateProperties.
 * The embedded-template command saves a subtree as its own template file, swaps the subtree for a
 * reference node and asks the host to open the new file. The export path gathers settings and a
 * file name through ExportDialog, then hands the work to an ArtefactBuilderWorker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Collections.Specialized;
using ICSharpCode.TextEditor;
using System.Threading;
using TemplateTool.Annotations;
using TemplateTool.Export;
using TemplateTool.Documentation;
using TemplateTool.RMAttributes;
using Lanrafen.KnowledgeTools.Common.Utils;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using Lanrafen.KnowledgeTools.Common.PathHelper;
using System.IO;
using EhrReaders.Template;
using System.Xml;
using TalroTor.Common;
using EhrClasses.openEHR.Common;

namespace TemplateTool
{
    /// <summary>
    /// Class containing the gui for the template display
    /// </summary>
    public partial class templateDisplay : UserControl
    {

        #region event methods
        /// <summary>
        /// Turns the selected subtree into a separate template file. The subtree's annotations and
        /// view constraints move with it, and the subtree is replaced in this tree by a single
        /// embedded-template node at the same position.
        /// </summary>
        private void createToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //We need to create an embedded template
            
            TreeEhrNode node = (TreeEhrNode)tvTemplate.SelectedNode;
            // With no selection the command does nothing.
            if (node != null)
            {
                // One fresh GUID serves as both the repository id and the template id, so the file
                // opened at the end is the one written here.
                RepositoryTemplateID id=new RepositoryTemplateID();
                id.GUID = Guid.NewGuid().ToString();
                TEMPLATE newTemplate = new TEMPLATE();
                newTemplate.name = node.Text;
                newTemplate.id = id.GUID.ToString();
                newTemplate.definition = GetTemplateDefinition(node);

                //Show the Annotated Template Tree save dialog
                SaveAsEmbeddedTemplate saveTemplate = new SaveAsEmbeddedTemplate(Repository.TemplatePath);
                saveTemplate.filenameTextBox.Text = newTemplate.name;
                // Template file watching is turned off while the save dialog is open, and the
                // finally block turns it back on even if the dialog throws.
                this.Repository.EnableTemplateFileWatch = false;
                DialogResult result;
                try
                {
                    result = saveTemplate.ShowDialog(this);
                }
                finally
                {
                    this.Repository.EnableTemplateFileWatch = true;
                }
                // Only an OK that the dialog also confirms as allowed to overwrite leads to any
                // writing.
                if (result == DialogResult.OK && saveTemplate.OverwriteResult)
                {
                    // The parser is given the new template so that the WriteFile calls below
                    // serialize it rather than the template being edited.
                    _templateParser.Template = newTemplate;//Forwards the conversion to the parser
                    //Now move the annotations and constraints
                    using (WaitCursor waitCursor = new WaitCursor())
                    {
                        AnnotatedTemplateTree tree = node.TreeView as AnnotatedTemplateTree;

                        TreeEhrNode parent = node.Parent as TreeEhrNode;
                        // Annotation and constraint paths are rebased from the parent's path minus
                        // its final predicate, e.g. "/content[at0001]" becomes "/content"; a root
                        // node uses an empty prefix.
                        string parentpath = parent != null ? RemoveLastPredicate(parent.TemplatePath) : "";


                        tree.ResourceAnnotations.MoveAnnotations(parentpath, newTemplate);
                        tree.ViewConstraints.MoveConstraints(parentpath, newTemplate);

                        if (WriteFormattedXml)
                        {
                            _templateParser.WriteFormattedFile(saveTemplate.FileNameAndPath);
                        }
                        else
                        {
                            _templateParser.WriteFile(saveTemplate.FileNameAndPath);
                        }

                        // A write failure is raised as an ApplicationException carrying the parser
                        // status, so the tree is left unchanged.
                        if (_templateParser.WriteFileError)
                        {
                            throw (new ApplicationException(_templateParser.Status()));
                        }
                        else
                        {
                            // Polls every 100 ms, pumping UI messages, until the repository has
                            // finished its update, so that the new template can be found when the
                            // reference node is built.
                            while (Repository.TemplateRepositoryUpdating())
                            {
                                Application.DoEvents();
                                Thread.Sleep(100);
                            }
                            // Index and parent are read before Remove, because removal detaches
                            // the node; the replacement is inserted at the same index under the
                            // same parent.
                            int index = node.Index;
                            TreeEhrNode newParent = (TreeEhrNode)node.Parent;
                            node.Remove();
                            // The removed node's object still supplies the archetype id and
                            // occurrences that the embedded-template node keeps.
                            tvTemplate.SelectedNode = AddEmbeddedTemplate(newTemplate.id, newTemplate.name, ((Archetyped)node.EhrObject).ArchetypeID.Value, newParent, parent != null ? parent.PathPrefix : "", node.EhrObject.Occurrences, index);
                            IsDirty = true;

                        }
                        // Runs after either branch; the ConceptText set here is the name the new
                        // template is opened under.
                        id.ConceptText = newTemplate.name;
                        OpenFileEventArgs ex = new OpenFileEventArgs();
                        
                        ex.FileTypeToOpen = FileType.Template;
                        ex.FileId = id;
                        this.OnOpenWindow(this,ex);
                    }
                }
            }





        }

        /// <summary>
        /// Sets the occurrences for the current node any changed from the context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>        

        private void setNoOccurrenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // One handler serves three menu items, and the sender decides which occurrence change
            // is made.
            TreeEhrNode selectedNode = (TreeEhrNode)tvTemplate.SelectedNode;

            if (sender == this.setNoOccurrenceToolStripMenuItem)
            {
                // Max 0 with HasMaxOccurs marks the node as excluded; collapsing hides its
                // now-unused children.
                selectedNode.MaxOccurs = 0;
                selectedNode.HasMaxOccurs = true;

                selectedNode.Collapse();
            }
            else if (sender == this.setSingleOccurenceToolStripMenuItem)
            {
                //if clicked set to single occurrence only
                selectedNode.ResetSingleOccurrence();
            }
            else if (sender == this.setMultiOccurenceToolStripMenuItem)
            {
                selectedNode.ResetOccurrences();
            }
            tvTemplate.Refresh();//needed to colour cardinalities
            onUpdateProperties(selectedNode);

        }

        /// <summary>
        /// Opens the source of the selected node: its template file when the node carries a
        /// TemplateId, otherwise the archetype file found by its archetype id.
        /// </summary>
        private void editarchetypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeEhrNode selectedNode = (TreeEhrNode)tvTemplate.SelectedNode;
            OpenFileEventArgs args=new OpenFileEventArgs();

            if (selectedNode.TemplateId != null)
            {
                string templatePath = _repository.GetTemplatePathByUniqueId(selectedNode.TemplateId);
                // A template id that resolves to no existing file opens nothing, and no message is
                // shown.
                if (File.Exists(templatePath))
                {
                    args.FileTypeToOpen=FileType.Template;
                    args.FilePath = templatePath;
                }
                else
                {
                    return;//This template doesn't appear to exist
                }
            }
            else
            {
                args.FileTypeToOpen = FileType.Archetype;
                args.FilePath = _repository.GetArchetypePath(((Archetyped)selectedNode.EhrObject).ArchetypeID.Value);
 
            }
            this.OnOpenWindow(this,args);
        }

        private void showAllModifiedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowAllModified();
        }

        /// <summary>
        /// Collapses everything first so that only the branches that ShowUpdated expands, those
        /// with changes, stay open.
        /// </summary>
        public void ShowAllModified()
        {
            tvTemplate.CollapseAll();
            ShowUpdated(tvTemplate.Nodes);
        }

        /// <summary>
        /// Setting this redraws the whole control, since cardinality display affects how the nodes
        /// are painted.
        /// </summary>
        public bool ShowCardinalityConstraint
        {
            get { return showCardinalityConstraint; }
            set 
            { 
                showCardinalityConstraint = value;
                this.Refresh();
            }
        }



        private void viewCardinalityConstraintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ShowCardinalityConstraint = !showCardinalityConstraint;

        }

        /// <summary>
        /// Clones the selected fragment. An item that has its own sub-items only opens its submenu,
        /// so clicking it clones nothing.
        /// </summary>
        private void cloneNodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem open = sender as ToolStripMenuItem;
            if (open.DropDownItems != null && open.DropDownItems.Count > 0) { return; }
            TreeEhrNode selectedNode = (TreeEhrNode)tvTemplate.SelectedNode;

            CloneMenuItem item = sender as CloneMenuItem;  //As with list celled actions the stored data is contained within the CloneMenuItem
            // A plain menu item is not a CloneMenuItem, and the clone then gets an empty name.
            string name = item == null ? String.Empty : item.Name; //the desired node name is stored within the name property of the CloneMenuItem item
            CloneFragment(selectedNode, name);

        }

        private void hideOnFormToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeEhrNode selectedNode = (TreeEhrNode)tvTemplate.SelectedNode;
            // Toggles hide-on-form and marks the document dirty so the change is saved.
            selectedNode.HideOnForm = !selectedNode.HideOnForm;
            IsDirty = true;
            this.tvTemplate.Refresh(); //Need to refresh as the hideOnFormState changes the coloring of the cells
        }


        
        /// <summary>
        /// Point of selection determines which set of tools can be accessed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvTemplate_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Editing defaults to allowed and is turned off only by the checks below.
            bool canEdit = true;

            TreeEhrNode node = (TreeEhrNode)tvTemplate.SelectedNode;

            // RMAttributeNode is tested first, so its label stays editable whatever its type,
            // occurrences or enabled state.
            if (node is RMAttributeNode)
            {
                canEdit = true;//Note this means that the name is always enabled for editing on RMAttribute nodes
            }
            else if (
                node.EhrNodeType != TreeEhrNode.EhrType.Locatable ||
                node.MaxOccurs == 0 ||
                (!node.Enabled)
                )  
            {
                canEdit = false;
            }
            else if (node.EhrNodeType == TreeEhrNode.EhrType.Slot)
            {
                if (node.HasNameConstraint())
                {
                    canEdit=false;//Prevent name editing on a slot that only pertains to a single item
                }
            }

            // LabelEdit is a property of the whole TreeView, so it is recalculated on every
            // selection to suit the newly selected node.
            tvTemplate.LabelEdit = canEdit;

            this.onUpdateProperties(node);
            
        }

        

        /// <summary>
        /// Used to perform text editing on a node such as constraining title or at code values
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvTemplate_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            TreeEhrNode ehrNode = (TreeEhrNode)e.Node;

            // Null (edit cancelled), empty and single-space labels are ignored, so no rename
            // happens and the document is not marked dirty.
            if (e.Label != null && e.Label != "" && e.Label != " ")
            {
                if (ehrNode is RMAttributeNode)
                {
                    (ehrNode as RMAttributeNode).Label = e.Label;
                }
                else
                {
                    ehrNode.SetItemName(e.Label,false);
                }
                IsDirty = true;
            }
            // The edit is always cancelled, so the TreeView never writes the typed text into the
            // node itself; any change to the label goes through the node's own setters above.
            e.CancelEdit = true;

            
            this.onUpdateProperties(ehrNode);
            
        }

        #endregion
        /// <summary>
        /// Expands the whole branch under the selection and scrolls so that the selected node stays
        /// in view.
        /// </summary>
        private void expandAllChildrenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode node = tvTemplate.SelectedNode;
            if (node != null)
            {
                node.ExpandAll();
                node.EnsureVisible();
            }


        }

        #region exportRegion
        /// <summary>
        /// Shows the export dialog for the requested format and runs the export. Each branch picks
        /// a settings object, a default file name, a dialog title, an extension and a list of
        /// suggested locations; an unknown type throws before any dialog opens.
        /// </summary>
        internal void SaveTemplateArtefact(ExportType exportType)
        {

            string defaultFileName = null;
            string title = null;
            string defaultExtension = null;
            
            ExportSettings exportSettings = null;
            StringCollection exportLocationSuggestions = null;

            // For TDO export the Template's definition must be a COMPOSITION, because the cast
            // below would fail for any other type.
            if (exportType == ExportType.ExportTdo)
            {
                exportSettings = new TdoExportSettings();

                string conceptName = Template.name;
#pragma warning disable 618, 612
                if (!string.IsNullOrEmpty(((COMPOSITION)Template.definition).name))
#pragma warning restore 618, 612
                {
#pragma warning disable 618, 612
                    conceptName = ((COMPOSITION)Template.definition).name;
#pragma warning restore 618, 612
                }
                // The default file name is the generated class name, e.g.
                // "BloodPressure2Composition"; it gets no extension.
                defaultFileName = generateTDOclassName(conceptName, Template.definition.GetType().ToString());//THIS IS THE NAME OF THE ROOT CLASS

                title = "Export Template Data Object";
                defaultExtension = "";
                string saveDialogFilter = InternationalisationText.SaveTdoFilter;
                // Suggestion lists are kept in the user settings and created on first use, so they
                // are remembered between sessions once Save is called.
                if (Properties.Settings.Default.tdoExportLocationSuggestions == null)
                {
                    Properties.Settings.Default.tdoExportLocationSuggestions = new System.Collections.Specialized.StringCollection();
                }
                exportLocationSuggestions = Properties.Settings.Default.tdoExportLocationSuggestions;
            }
            else if (exportType == ExportType.ExportTemplateFileSet)
            {
                exportSettings = new TemplateFileSetExportSettings();
                defaultFileName = FileNameWithoutExtOrPath;
                title = "Export Template File Set";
                defaultExtension = "zip";
                if (Properties.Settings.Default.tfsExportLocationSuggestions == null)
                {
                    Properties.Settings.Default.tfsExportLocationSuggestions = new System.Collections.Specialized.StringCollection();
                }
                exportLocationSuggestions = Properties.Settings.Default.tfsExportLocationSuggestions;

            }
            else if (exportType == ExportType.ExportOptOnly)
            {
                exportSettings = new OptExportSettings();
                defaultFileName = FileNameWithoutExtOrPath;
                title = "Export Operational Template";
                defaultExtension = "opt";
                string saveDialogFilter = InternationalisationText.SaveOPTFilter;
                if (Properties.Settings.Default.optExportLocationSuggestions == null)
                {
                    Properties.Settings.Default.optExportLocationSuggestions = new System.Collections.Specialized.StringCollection();
                }
                exportLocationSuggestions = Properties.Settings.Default.optExportLocationSuggestions;
            }
            else if (exportType == ExportType.ExportTds)
            {
                exportSettings = new TdsExportSettings();
                defaultFileName = FileNameWithoutExtOrPath;
                title = "Export Template Data Schema";
                defaultExtension = "xsd";
                string saveDialogFilter = InternationalisationText.SaveTDSFilter;
                if (Properties.Settings.Default.tdsExportLocationSuggestions == null)
                {
                    Properties.Settings.Default.tdsExportLocationSuggestions = new System.Collections.Specialized.StringCollection();
                }
                exportLocationSuggestions = Properties.Settings.Default.tdsExportLocationSuggestions;
            }
            else if (exportType == ExportType.ExportOfm)
            {
                exportSettings = new OfmExportSettings();
                defaultFileName = FileNameWithoutExtOrPath;
                title = "Export Ocean Form Definition";
                defaultExtension = "ofm";
                string saveDialogFilter = InternationalisationText.SaveOFMFilter;
                // OFM suggestions are a new list each time and are not stored in the settings, so
                // earlier OFM locations are not offered again.
                exportLocationSuggestions=new System.Collections.Specialized.StringCollection();
            }
            else if (exportType == ExportType.ExportTreeHtml)
            {
                if (tvTemplate == null || Template == null)
                {
                    return;
                }

                exportSettings = new HtmlTreeExportSettings();
                defaultFileName = FileNameWithoutExtOrPath;
                title = "Export Hierarchical HTML";
                defaultExtension = "html";
                if (Properties.Settings.Default.htmlExportLocationSuggestions == null)
                {
                    Properties.Settings.Default.htmlExportLocationSuggestions=new System.Collections.Specialized.StringCollection();
                }
                // The configured HTML output path is appended to the saved list on every HTML
                // export, so the same entry can appear more than once.
                Properties.Settings.Default.htmlExportLocationSuggestions.Add(PathHelper.AbsolutePath(Properties.Settings.Default.HtmlOutPutPath));
                exportLocationSuggestions = Properties.Settings.Default.htmlExportLocationSuggestions;
            }
            else if (exportType == ExportType.ExportTabularHtml)
            {
                if (tvTemplate == null || Template == null)
                {
                    return;
                }

                exportSettings = new HtmlTableExportSettings();
                // The "_tabular" suffix keeps the tabular HTML from overwriting the hierarchical
                // HTML export of the same template by default.
                defaultFileName = FileNameWithoutExtOrPath + "_tabular";
                title = "Export Tabular HTML";
                defaultExtension = "html";
                if (Properties.Settings.Default.htmlExportLocationSuggestions == null)
                {
                    Properties.Settings.Default.htmlExportLocationSuggestions = new System.Collections.Specialized.StringCollection();
                }
                Properties.Settings.Default.htmlExportLocationSuggestions.Add(PathHelper.AbsolutePath(Properties.Settings.Default.HtmlOutPutPath));
                exportLocationSuggestions = Properties.Settings.Default.htmlExportLocationSuggestions;
            }
            else if (exportType == ExportType.ExportCsv)
            {
                exportSettings = new CsvExportSettings();
                title = "Export Comma-Separated Values (CSV)";
                defaultFileName = FileNameWithoutExtOrPath;
                defaultExtension = "csv";
                if (Properties.Settings.Default.csvExportLocationSuggestions == null)
                {
                    Properties.Settings.Default.csvExportLocationSuggestions = new System.Collections.Specialized.StringCollection();
                }
                exportLocationSuggestions = Properties.Settings.Default.csvExportLocationSuggestions;
            }
            else
            {
                throw new Exception("Expected export type to be in 'ExportType' enumeration");
            }

            // An empty list is seeded with the repository's template folder, so the dialog always
            // has at least one location to offer.
            if (exportLocationSuggestions.Count == 0)
            {
                exportLocationSuggestions.Add(Repository.TemplatePath);
            }

            ExportDialog exportDialog = new ExportDialog(title, exportSettings, exportLocationSuggestions, defaultFileName,
                                                      defaultExtension);

            // Cancelling the dialog returns before the settings are saved, so changes made to the
            // suggestion lists during this call are not written to disk by this method.
            DialogResult saveResult = exportDialog.ShowDialog(Program.templateDesigner);
            if (saveResult != DialogResult.OK)
            {
                return;
            }
            Properties.Settings.Default.Save();

            // A missing target folder is created before the overwrite check and before export.
            if (!Directory.Exists(Path.GetDirectoryName(exportDialog.FileNamePath)))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(exportDialog.FileNamePath));
            }
            //Check if output file exists and warns user before overwritting the file
            if (File.Exists(exportDialog.FileNamePath)
                || (exportType == ExportType.ExportCsv && File.Exists(Path.ChangeExtension(exportDialog.FileNamePath, "items.csv"))))
            {
                string message = "This operation will overwrite an existing file. Are you sure?";
                string caption = "Confirm file overwrite";
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult confirm;

                confirm = MessageBox.Show(message, caption, buttons);
                if (confirm == DialogResult.No)
                {
                    return;
                }
            }

            try
            {
                // The worker gets the target path, the template, its base file name, the
                // repository folders and the export type, and Run does the export in this call.
                exportWorker =
                    new ArtefactBuilderWorker(new ArtefactBuilderWorkerSettings(exportDialog.FileNamePath, Template, 
                        FileNameWithoutExtOrPath,
                        _repository.ArchetypePath, _repository.TemplatePath, 
                        _repository.WorkingArchetypePath,   
                        exportType));
                exportWorker.Run();
            }
            catch (Exception exception)
            {
                string caption = null;
                // Only the OPT caption includes the exception message; the other captions are
                // fixed texts, while the message body always shows the exception text.
                switch (exportType)
                {
                    case ExportType.ExportOptOnly:
                        caption = string.Format(InternationalisationText.ExportOPTFailed, exception.Message);
                        break;
                    case ExportType.ExportTdo:
                        caption = InternationalisationText.ExportTdoFailed;
                        break;
                    case ExportType.ExportTds:
                        caption = InternationalisationText.ExportTDSFailed;
                        break;
                    case ExportType.ExportOfm:
                        caption = InternationalisationText.ExportOFMFailed;
                        break;
                    case ExportType.ExportTemplateFileSet:
                        caption = InternationalisationText.ExportTFSFailed;
                        break;
                    default:
                        caption = InternationalisationText.ExportFailed;
                        break;
                }

                MessageBox.Show(exception.Message, caption,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds a class name from the concept name and the RM type, e.g. "Blood pressure (2)"
        /// with a COMPOSITION type: the brackets become spaces, the text is trimmed, " composition"
        /// is appended, the whole is lower-cased, title-cased to "Blood Pressure  2 Composition"
        /// and spaces are removed to give "BloodPressure2Composition".
        /// </summary>
        private string generateTDOclassName(string conceptName, string rmType)
        {
            // The RM type name is taken as the third dot-separated part of the type's full name,
            // so for a name shaped X.Y.COMPOSITION it is COMPOSITION; a name with fewer than three
            // parts throws IndexOutOfRangeException.
            string[] arr_temp = rmType.Split((char)'.');
            rmType = arr_temp[2];//we want the RM_TYPENAME ONLY

            conceptName = replaceInvalidChars(conceptName);
            // Trimming comes after replacement, so a leading or trailing invalid character does
            // not leave a space in front of a digit check.
            conceptName = conceptName.Trim();
            //HACK - C# cannot create class names starting with numbers, therefore replace leading num with word equiv
            if (conceptName.StartsWith("10"))
            {
                conceptName = "Ten " + conceptName.Substring(2);
            }
            else if (conceptName.StartsWith("0"))
            {
                conceptName = "Zero " + conceptName.Substring(1);
            }
            else if (conceptName.StartsWith("1"))
            {
                conceptName = "One " + conceptName.Substring(1);
            }
            else if (conceptName.StartsWith("2"))
            {
                conceptName = "Two " + conceptName.Substring(1);
            }
            else if (conceptName.StartsWith("3"))
            {
                conceptName = "Three " + conceptName.Substring(1);
            }
            else if (conceptName.StartsWith("4"))
            {
                conceptName = "Four " + conceptName.Substring(1);
            }
            else if (conceptName.StartsWith("5"))
            {
                conceptName = "Five " + conceptName.Substring(1);
            }
            else if (conceptName.StartsWith("6"))
            {
                conceptName = "Six " + conceptName.Substring(1);
            }
            else if (conceptName.StartsWith("7"))
            {
                conceptName = "Seven " + conceptName.Substring(1);
            }
            else if (conceptName.StartsWith("8"))
            {
                conceptName = "Eight " + conceptName.Substring(1);
            }
            else if (conceptName.StartsWith("9"))
            {
                conceptName = "Nine " + conceptName.Substring(1);
            }

            // Lower-casing first makes ToTitleCase capitalise every word, since that method does
            // not touch words already all in capitals.
            string classname = (conceptName + " " + rmType).ToLowerInvariant();
           
            System.Globalization.CultureInfo cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Globalization.TextInfo textInfo = cultureInfo.TextInfo;
            // Title casing follows the current thread culture, so the result can depend on the
            // user's regional settings.
            string titleCaseConceptName = textInfo.ToTitleCase(classname);
            // The Format call gets no arguments, so the text comes back unchanged; the braces that
            // Format would treat as placeholders were already replaced with spaces earlier.
            titleCaseConceptName = string.Format(titleCaseConceptName, new object[] { }).Replace(" ", "");
            return titleCaseConceptName;
        }

        /// <summary>
        /// Replaces each character from the list with a space. Every occurrence of the first
        /// character found is replaced at once, and the search repeats until none is left, e.g.
        /// "a/b.c/d" becomes "a b c d".
        /// </summary>
        private string replaceInvalidChars(string conceptName)
        {
            char[] invalidChars={'<','>','\\','/','(',')','[',']','{','}','.',',',';',':','-','+','=','\'','`','\"','&','?','!','*','#','%','$','~','^','@','|',};
            int invalidCharPos = conceptName.IndexOfAny(invalidChars);
            while (invalidCharPos > -1)
            {
                conceptName = conceptName.Replace(conceptName.Substring(invalidCharPos, 1), " ");

                invalidCharPos = conceptName.IndexOfAny(invalidChars);
            }
            return conceptName;
        }

        #endregion

        /// <summary>
        /// Places the archetype search menu 100 px right of and 10 px above the selected node, and
        /// passes the node's parent and index so the chosen archetype goes into that slot.
        /// </summary>
        private void archetypeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Point newMenuPosition;
            Rectangle nodeBounds = tvTemplate.SelectedNode.Bounds;
            newMenuPosition = new Point(nodeBounds.Left + 100, tvTemplate.SelectedNode.Bounds.Top - 10);
            this.SearchForArchetype((TreeEhrNode)tvTemplate.SelectedNode.Parent, tvTemplate.SelectedNode.Index, newMenuPosition);
        }
        /// <summary>
        /// Shows a node's annotation as its tooltip, writing it only when it differs from the
        /// current tooltip. An empty annotation leaves any earlier tooltip in place, and nodes that
        /// are not TreeEhrNode get an empty tooltip.
        /// </summary>
        private void tvTemplate_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
            TreeEhrNode node = e.Node as TreeEhrNode;
            if (node != null)
            {
                if (node.Annotation != "")
                {
                    if (node.Annotation != node.ToolTipText)
                    {
                        node.ToolTipText = node.Annotation; 
                    }
                }
            }
            else if (e.Node != null)
            {
                e.Node.ToolTipText = "";
            }
        }
        /// <summary>
        /// Toggles whether the node is mandatory by switching MinOccurs between 0 and 1; any
        /// non-zero minimum is treated as mandatory and set back to 0.
        /// </summary>
        private void setMandatoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeEhrNode selectedNode = (TreeEhrNode)tvTemplate.SelectedNode;
            if (selectedNode.MinOccurs == 0)
            {
                selectedNode.MinOccurs = 1;
                selectedNode.ResetOccurrences(); //the preceeding method removes multiples parent therefore we reset it
            }
            else
            {
                selectedNode.MinOccurs = 0;
            }
            tvTemplate.Refresh();//needed to colour cardinalities
            onUpdateProperties(selectedNode);
        }

        /// <summary>
        /// Clears the slot highlighting shown during a drag when the drag leaves the tree.
        /// </summary>
        private void tvTemplate_DragLeave(object sender, EventArgs e)
        {
            UnHighLightValidSlots();
        }

        public string GetErrors()
        {
            return DocumentErrors.GetErrors();
        }
        /// <summary>
        /// The returned errors are discarded; the call is made only for its clearing effect.
        /// </summary>
        public void ClearErrors()
        {
            DocumentErrors.GetAndClearErrors();
        }

        /// <summary>
        /// Retrieves the Template:TableView mappings 
        /// </summary>
        public string TemplateTableViewMappings
        {
            get
            {
                // The mappings are built from the second root node, so a tree with fewer than two
                // roots gives an empty string.
                if (tvTemplate.Nodes.Count < 2)
                    return string.Empty;
                templateMappings templateMappings = TemplateTableViewMappingBuilder.Build(tvTemplate.Nodes[1],
                                                                                          FileNameWithoutExtOrPath);
                StringBuilder returnXml = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings { Indent = true };
                
                using (XmlWriter xtw = XmlWriter.Create(returnXml, settings))
                {
                    // The XML declaration is written as a processing instruction before the
                    // serialized mappings.
                    xtw.WriteProcessingInstruction("xml", @"version=""1.0"" encoding=""UTF-8""");
                    templateMappings.XmlSerializer.Serialize(xtw, templateMappings);
                }
                return returnXml.ToString();
            }
        }
        private void tipTemplate_Popup(object sender, PopupEventArgs e)
        {

        }

        /// <summary>
        /// Removes the final bracketed predicate, e.g. "/data/items[at0002]" becomes "/data/items";
        /// a path not ending in "]", or with no "[", is returned unchanged.
        /// </summary>
        private string RemoveLastPredicate(string path)
        {
            if (path.EndsWith("]"))//Remove the last set of square brackets
            {
                int ndx = path.LastIndexOf("[");
                if (ndx > -1)
                {
                    return path.Substring(0, ndx);
                }
            }
            return path;
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer,
            // and then the base control cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
