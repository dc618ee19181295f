/*
 * A WinForms control that shows an openEHR template as a tree and moves it between files, the
 * repository and the in-memory TEMPLATE object. Loading goes OpenFile → GetTemplateFromFile
 * (parse, annotation check) → integrity validation → the Template setter, which rebuilds the tree
 * with metadata at node 0 and the definition root at node 1. Reading Template rebuilds the
 * definition from node 1 only when _updated is false, and the IsDirty setter keeps _updated as its
 * opposite. Saving reads Template, optionally adds per-archetype integrity checks, and writes
 * through the one shared _templateParser. The isLoading flag keeps the load from changing
 * warnOnCloseToSave.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using EhrClasses;
using System.Linq;
using EhrClasses.openEHR.Common;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Data_structures;
using EhrReaders;
using EhrReaders.Template;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using static TemplateTool.TemplateDesigner;
using TemplateTool;
using TemplateTool.Annotations;
using TemplateTool.Documentation;
using TemplateTool.Export;
using TemplateTool.RMAttributes;

#endregion

namespace TemplateTool
{
    /// <summary>
    /// Used by the Template Designer to display an Ehr Template.
    /// </summary>
    public partial class templateDisplay : UserControl
    {
        #region Variables

        /// <summary>
        /// IsBusy reads this worker, and a null worker counts as not busy.
        /// </summary>
        private ArtefactBuilderWorker exportWorker;
        /// <summary>
        /// Multicast delegate behind the OpenWindow event, invoked by OnOpenWindow only when it has
        /// subscribers.
        /// </summary>
        private OpenFileHandler openWindow;
        /// <summary>
        /// Delegate behind the updateTemplateNodeProperties event, raised by onUpdateProperties
        /// with the selected node.
        /// </summary>
        private UpdateProperties updateTemplateWindowProperties;

        /// <summary>
        /// Built from a fixed code string in InitialiseVariables and passed to the EhrReader when
        /// EHR_Reader first creates it.
        /// </summary>
        protected EhrClasses.openEHR.Data_types.CODE_PHRASE _territory;
        /// <summary>
        /// Its display text is the terminology rubric looked up for the current UI language in
        /// InitialiseVariables.
        /// </summary>
        protected EhrClasses.openEHR.Data_types.DV_CODED_TEXT _setting;
        /// <summary>
        /// Model behind the tree: the Template setter replaces it, and the getter refreshes its
        /// annotations, view and definition from tvTemplate.
        /// </summary>
        protected TEMPLATE currentTemplate;
        /// <summary>
        /// Created lazily by EHR_Reader; stays null until that property is first read.
        /// </summary>
        private EhrReader _ehr_reader;
        private WindowEdited isDirtyChanged;
        private ErrorsToDisplay displayErrors;
        /// <summary>
        /// One-shot request from MarkDirtyAfterTemplateLoad, applied and reset by OpenFile(string)
        /// only after a successful load.
        /// </summary>
        private bool markedDirtyAfterTemplateLoaded = false;

        /// <summary>
        /// True when currentTemplate.definition already matches the tree; the IsDirty setter stores
        /// the opposite of the dirty flag here, so marking dirty forces the next Template read to
        /// rebuild the definition.
        /// </summary>
        private bool _updated;

        /// <summary>
        /// The reference is readonly but the contents are not; callers fill and read it through
        /// TermBindings.
        /// </summary>
        private readonly Dictionary<String, Bindings> _termBindings = new Dictionary<string, Bindings>();

        /// <summary>
        /// When false, exceptions in GetTemplateFromId and the Template setter are rethrown instead
        /// of shown in a message box.
        /// </summary>
        public bool CanDisplayMessageBox = true;

        private BeginDragHandler beginDrag;

        /// <summary>
        /// Raised when a node of the template starts being dragged.
        /// </summary>
        public event BeginDragHandler BeginDrag
        {
            add { beginDrag += value; }
            remove { beginDrag -= value; }
        }
        private TreeEhrNode activeSlotNode;
        private bool showCardinalityConstraint;
        private ToolStripStatusLabel toolStripDragStatusLabel = new ToolStripStatusLabel();
        private string separator = " ";

        /// <summary>
        /// Designer-created container and controls, all set up by InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ContextMenuStrip contextMenuTemplate;
        public AnnotatedTemplateTree tvTemplate;
        private ToolStripMenuItem deleteArchetypeToolStripMenuItem;
        private ToolStripMenuItem setNoOccurrenceToolStripMenuItem;
        private ToolStripMenuItem showAllModifiiedToolStripMenuItem;
        private ToolStripMenuItem viewCardinalityConstraintToolStripMenuItem;
        private ToolStripMenuItem cloneNodeToolStripMenuItem;
        private ToolStripMenuItem hideOnFormToolStripMenuItem;
        private ToolStripMenuItem expandAllChildrenToolStripMenuItem;
        private ToolStripMenuItem templateToolStripMenuItem;
        private ToolStripMenuItem releaseToolStripMenuItem;
        private ToolStripMenuItem createToolStripMenuItem;
        private ToolStripMenuItem editarchetypeToolStripMenuItem;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem archetypeToolStripMenuItem;
        private ToolStripMenuItem addTemplateToolStripMenuItem;
        private ToolTip tipTemplate;
        private ToolTip tipArchetypelist;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem setMultiOccurenceToolStripMenuItem;
        private ToolStripMenuItem setSingleOccurenceToolStripMenuItem;
        private ToolStripMenuItem setMandatoryToolStripMenuItem;
        private ImageList imageListEhrTypes;

        #endregion

        #region Constructor, destructor

        /// <summary>
        /// Create the new display.
        /// </summary>
        public templateDisplay()
        {
            // Must run first: InitialiseVariables uses tvTemplate, the menu items and
            // contextMenuTemplate, which only exist after this call.
            InitializeComponent();

            tvTemplate.Font = SystemFonts.IconTitleFont;

            // This DesignMode checks the process name, so when the control is hosted in devenv no
            // template, metadata nodes or menu texts are set up.
            if (!DesignMode)
            {
                InitialiseVariables();
            }
        }

        /// <summary>
        /// Has effect only if called before OpenFile(string); a failed open leaves the request
        /// pending for the next open.
        /// </summary>
        public void MarkDirtyAfterTemplateLoad()
        {
            // loading a template clears the dirty flag, so this flag makes OpenFile set it again once the template is loaded
            markedDirtyAfterTemplateLoaded = true;


        }


        /// <summary>
        /// Read from settings on every save, so a change to the setting applies to the next save
        /// without reloading.
        /// </summary>
        private bool WriteFormattedXml { get { return Properties.Settings.Default.WriteFormattedXml; } }


        /// <summary>
        /// The reader built by EHR_Reader receives the repository only when it is created, so
        /// assigning Repository later does not reach an existing reader.
        /// </summary>
        public TemplateRepository Repository
        {
            get { return _repository; }
            set
            {
                _repository = value;
            }
        }


        public bool IsBusy
        {
            get
            {
                if (exportWorker == null) return false;
                return exportWorker.IsBusy;
            }
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by callers show up directly in this
        /// control's bindings.
        /// </summary>
        public Dictionary<string, EhrReaders.Bindings> TermBindings { get { return _termBindings; } }

        /// <summary>
        /// One parser shared by file opening, XML reading and both save paths; the Template setter
        /// reads its FileName when it saves straight after a load.
        /// </summary>
        readonly TemplateParser _templateParser = new TemplateParser();

        public bool DesignMode
        {
            // True only when the current process is named devenv, the designer host process.
            get { return (Process.GetCurrentProcess().ProcessName == "devenv"); }
        }

        /// <summary>
        /// Scaffolding for some codings from openehr terminology.
        /// </summary>
        protected virtual void InitialiseVariables()
        {
            // The territory code string is used as given and only reaches the EhrReader.
            _territory = new CODE_PHRASE("ISO 1366::036");
            // Looks up the rubric for code 433 in the current culture's two-letter language, so
            // the setting's text follows the UI language.
            string s = OpenEhrTerminologyAccess.RubricForCode("433", CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
            _setting = new DV_CODED_TEXT(s, "433", "openEHR", "");
            currentTemplate = new TEMPLATE();
            // A fresh GUID gives each new, unsaved template its own id; SaveFileAs may replace it
            // later.
            currentTemplate.id = Guid.NewGuid().ToString();
            // FileName still holds the localised new-template text here, so an unsaved template is
            // named after that placeholder.
            currentTemplate.name = FileName;
            // Puts the metadata node at tree index 0, ahead of any definition root that a later
            // load adds at index 1.
            CreateMetadataNodes();
            addToolStripMenuItem.Text = InternationalisationText.Add;
            archetypeToolStripMenuItem.Text = InternationalisationText.Archetype;
            addTemplateToolStripMenuItem.Text = InternationalisationText.Template;
            contextMenuTemplate.Renderer = new RadioCheckRenderer();
        }
        #endregion

        #region Event handling

        protected void OnOpenWindow(object sender, OpenFileEventArgs e)
        {
            if (openWindow != null) openWindow(sender, e);
        }

        public void onUpdateProperties(TreeEhrNode selectedNode)
        {
            // Tells listeners the node belongs to the template display, then pushes the same node
            // to the annotations dock and the RM attributes dock.
            if (updateTemplateWindowProperties != null) updateTemplateWindowProperties(this, new UpdatePropertiesEventArgs(selectedNode, dockedFormType.TemplateDisplay));
            UpdateAnnotations(selectedNode);
            UpdateRmAttributes(selectedNode);
        }
 
        public void UpdateRmAttributes(TreeEhrNode selectedNode)
        {
            // Works only when the parent window implements ITemplateToolWindow; otherwise nothing
            // is updated.
            ITemplateToolWindow templateToolWindow = Parent as ITemplateToolWindow;
            if (templateToolWindow == null) return;
            RMAttributesDock rmAttributesDock = null;
            // Uses the first RMAttributesDock found among the dock panel contents; if none is
            // docked the method returns quietly.
            foreach (WeifenLuo.WinFormsUI.Docking.IDockContent d in templateToolWindow.WindowsManager.DockPanelTemplateTool.Contents)
            {
                rmAttributesDock = d as RMAttributesDock;
                if (rmAttributesDock != null)
                    break;
            }
            if (rmAttributesDock == null) return;
            rmAttributesDock.DisplayAttributes(selectedNode);
        }

        public void UpdateAnnotations(TreeEhrNode selectedNode)
        {
            ITemplateToolWindow templateToolWindow = Parent as ITemplateToolWindow;
            if (templateToolWindow == null) return;
            AnnotationsDock annotationsDock = null;
            // Same lookup as UpdateRmAttributes, but for the first AnnotationsDock; returns
            // quietly when none is open.
            foreach (WeifenLuo.WinFormsUI.Docking.IDockContent d in templateToolWindow.WindowsManager.DockPanelTemplateTool.Contents)
            {
                annotationsDock = d as AnnotationsDock;
                if (annotationsDock != null)
                    break;
            }
            if (annotationsDock == null) return;
            annotationsDock.DisplayAnnotations(selectedNode);
        }

        public event OpenFileHandler OpenWindow
        {
            // Delegate.Combine and Delegate.Remove act like += and -=, and removing a handler that
            // was never added leaves the list unchanged.
            add { openWindow = (OpenFileHandler)Delegate.Combine(openWindow, value); }
            remove { openWindow = (OpenFileHandler)Delegate.Remove(openWindow, value); }
        }

        public event UpdateProperties updateTemplateNodeProperties
        {
            add { updateTemplateWindowProperties = (UpdateProperties)Delegate.Combine(updateTemplateWindowProperties, value); }
            remove { updateTemplateWindowProperties = (UpdateProperties)Delegate.Remove(updateTemplateWindowProperties, value); }
        }

        public event ErrorsToDisplay DisplayErrors
        {
            add { displayErrors = (ErrorsToDisplay)Delegate.Combine(displayErrors, value); }
            remove { displayErrors = (ErrorsToDisplay)Delegate.Remove(displayErrors, value); }
        }

        private void CreateMetadataNodes()
        {
            // Builds the template-properties node with Name and Purpose children, all typed
            // MetaData so they are not treated as archetype content.
            var node = new TreeEhrNode(InternationalisationText.TemplateProperties, TreeEhrNode.EhrType.MetaData);
            node.Nodes.Add(new TreeEhrNode(InternationalisationText.Name, TreeEhrNode.EhrType.MetaData));
            node.Nodes.Add(new TreeEhrNode(InternationalisationText.Purpose, TreeEhrNode.EhrType.MetaData));
            // Added after Nodes.Clear in the Template setter, so after a load this is node 0 and
            // the definition root is node 1, the index that the Template getter and
            // AddIntegrityChecks read.
            tvTemplate.Nodes.Add(node);
        }

        #endregion

        #region Object properties

        private EhrReaders.EhrReader EHR_Reader
        {
            get {
                // Created on first access with the current territory, the path-naming setting and
                // the repository; later reads return the same reader.
                if (_ehr_reader == null)
                {
                    _ehr_reader = new EhrReaders.EhrReader(new TerminologyAccess(), _territory, Properties.Settings.Default.UseOriginalLangNameInPath);
                    _ehr_reader.SetRepository(_repository);
                }
                return _ehr_reader;
            }
        }

        private bool _is_dirty;
        private TemplateRepository _repository;
        /// <summary>
        /// <para>Contains whether or not this GUI element has changed since it was loaded or last saved.</para>
        /// </summary>
        public bool IsDirty
        {
            get { return _is_dirty; }
            set
            {
                _is_dirty = value;
                // false dirty → _updated true, so Template returns the cached definition; true
                // dirty → _updated false, so the next read rebuilds it.
                _updated = !value;

                // Listeners hear every assignment, even when the value is unchanged.
                if (isDirtyChanged != null) isDirtyChanged(this, new IsDirtyEventArgs(value));
                // While OpenFile(string) is loading, warnOnCloseToSave is left alone; since
                // OpenFile sets IsDirty = true before clearing isLoading, a template marked dirty
                // after load does not set warnOnCloseToSave.
                if (!isLoading)
                {
                    warnOnCloseToSave = value;
                }
            }
        }

        /// <summary>
        /// Starts true; SaveFile sends new templates to SaveFileAs, and OpenFile(string) and
        /// SaveFileAs set it to false.
        /// </summary>
        private bool _is_new = true;
        /// <summary>
        /// <para>Contains whether or not this GUI element represents a newly created window, i.e. not loaded from file.</para>
        /// </summary>
        public bool IsNew
        {
            get { return _is_new; }
            set { _is_new = value; }
        }

        /// <summary>
        /// Starts as the localised new-template text rather than a path; SaveFileAs compares
        /// against that text to decide what name to offer.
        /// </summary>
        private string _fileName = InternationalisationText.NewTemplate;
        /// <summary>
        /// <para>Contains the filename of the loaded Template.</para>
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }

        public string FileNameWithoutExtOrPath
        {
            get
            {
                // A path is trimmed only if the file exists; an unsaved or deleted file falls back
                // to the template's name.
                if (_fileName != null && _fileName != "")
                {
                    var fi = new FileInfo(_fileName);
                    if (fi.Exists)
                    {
                        // Cuts at the last dot, so "C:\t\vitals.v1.oet" gives "vitals.v1", and a
                        // name with no dot is returned whole.
                        int pos = fi.Name.LastIndexOf(".");
                        if (pos > -1)
                        {
                            return fi.Name.Substring(0, pos);
                        }
                        return fi.Name;
                    }
                }
                return currentTemplate.name;
            }
        }

        #endregion

        #region Open & Save

        /// <summary>
        /// Static, so every display shares one dialog, and its initial directory comes from the
        /// first instance's repository.
        /// </summary>
        private static OpenFileDialog openFileDialog;


        public bool OpenFile()
        {
            if (openFileDialog == null)
            {
                openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = InternationalisationText.TemplatesAllFilter;
                openFileDialog.Title = InternationalisationText.OceanTemplateDesigner;
                openFileDialog.AddExtension = true;
                openFileDialog.RestoreDirectory = false;
                openFileDialog.InitialDirectory = Repository.TemplatePath;
                openFileDialog.CheckFileExists = true;
            }
            // Short-circuit order: a cancelled dialog or an empty file name returns false without
            // calling OpenFile(string).
            return (openFileDialog.ShowDialog() == DialogResult.OK
                    && !String.IsNullOrEmpty(openFileDialog.FileName)
                    && OpenFile(openFileDialog.FileName));
        }

        public bool WarnOnCloseToSave
        {
            get { return warnOnCloseToSave; }
        }

        private bool warnOnCloseToSave;
        private bool isLoading;
        private bool incompatibleAnnotationsEncounteredDuringOpen;
        public bool OpenFile(string aFileName)
        {
            // Suppresses warnOnCloseToSave changes from the IsDirty assignments made while the
            // tree is rebuilt.
            isLoading = true;            
            // Reset for each open so the incompatible-annotations message can appear again for
            // this file.
            incompatibleAnnotationsEncounteredDuringOpen = false;
            TEMPLATE template = GetTemplateFromFile(aFileName);

            // Validation runs only for a parsed template, and only an explicit No stops the load;
            // any other answer continues.
            if (template != null && ValidateIntegrity(template.integrity_checks) != DialogResult.No && !incompatibleAnnotationsEncounteredDuringOpen) //default is to carry on loading
            {
                // The setter rebuilds the tree and clears IsDirty, so any dirty marking has to
                // come after this line.
                this.Template = template;                

                if (!incompatibleAnnotationsEncounteredDuringOpen)
                {
                    if (markedDirtyAfterTemplateLoaded)
                    {
                        IsDirty = true;
                        markedDirtyAfterTemplateLoaded = false;
                    }
                    // File name and IsNew change only on success, so a failed open leaves the
                    // previous file's state intact.
                    _fileName = aFileName;
                    _is_new = false;
                    isLoading = false;
                    return true;
                }
            }
            // Every failure path ends here with isLoading cleared and false returned.
            isLoading = false;
            return false;
        }

        private bool ContainsIncompatibleAnnotations(TEMPLATE openTemplate)
        {
            // With SupportXMLAnnotations enabled this always returns false; otherwise any
            // annotation item whose Item is not a string counts as incompatible.
            if (!Properties.Settings.Default.SupportXMLAnnotations && openTemplate.annotations != null)
            {
                foreach (var annotation in openTemplate.annotations)
                {
                    foreach (var item in annotation.items)
                    {
                        if (!(item.Item is string))
                            return true;
                    }
                }
            }
            return false;
        }

        private TEMPLATE GetTemplateFromFile(string aFileName)
        {
            TEMPLATE template = null;
            // The parser keeps the parsed template and its status; on failure Status() is what the
            // user sees.
            _templateParser.OpenFile(aFileName);
            if (_templateParser.TemplateAvailable())
            {
                template = _templateParser.Template;
            }
            else
            {
                MessageBox.Show(_templateParser.Status(), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            if (template != null)
            {
                // An incompatible template is rejected by returning null, and the user is told
                // only once per open because the flag is set on the first hit.
                if (this.ContainsIncompatibleAnnotations(template))
                {
                    if (!incompatibleAnnotationsEncounteredDuringOpen)
                    {
                        incompatibleAnnotationsEncounteredDuringOpen = true;
                        MessageBox.Show("The template '" + template.name + "' contains XML annotations, which are not compatible with the current settings. To enable opening and editing of this template, please set the application setting 'SupportXMLAnnotations' to True. However, this is NOT recommended as it would generate a non-standard operational template Incompatible template annotations");
                    }
                    return null;
                }
                // Convert any non-standard XML comment annotations introduced by previous versions of Template Designer ...
                Lanrafen.KnowledgeRepository.ArtefactBuilders.TemplateArtefactBuilder.ConvertNonstandardAnnotations(template);
            }
            // Null when parsing failed or annotations were rejected; otherwise annotations have
            // been converted in place.
            return template;
        }

        /// <summary>
        /// Reads the template as passed as XML
        /// </summary>
        private TEMPLATE GetTemplateFromXml(string xmlString)
        {
            // Mirrors GetTemplateFromFile for an XML string; it shares the
            // incompatible-annotations flag, which only OpenFile(string) resets, so after one
            // warning later XML reads stay silent until the next file open.
            TEMPLATE template = null;
            _templateParser.ReadXml(xmlString);
            if (_templateParser.TemplateAvailable())
            {
                template = _templateParser.Template;
            }
            else
            {
                MessageBox.Show(_templateParser.Status(), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            if (template != null)
            {
                if (this.ContainsIncompatibleAnnotations(template))
                {
                    if (!incompatibleAnnotationsEncounteredDuringOpen)
                    {
                        incompatibleAnnotationsEncounteredDuringOpen = true;
                        MessageBox.Show("This template '" + template.name + "' contains XML annotations, which are not compatible with the current settings. To enable opening and editing of this template, please set the application setting 'SupportXMLAnnotations' to True. However, this is NOT recommended as it would generate a non-standard operational template Incompatible template annotations");
                    }
                    return null;
                }
                // Convert any non-standard XML comment annotations introduced by previous versions of Template Designer ...
                Lanrafen.KnowledgeRepository.ArtefactBuilders.TemplateArtefactBuilder.ConvertNonstandardAnnotations(template);
            }
            return template;
        }

        /// <summary>
        /// Retrieves a template string from the repository and then passes it to be parsed.
        /// </summary>
        /// <param name="templateId">The id of the template to retrieve.</param>
        /// <param name="templateName">The name of the template</param>
        /// <returns>the built template object</returns>
        internal TEMPLATE GetTemplateFromId(string templateId, string templateName)
        {
            TEMPLATE template = null;
            try
            {
                // A null string from the repository means the id was not found; the user is told
                // and null is returned.
                string templateString = _repository.GetTemplate(templateId, templateName);
                if (templateString != null)
                {
                    template = GetTemplateFromXml(templateString);
                    
                }
                else
                    MessageBox.Show(string.Format(InternationalisationText.ErrorUnableOpenTemplate, InternationalisationText.ErrorInvalidID), InternationalisationText.OceanTemplateDesigner);
            }
            catch (Exception ex)
            {
                // Repository or parsing exceptions become a message box, or are rethrown when
                // CanDisplayMessageBox is false.
                if (CanDisplayMessageBox) MessageBox.Show(ex.Message, InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else throw ex;
            }
            return template;
        }

        /// <summary>
        /// Saves the current file (Filename). If the file does not exist yet it calls Save As and asks for a filename.
        /// </summary>
        public bool SaveFile()
        {
            // Reading Template rebuilds the definition if the tree changed, so the parser gets the
            // current tree.
            _templateParser.Template = this.Template;
            // A file deleted or never written on disk is treated as new and goes to Save As.
            if (System.IO.File.Exists(_fileName))
            {
                _templateParser.FileName = _fileName;
            }
            else
            {
                _is_new = true;
            }

            if (_is_new)
            {
                // Seeds _fileName with the bare template name so SaveFileAs can offer it as the
                // default file name.
                if (!String.IsNullOrEmpty(currentTemplate.name))
                {
                    _fileName = Template.name;
                }
                else
                {
                    _fileName = InternationalisationText.NewTemplate;
                }
                return SaveFileAs();
            }
            else
            {
                Cursor = Cursors.WaitCursor;

                // Integrity checks are written into the template before it is serialised.
                if (Repository.UseIntegrityChecks)
                {
                    AddIntegrityChecks();
                }

                if (WriteFormattedXml)
                {
                    _templateParser.SaveFormattedFile();
                }
                else
                {
                    _templateParser.SaveFile();
                }

                // On failure the template stays dirty and false is returned; unlike SaveFileAs, no
                // parser status is shown here.
                if (!_templateParser.WriteFileError)
                {
                    IsDirty = false;
                    Cursor = Cursors.Default;
                    warnOnCloseToSave = false;
                    return true;
                }
                else
                {
                    Cursor = Cursors.Default;
                }
            }
            return false;
        }

        /// <summary>
        /// Saves the file associated with the current window. If just created, uses Save As.
        /// </summary>
        /// <param name="requestPermission">indicates whether to ask the user permission if they want to save the file</param>
        public bool SaveFile(bool requestPermission)
        {
            // Yes saves; No clears the dirty flag without saving and reports success; Cancel
            // returns false so the caller can abort closing.
            if (requestPermission)
            {

                /* Ask User if okay to save*/
                switch (MessageBox.Show(string.Format(InternationalisationText.SaveChangesTo, this.FileName), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        return SaveFile();

                    case DialogResult.No:
                        this.IsDirty = false;
                        return true;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            else
            {
                return SaveFile();
            }
            // Reached only if the message box returns a result other than Yes, No or Cancel.
            return false;

        }

        /// <summary>
        /// Static like openFileDialog, so all displays share one save dialog and its first initial
        /// directory.
        /// </summary>
        private static SaveFileDialog sfDialog;

        /// <summary>
        /// Save the template to disk
        /// </summary>
        /// <returns>the result of the save file dialog</returns>
        internal bool SaveFileAs()
        {
            requestChangeGUID aGUIDRequest;
            // Only a template already saved or loaded is asked whether to get a new id; cancelling
            // that question cancels the whole Save As.
            if (!this.IsNew)
            {

                aGUIDRequest = new requestChangeGUID();

                DialogResult aResult = aGUIDRequest.ShowDialog(this);

                if (aResult != DialogResult.Cancel)
                {
                    if (aGUIDRequest.NewID)
                    {
                        // A new GUID lets the copy be told apart from the original, and the
                        // properties window is refreshed to show it; this cast assumes the parent
                        // is a DockedTemplateDisplay.
                        Template.id = Guid.NewGuid().ToString();

                        ((DockedTemplateDisplay)this.Parent).WindowsManager.RefreshPropertiesWindow();
                    }
                }
                else
                {
                    return false;
                }
            }

            if (Repository.UseIntegrityChecks)
            {
                AddIntegrityChecks();
            }

            _templateParser.Template = Template;
            if (sfDialog == null)
            {
                sfDialog = new SaveFileDialog();
                sfDialog.Filter = InternationalisationText.TemplateFileFilter;
                sfDialog.AddExtension = true;
                sfDialog.InitialDirectory = Repository.TemplatePath;
                sfDialog.OverwritePrompt = true;
                sfDialog.DefaultExt = "oet";
            }

            string fileNameNoExt;

            // "C:\t\vitals.oet" offers "vitals"; any other value is used whole, so the placeholder
            // text or a name without .oet is kept as is.
            if (Path.GetExtension(_fileName) == ".oet")
            {
                fileNameNoExt = Path.GetFileNameWithoutExtension(_fileName);
            }
            else
            {
                fileNameNoExt = Path.GetFileName(_fileName);
            }

            // The new-template placeholder is replaced by the template's real name when it has
            // one.
            if (fileNameNoExt == InternationalisationText.NewTemplate && !String.IsNullOrEmpty(currentTemplate.name))
            {
                sfDialog.FileName = Template.name;
            }
            else
            {
                sfDialog.FileName = fileNameNoExt;
            }

                // File watching is paused while the dialog is open, and the finally block turns it
                // back on even if ShowDialog throws.
                Repository.EnableTemplateFileWatch = false;


                bool result;

                try
                {
                    result = (sfDialog.ShowDialog() == DialogResult.OK
                       && !String.IsNullOrEmpty(sfDialog.FileName));
                }
                finally
                {
                    Repository.EnableTemplateFileWatch = true;
                }

                if (result)
                {
                    // A template still carrying the placeholder name takes its name from the
                    // chosen file, e.g. "C:\t\bp.oet" gives "bp".
                    if (_templateParser.Template.name == InternationalisationText.NewTemplate)
                    {
                        _templateParser.Template.name = Path.GetFileNameWithoutExtension(sfDialog.FileName);
                    }

                    Cursor = Cursors.WaitCursor;
                    if (WriteFormattedXml)
                    {
                        _templateParser.WriteFormattedFile(sfDialog.FileName);
                    }
                    else
                    {
                        _templateParser.WriteFile(sfDialog.FileName);
                    }

                    // On a write error the parser status is shown and IsNew, _fileName and the
                    // dirty flag are left unchanged.
                    if (_templateParser.WriteFileError)
                    {
                        MessageBox.Show(_templateParser.Status(), InternationalisationText.OceanTemplateDesigner);
                        Cursor = Cursors.Default;
                        return false;
                    }
                    // Success clears dirty and new state and points _fileName at the chosen path
                    // for later plain saves.
                    IsDirty = false;
                    IsNew = false;
                    _fileName = sfDialog.FileName;
                    warnOnCloseToSave = false;
                    Cursor = Cursors.Default;
                    return true;
                }
                else
                {
                    Cursor = Cursors.Default;
                }
            return false;
        }
        #endregion
        #region Update & Export
//========================================================================
// Template - get/set
//------------------------------------------------------------------------

        public TEMPLATE Template
        {
            get
            {
                // Annotations and view constraints are copied from the tree on every read, even
                // when the cached definition is reused.
                currentTemplate.annotations = tvTemplate.ResourceAnnotations.GetEhrReaderResourceAnnotations();
                currentTemplate.view = tvTemplate.ViewConstraints.GetEhrReaderViewConstraints();
                // do not update the currentTemplate if it hasn't changed
                if (_updated) return currentTemplate;
                // The old definition is dropped first, so a tree holding only the metadata node
                // yields a template with no definition.
                currentTemplate.definition = null;
                if (tvTemplate.GetNodeCount(false) > 1)
                {
                    // Node 1 is the definition root because the metadata node is node 0.
                    TreeEhrNode ehrNode = (TreeEhrNode)tvTemplate.Nodes[1];
                    currentTemplate.definition = GetTemplateDefinition(ehrNode);
                }
                _updated = true;
                return currentTemplate;
            }
            set
            {
                // Assigning null is ignored, leaving the tree and currentTemplate unchanged.
                if (value == null)
                    return;
                try
                {
                    Cursor = Cursors.WaitCursor;
                    currentTemplate = value;
                    tvTemplate.BeginUpdate();
                    // Clearing removes the metadata node too, so CreateMetadataNodes must run
                    // again before the definition is added.
                    tvTemplate.Nodes.Clear();
                    // Annotation and view wrappers are built from the incoming template before any
                    // nodes exist.
                    tvTemplate.ResourceAnnotations = new ResourceAnnotations(currentTemplate.annotations);
                    tvTemplate.ViewConstraints = new ViewConstraints(currentTemplate.view);
                    CreateMetadataNodes();
                    if (currentTemplate.definition != null)
                    {
                        // Adds the definition under node index 1 with root occurrences fixed at
                        // 1..1, then shows the visible RM attributes.
                        AddTemplate(value, tvTemplate.Nodes, 1, "", false, new EhrClasses.openEHR.Data_structures.Constraints.Occurrences("1..1"), false);
                        tvTemplate.DisplayVisibleRMAttributes();
                    }
                    // Sets _updated to true, so the next Template read returns the definition as
                    // loaded instead of rebuilding it from the new tree.
                    IsDirty = false;

                    // Node-annotation mode is switched on first and only switched off if the
                    // loaded tree has no node annotations.
                    tvTemplate.UsingNodeAnnotations = true;

                    if (!tvTemplate.HasNodeAnnotations())
                    {
                        tvTemplate.UsingNodeAnnotations = false;
                    }
                    else
                        if (currentTemplate.AskToConvertAnnotations())
                        {
                            // ask if we should move node annotations to resource annotations
                            // and then change the mode to resource annotations
                            DialogResult dialogResult;
                            // Cancel with "don't ask again" stores that choice in the template and
                            // saves at once to the parser's current file name, since OpenFile has
                            // not yet set _fileName.
                            using (ConvertNodeAnnotationsDialog aDialog = new ConvertNodeAnnotationsDialog())
                            {

                                dialogResult = aDialog.ShowDialog(this);
                                if (dialogResult == DialogResult.Cancel && aDialog.checkBoxDontAskAgain.Checked)
                                {
                                    currentTemplate.SetAskToConvertAnnotationsProperty(false);
                                    _fileName = _templateParser.FileName;
                                    _is_new = false;
                                    this.SaveFile();
                                }
                            }
                            // OK moves every node annotation into resource annotations, leaves
                            // node-annotation mode and marks the template dirty so the change is
                            // saved.
                            if (dialogResult == DialogResult.OK)
                            {
                               tvTemplate.AddAllExistingNodeAnnotationsToResourceAnnotations(true);
                               tvTemplate.UsingNodeAnnotations = false;
                               IsDirty = true;
                            }
                        }
                }

                catch (Exception ex)
                {
                    // Load errors are wrapped in the localised loading message, or rethrown when
                    // message boxes are disabled.
                    if (CanDisplayMessageBox) MessageBox.Show(string.Format(InternationalisationText.ErrorLoading,ex.Message, ""), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    else throw ex;
                }
                finally
                {
                    // Runs on success and failure: reports collected document errors, pairs
                    // EndUpdate with the earlier BeginUpdate, and selects the metadata node.
                    if (TemplateTool.Documentation.DocumentErrors.ErrorsExist())
                    {
                        DisplayErrorsInWindow(currentTemplate.name);
                    }
                    tvTemplate.EndUpdate();
                    tvTemplate.SelectedNode = tvTemplate.Nodes[0];
                    Cursor = Cursors.Default;
                }
            }
        }

        public event WindowEdited IsDirtyChanged
        {
            // Backs IsDirtyChanged, which the IsDirty setter raises on every assignment.
            add { isDirtyChanged = (WindowEdited)Delegate.Combine(isDirtyChanged, value); }
            remove { isDirtyChanged = (WindowEdited)Delegate.Remove(isDirtyChanged, value); }
        }
//========================================================================
// Export
//------------------------------------------------------------------------

        private void AddIntegrityChecks()
        {
            // Checks are added only when a definition root exists; the Template read rebuilds the
            // definition if needed before integrity_checks is set on it.
            if (tvTemplate.GetNodeCount(false) > 1)
            {
                TreeEhrNode ehrNode = (TreeEhrNode)tvTemplate.Nodes[1];
                Template.integrity_checks = GetIntegrityChecks(ehrNode);
            }
        }

        private EhrReaders.Template.archetyped GetTemplateDefinition(TreeEhrNode ehrNode)
        {
            EhrReaders.Template.archetyped tempAT;
            // Dispatches on the node's lower-case type name; composition and element are built
            // inline, the other entry, section and cluster kinds through helpers, and any other
            // type returns null before the archetype fields are set.
            switch (ehrNode.EhrTypeAsString())
            {
                case "ehrclasses.composition":
                    tempAT = new EhrReaders.Template.COMPOSITION();
                    this.SetAttributes((EhrReaders.Template.COMPOSITION)tempAT, ehrNode);
                    this.GetCompositionContent(ehrNode, (EhrReaders.Template.COMPOSITION)tempAT);
                    break;
                case "ehrclasses.section":
                    tempAT = GetSection(ehrNode);
                    break;
                case "ehrclasses.openehr.action":
                    tempAT = GetAction(ehrNode);
                    break;
                case "ehrclasses.openehr.admin_entry":
                    tempAT = GetAdminEntry(ehrNode);
                    break;
                case "ehrclasses.openehr.evaluation":
                    tempAT = GetEvaluation(ehrNode);
                    break;
                case "ehrclasses.openehr.instruction":
                    tempAT = GetInstruction(ehrNode);
                    break;
                case "ehrclasses.openehr.observation":
                    tempAT = GetObservation(ehrNode);
                    break;
                case "ehrclasses.cluster":
                    tempAT = GetCluster(ehrNode);
                    break;
                case "ehrclasses.element":
                    tempAT = new EhrReaders.Template.ELEMENT();
                    this.SetAttributes((EhrReaders.Template.ELEMENT)tempAT, ehrNode);
                    ((EhrReaders.Template.ELEMENT)tempAT).Rule = GetRules(ehrNode);
                    break;

                case "ehrclasses.openehr.data_structures.item_tree":

                    // All four item structure kinds share SetAttributes and GetItemContents and
                    // differ only in the concrete class created.
                    tempAT = new EhrReaders.Template.ITEM_TREE();
                    this.SetAttributes((EhrReaders.Template.ITEM_STRUCTURE)tempAT, ehrNode);
                    GetItemContents((EhrReaders.Template.ITEM_STRUCTURE)tempAT, ehrNode);
                    break;

                case "ehrclasses.openehr.data_structures.item_single":

                    tempAT = new EhrReaders.Template.ITEM_SINGLE();
                    this.SetAttributes((EhrReaders.Template.ITEM_STRUCTURE)tempAT, ehrNode);
                    GetItemContents((EhrReaders.Template.ITEM_STRUCTURE)tempAT, ehrNode);
                    break;

                case "ehrclasses.openehr.data_structures.item_list":
                    tempAT = new EhrReaders.Template.ITEM_LIST();
                    this.SetAttributes((EhrReaders.Template.ITEM_STRUCTURE)tempAT, ehrNode);
                    GetItemContents((EhrReaders.Template.ITEM_STRUCTURE)tempAT, ehrNode);
                    break;

                case "ehrclasses.openehr.data_structures.item_table":
                    tempAT = new EhrReaders.Template.ITEM_TABLE();
                    this.SetAttributes((EhrReaders.Template.ITEM_STRUCTURE)tempAT, ehrNode);
                    GetItemContents((EhrReaders.Template.ITEM_STRUCTURE)tempAT, ehrNode);
                    break;

                default:
                    return null;
            }

            Archetyped aa = ehrNode.EhrObject as Archetyped; 
            // Every built node takes its archetype id and concept name from the tree node's EHR
            // object after the type-specific content is filled in.
            tempAT.archetype_id = aa.ArchetypeID.ToString();

            tempAT.concept_name = ehrNode.EhrObject.Meaning;

            return tempAT;
        }

        /// <summary>
        /// Traverses the tree and builds a list of distinct archetype ids and their hash key
        /// </summary>
        /// <param name="ehrNode"></param>
        /// <returns>An array of ObjectIntegrity objects</returns>
        private ObjectIntegrity[] GetIntegrityChecks(TreeEhrNode ehrNode)
        {
            // Keyed by archetype id, so an archetype used at several nodes yields one check, e.g.
            // two nodes of the same archetype give one entry.
            Dictionary <string, ObjectIntegrity> integrityChecks = new Dictionary<string, ObjectIntegrity>();
            GetIntegrityChecks(ehrNode, integrityChecks);
            ObjectIntegrity[] arrangement = new ObjectIntegrity[integrityChecks.Count];
            // The array follows the dictionary's value order, not tree order.
            integrityChecks.Values.CopyTo(arrangement, 0);
            return arrangement;
        }

        private void GetIntegrityChecks(TreeEhrNode ehrNode, Dictionary<string, ObjectIntegrity> integrityChecks)
        {
            var archetyped = ehrNode.EhrObject as Archetyped;
            // Only archetyped objects contribute, and metadata for each one comes from the
            // repository.
            if (archetyped != null && archetyped.IsArchetyped)
            {
                ArchetypeMetaData integrityCheck = _repository.ArchetypeMetaData(archetyped.ArchetypeID);
                // The first node found for an id wins; later nodes with the same id are skipped.
                if (!integrityChecks.ContainsKey(integrityCheck.ArchetypeId))
                {
                    integrityChecks.Add(integrityCheck.ArchetypeId, integrityCheck.GetIntegrityCheck());
                }
            }
            // Recurses depth-first into all children, including those under nodes that are not
            // archetyped.
            foreach (TreeEhrNode node in ehrNode.Nodes)
            {
                GetIntegrityChecks(node, integrityChecks);
            }
        }
        #endregion
    }
}
