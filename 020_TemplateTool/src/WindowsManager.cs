/*
 * Manages the docked windows of the template tool's dock panel: it creates each window type and
 * wires that window's events back here, finds or reuses windows when files are opened, decides
 * which window is active, and keeps the toolbar's Save and Save All buttons and the properties
 * windows in step. CreateWindow builds a window and hooks its dirty, drag, open-file and
 * property-update events. The OpenWindow overloads reuse a single-instance window or a new
 * untouched one where they can, before showing it and loading a file. ActiveWindow combines the
 * dock panel's active content with the window last passed to ActivateWindow, which the idle
 * handler also calls when focus moves into another window. Handlers reach other windows by
 * scanning the panel's Contents and casting each one to ITemplateToolWindow.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using System.IO;
using TemplateTool.RMAttributes;
using TemplateTool.Annotations;
using TemplateTool.Mapping;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using TemplateTool.FormDesigner;
using TemplateTool.Query;
using ICSharpCode.TextEditor.Document;
using ICSharpCode.TextEditor;
using EhrClasses;
using static EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT;

namespace TemplateTool
{
    /// <summary>
    /// Pairs a constraint type with optional text for display; a type named X with description
    /// "abc" shows as "X (abc)", and without a description as just "X".
    /// </summary>
    public struct ConstraintTypeWithDescription
    {
        public ConstraintType ConstraintType;
        public string Description;
        public override string ToString()
        {
            // Null and empty descriptions are treated alike, so neither produces an empty "()"
            // suffix.
            if (Description != null && Description != string.Empty)
            {
                return string.Format("{0} ({1})", ConstraintType.ToString(), Description);
            }
            return ConstraintType.ToString();
        }
    }

    /// <summary>
    /// Carries the name of the loaded specification and an error text; both start as empty strings
    /// rather than null, and the parameterless constructor leaves the name empty.
    /// </summary>
    public class DisplayErrorsEventArgs : EventArgs
    {
        private string _specificationName = string.Empty;
        private string _errorText = string.Empty;
        public DisplayErrorsEventArgs() { }

        public DisplayErrorsEventArgs(string parentName) { _specificationName = parentName; }

        public string LoadedSpecificationName
        {
            get { return _specificationName; }
            set { _specificationName = value; }
        }

        public string ErrorText
        {
            get { return _errorText; }
            set { _errorText = value; }
        }
    }

    /// <summary>
    /// Carries a window's new dirty flag; ComponentIsDirtyChanged copies State onto the Save
    /// button.
    /// </summary>
    public class IsDirtyEventArgs : System.EventArgs
    {
        bool isDirtyState = true;
        public IsDirtyEventArgs(bool state)
        {
            isDirtyState = state;
        }
        public bool State
        {
            get { return isDirtyState; }
            set { isDirtyState = value; }
        }
    }

    public class WindowsManager
    {
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanelTemplateTool;
        /// <summary>
        /// Copied into each template display, archetype repository and query display when it is
        /// created, so setting it later does not reach windows already made.
        /// </summary>
        private TemplateRepository repository;
        /// <summary>
        /// Its buttons are looked up by the names "saveToolStripButton" and
        /// "saveAllToolStripButton", so both must exist on it.
        /// </summary>
        private ToolStrip parentToolBar;
        private MenuStrip parentMenu;

        public TemplateRepository Repository
        {
            get { return repository; }
            set { repository = value; }
        }

        public WeifenLuo.WinFormsUI.Docking.DockPanel DockPanelTemplateTool
        {
            get { return dockPanelTemplateTool; }
            set { dockPanelTemplateTool = value; }
        }
        
        /// <summary>
        /// Under Mono the dock panel tracks no focus and its ActiveContent stays null; the window
        /// last made active (clicked into, its tab clicked, opened or saved), else the active
        /// document, stands in for it there.
        /// </summary>
        public WeifenLuo.WinFormsUI.Docking.DockContent ActiveWindow
        {
            // Order matters: the dock panel's own active content wins where the panel tracks it,
            // then the remembered window, then the active document; if all three are null, the
            // result is null.
            get { return (WeifenLuo.WinFormsUI.Docking.DockContent)(dockPanelTemplateTool.ActiveContent ?? activatedWindow ?? dockPanelTemplateTool.ActiveDocument); }   
        }

        /// <summary>
        /// Set by ActivateWindow; cleared when the active document changes or when the idle handler
        /// finds it no longer visible.
        /// </summary>
        private DockContent activatedWindow;
        /// <summary>
        /// The window last found holding focus, used to activate a window once for each focus move.
        /// </summary>
        private DockContent focusedWindow;

        /// <summary>
        /// Raised, with the dock panel as sender, when ActiveWindow changes where the dock panel
        /// raises no ActiveContentChanged: under Mono, and for a window opened or saved.
        /// </summary>
        public event EventHandler ActiveWindowChanged;
     
        /// <summary>
        /// Only stores the controls; set Repository before creating windows that need it, because
        /// CreateWindow copies whatever value is current, null included.
        /// </summary>
        public WindowsManager(WeifenLuo.WinFormsUI.Docking.DockPanel docPanel, ToolStrip toolBar, MenuStrip mainMenu)
        {
            dockPanelTemplateTool = docPanel;
            parentToolBar = toolBar;
            parentMenu = mainMenu;
            // A document brought forward is the active window again
            dockPanelTemplateTool.ActiveDocumentChanged += delegate { activatedWindow = null; };
            // Application.Idle is static and would keep this manager reachable and polling, so the
            // handler is removed when the panel is disposed; the new delegate removes the old one
            // because delegates to the same method and target compare equal.
            Application.Idle += new EventHandler(Application_Idle);
            dockPanelTemplateTool.Disposed += delegate { Application.Idle -= new EventHandler(Application_Idle); };
        }

        /// <summary>
        /// Under Mono the dock panel tracks no focus: the window the focus has moved into, as a
        /// click into it moves it, becomes the active window; a window closed or hidden stops
        /// being it.
        /// </summary>
        private void Application_Idle(object sender, EventArgs e)
        {
            // Idle fires repeatedly, so skipping the already focused window keeps ActivateWindow
            // and its event from running on every pass; only the first newly focused window in
            // Contents is taken.
            foreach (DockContent dCont in dockPanelTemplateTool.Contents)
            {
                if (dCont != focusedWindow && dCont.ContainsFocus)
                {
                    focusedWindow = dCont;
                    ActivateWindow(dCont);
                    return;
                }
            }
            // Reached only when no new focus was found; once the remembered window is closed or
            // hidden, ActiveWindow falls back to the panel's active document and listeners are
            // told.
            if (activatedWindow != null && !activatedWindow.Visible)
            {
                activatedWindow = null;
                ActiveWindowChanged?.Invoke(dockPanelTemplateTool, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Brings a window forward as the active one (a document opened or saved, a window clicked
        /// into) and tells the main window, whose menus follow it.
        /// </summary>
        public void ActivateWindow(DockContent window)
        {
            // Activate comes before the assignment: if it raises ActiveDocumentChanged, that
            // handler's clearing of activatedWindow happens first and this window still ends up
            // remembered.
            window.Activate();
            // Under Mono the active document stays in the main document pane, so a document in
            // another pane is remembered too.
            activatedWindow = window;
            ActiveWindowChanged?.Invoke(dockPanelTemplateTool, EventArgs.Empty);
        }

        /// <summary>
        /// Returns true only when every window closed and was disposed; the first window still
        /// undisposed after Close, for example one whose closing was cancelled, stops the process
        /// with false and leaves the remaining windows open.
        /// </summary>
        public bool CloseAll()
        {
            WeifenLuo.WinFormsUI.Docking.DockContent activeForm;

            if (dockPanelTemplateTool.ActiveContent != null)
            {
                activeForm = (DockContent)dockPanelTemplateTool.ActiveContent;
                activeForm.DockHandler.Close();
                if (!activeForm.IsDisposed)
                {
                    return false;
                }
            }

            // Walks backwards because each disposed window leaves Contents, which would shift
            // later indices under a forward loop.
            for (int i = dockPanelTemplateTool.Contents.Count - 1; i >= 0; i--)
            {
                activeForm = (DockContent)dockPanelTemplateTool.Contents[i];
                activeForm.DockHandler.Close();
                if (!activeForm.IsDisposed)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The window last handled by ResetProperties, so repeated calls for the same active window
        /// do nothing.
        /// </summary>
        ITemplateToolWindow templateToolWindow;
        public void ResetProperties(object sender)
        {
            // Compares references, so only a change of active window updates Save and the
            // properties view; the active window must implement ITemplateToolWindow, or the cast
            // throws.
            if (templateToolWindow != ActiveWindow)
            {
                templateToolWindow = (ITemplateToolWindow)ActiveWindow;
                if (templateToolWindow != null)
                {
                    if (templateToolWindow.IsDirty)
                    {
                        parentToolBar.Items["saveToolStripButton"].Enabled = true;
                    }
                    else
                    {
                        parentToolBar.Items["saveToolStripButton"].Enabled = false;
                    }

                    // For a template display, the properties windows show its tree's selected
                    // node; with nothing selected, they keep what they showed.
                    if (templateToolWindow.WindowType == dockedFormType.TemplateDisplay)
                    {
                        TemplateTool.DockedTemplateDisplay dockTemplateDisplay = (DockedTemplateDisplay)templateToolWindow;
                        templateDisplay tDisplayForm = dockTemplateDisplay.TemplateDisplay;
                        TreeEhrNode node = (TreeEhrNode)tDisplayForm.tvTemplate.SelectedNode;
                        if (node != null)
                        {
                            RefreshPropertiesNode(node);
                        }
                    }
                }
            }
        }

        #region Opening Windows and Files

        public DockContent OpenWindow(dockedFormType windowType)
        {
            DockContent dForm = null;
            foreach (DockContent dCont in dockPanelTemplateTool.Contents)
            {
                if (((ITemplateToolWindow)dCont).WindowType == windowType)
                {
                    // Only the first window of this type is looked at; for a multi-instance type
                    // it triggers a fresh window, and in every case the window is shown with
                    // ShowDefault before it is returned.
                    if (!((ITemplateToolWindow)dCont).SingleInstanceOnly)
                    {
                        dForm = CreateWindow(windowType);
                    }
                    else
                    {
                        dForm = dCont;
                    }
                    ((ITemplateToolWindow)dForm).ShowDefault(dockPanelTemplateTool);
                    return dForm;
                }
            }
            dForm = CreateWindow(windowType);
            ((ITemplateToolWindow)dForm).ShowDefault(dockPanelTemplateTool);
            return dForm;
        }

        /// <summary>
        /// Lets the window pick its own file through OpenFile(); a new, unedited window of the type
        /// is filled in place of making another, and with openfile false nothing happens and null
        /// is returned.
        /// </summary>
        public DockContent OpenWindow(dockedFormType windowType, bool openfile)
        {
            DockContent dForm = null;
            if (openfile)
            {
                foreach (DockContent dCont in dockPanelTemplateTool.Contents)
                {
                    if (((ITemplateToolWindow)dCont).WindowType == windowType &&
                        ((ITemplateToolWindow)dCont).IsNew && !((ITemplateToolWindow)dCont).IsDirty)
                    {
                        // The blank window is returned even when OpenFile reports failure; it is
                        // activated only on success.
                        if (((ITemplateToolWindow)dCont).OpenFile())
                        {
                            ActivateWindow(dCont);
                        }
                        return dCont;
                    }
                }
                // This window may be a reused single-instance one; if no file gets opened it is
                // closed, so a cancelled open leaves no empty window behind.
                dForm = OpenWindow(windowType);
                if (((ITemplateToolWindow)dForm).OpenFile())
                {
                    ActivateWindow(dForm);
                    return dForm;
                }
                else
                {
                    dForm.Close();
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns every open window of the type in Contents order, or an empty list when there is
        /// none.
        /// </summary>
        public List<DockContent> FindWindow(dockedFormType windowType)
        {
            List<DockContent> windows = new List<DockContent>();
            foreach (DockContent dCont in dockPanelTemplateTool.Contents)
            {
                if (((ITemplateToolWindow)dCont).WindowType == windowType)
                {
                    windows.Add(dCont);
                }
            }
            return windows;
        }

        //Called when opening a file passed as parameter.
        public DockContent OpenWindow(dockedFormType windowType, string fileName)
        {
            DockContent dForm = null;
            // Paths are compared by plain string equality, so the same file under another spelling
            // or case counts as not open.
            if (FileAlreadyOpen(fileName))
            {
                dForm = MakeWindowActiveByFileName(fileName);
                ITemplateToolWindow tTool = dForm as ITemplateToolWindow;
                // A clean open window is reloaded from the file without asking; a dirty one is
                // reloaded only if the user agrees to revert, and answering No returns it
                // untouched.
                if (tTool != null && tTool.IsDirty)
                {
                    if (MessageBox.Show(InternationalisationText.ReverttoSaved, InternationalisationText.OceanTemplateDesigner,
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                    {

                        return dForm;
                    }
                }
                
            }
            // dForm is still null only when the file was not open; the reuse-then-create steps
            // below mirror the overload without a file name.
            if (dForm == null)
            {
               
                foreach (DockContent dCont in dockPanelTemplateTool.Contents)
                {
                    if (((ITemplateToolWindow)dCont).WindowType == windowType && ((ITemplateToolWindow)dCont).IsNew & !((ITemplateToolWindow)dCont).IsDirty)
                    {
                        if (((ITemplateToolWindow)dCont).OpenFile(fileName))
                        {
                            ActivateWindow(dCont);
                        }
                        return dCont;
                    }
                }
                dForm = OpenWindow(windowType);
            }
            // For a file that was already open, this reloads it into the same window; if that load
            // fails, the window is closed and null returned.
            if (((ITemplateToolWindow)dForm).OpenFile(fileName))
            {
                ActivateWindow(dForm);
                return dForm;
            }
            else
            {
                dForm.Close();
                return null;
            }
        }

        /// <summary>
        /// Builds the window but does not show it; OpenWindow shows it with ShowDefault. Each case
        /// wires that type's own events to handlers here, and after the switch every window gets
        /// IsDirtyChanged and a reference back to this manager.
        /// </summary>
        public DockContent CreateWindow(dockedFormType windowType)
        {
            DockContent dForm = null;
            switch (windowType)
            {
                case dockedFormType.TemplateDisplay:
                    // A drag from a template display lets map grids accept drops, its node changes
                    // feed the properties windows, and its open requests go through
                    // ArchetypeExplorer_OpenFile.
                    dForm = new DockedTemplateDisplay();
                    ((DockedTemplateDisplay)dForm).TemplateDisplay.Repository = repository;
                    ((DockedTemplateDisplay)dForm).TabText = string.Format("[{0}]", ((DockedTemplateDisplay)dForm).TemplateDisplay.FileName);
                    ((DockedTemplateDisplay)dForm).TemplateDisplay.BeginDrag += new templateDisplay.BeginDragHandler(ComponentBeginDrag);
                    ((DockedTemplateDisplay)dForm).TemplateDisplay.updateTemplateNodeProperties += new UpdateProperties(UpdatePropertiesHandler);
                    ((DockedTemplateDisplay)dForm).TemplateDisplay.OpenWindow += new OpenFileHandler(ArchetypeExplorer_OpenFile);
                    break;
                case dockedFormType.ArchetypeRepository:
                    // All three explorers share one open handler, so whichever explorer asks,
                    // archetypes are started externally and templates open in a template display.
                    dForm = new DockedArchetypeRepository();
                    ((DockedArchetypeRepository)dForm).Repository = repository;
                    ((DockedArchetypeRepository)dForm).ArchetypeExplorer.BeginDrag += new ExplorerComponent.Explorer.BeginDragHandler(ComponentBeginDrag);
                    ((DockedArchetypeRepository)dForm).ArchetypeExplorer.OpenFile += new OpenFileHandler(ArchetypeExplorer_OpenFile);
                    ((DockedArchetypeRepository)dForm).TemplateExplorer.OpenFile += new OpenFileHandler(ArchetypeExplorer_OpenFile);
                    ((DockedArchetypeRepository)dForm).SearchExplorer.OpenFile += new OpenFileHandler(ArchetypeExplorer_OpenFile);
                    ((DockedArchetypeRepository)dForm).onArchetypeNodeSelected += new UpdateProperties(UpdatePropertiesHandler);
                    break;
                case dockedFormType.RMAttributes:
                    dForm = new RMAttributesDock();
                    break;
                case dockedFormType.Annotations:
                    dForm = new AnnotationsDock();
                    break;
                case dockedFormType.Viewer:
                    dForm = new DockedViewer();
                    break;
                case dockedFormType.HTMLViewer:
                    dForm = new DockedHTMLViewer();
                    break;
                case dockedFormType.Properties:
                    dForm = new dockedTemplateNodeProperties();
                    break;
                case dockedFormType.Map:
                    // The tab text brackets the file name the window has at creation time.
                    dForm = new dockedMap();
                    ((dockedMap)dForm).TabText = string.Format("[{0}]", ((dockedMap)dForm).FileName);
                    break;
                case dockedFormType.MapInput:
                    dForm = new MappingInputForm();
                    ((MappingInputForm)dForm).BeginDrag += new MappingInputForm.BeginDragHandler(ComponentBeginDrag);
                    break;
                case dockedFormType.FormDesign:
                case dockedFormType.PagedFormDesign:
                    dForm = new DockedFormdesigner(windowType == dockedFormType.PagedFormDesign);
                    ((DockedFormdesigner)dForm).TabText = string.Format("[{0}]", ((DockedFormdesigner)dForm).FileName);
                    // A form designer is linked to an open properties window; if several are open,
                    // the last one in Contents wins, and if none is open the link is left unset. While a
                    // layout loads, Contents also holds the dock panel's placeholders for windows not rebuilt.
                    foreach (DockContent dCont in dockPanelTemplateTool.Contents)
                    {
                        if ((dCont as ITemplateToolWindow)?.WindowType == dockedFormType.Properties)
                        {
                            ((DockedFormdesigner)dForm).NodeProperties = (dockedTemplateNodeProperties)dCont;
                        }
                    }                    
                    break;
                case dockedFormType.EhrGate:
                    dForm = new DockedEhrGateSession();
                    break;
                // The query design window is the query display.
                case dockedFormType.QueryDesign:
                case dockedFormType.QueryDisplay:
                    dForm = new DockedQueryDisplay();
                    ((DockedQueryDisplay)dForm).QueryTreeDisplay.Repository = repository;
                    break;
                case dockedFormType.QueryProperties:
                    dForm = new DockedQueryNodeProperties();
                    break;
                case dockedFormType.QueryResults:
                    dForm = new DockedQueryResults();
                    break;
                default:
                    // A type without a case throws here rather than returning null.
                    throw new Exception(InternationalisationText.ErrorCantCreateWindow);
            }
            ((ITemplateToolWindow)dForm).IsDirtyChanged += new WindowEdited(ComponentIsDirtyChanged);
            ((ITemplateToolWindow)dForm).WindowsManager = this;
            return dForm;
        }

        /// <summary>
        /// Sends an object to every open properties window for template display, archetype
        /// repository and query design sources, and ignores other sources; a template display
        /// source also enables Save, but only if at least one properties window is open.
        /// </summary>
        private void UpdatePropertiesHandler(object sender, UpdatePropertiesEventArgs e)
        {
            foreach (DockContent item in dockPanelTemplateTool.Contents)
            {
                if (item is ITemplateToolWindow &&
                    ((ITemplateToolWindow)item).WindowType == dockedFormType.Properties)
                {
                    switch (e.Source)
                    {
                        case dockedFormType.TemplateDisplay:
                            parentToolBar.Items["saveToolStripButton"].Enabled = true;
                            ((dockedTemplateNodeProperties)item).DisplayObjectProperties(e.PropertyObject);
                            break;
                        case dockedFormType.ArchetypeRepository:
                            ((dockedTemplateNodeProperties)item).DisplayObjectProperties(e.PropertyObject);
                            break;
                        case dockedFormType.QueryDesign:
                            ((dockedTemplateNodeProperties)item).DisplayObjectProperties(e.PropertyObject);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public bool FileAlreadyOpen(string FileName)
        {
            foreach (DockContent dCont in dockPanelTemplateTool.Contents)
            {
                if (((ITemplateToolWindow)dCont).FileName == FileName)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Activates and returns the first window whose file name matches, or null; it uses the
        /// same comparison as FileAlreadyOpen, so after a true result from that method this returns
        /// a window.
        /// </summary>
        public DockContent MakeWindowActiveByFileName(string FileName)
        {
            foreach (DockContent dCont in dockPanelTemplateTool.Contents)
            {
                if (((ITemplateToolWindow)dCont).FileName == FileName)
                {
                    ActivateWindow(dCont);
                    return dCont;
                }
            }
            return null;
        }
        #endregion

        #region EventHandling
        /// <summary>
        /// Save follows the sender's state only when the sender is the active window. Save All is
        /// on when any window is dirty: with windows [clean, dirty], the first pass turns it off
        /// and the second turns it on and returns; with no windows it is left as it was.
        /// </summary>
        void ComponentIsDirtyChanged(object sender, IsDirtyEventArgs e)
        {
            if (sender == ActiveWindow)
            {
                parentToolBar.Items["saveToolStripButton"].Enabled = e.State;
            }
            foreach (DockContent dCont in dockPanelTemplateTool.Contents)
            {
                if (((ITemplateToolWindow)dCont).IsDirty)
                {
                    parentToolBar.Items["saveAllToolStripButton"].Enabled = true;
                    return;
                }
                parentToolBar.Items["saveAllToolStripButton"].Enabled = false;
            }
        }
        /// <summary>
        /// Archetypes are not opened in this tool: an existing archetype path is started as a
        /// separate process, and a missing file or a failed start shows an error box. Templates
        /// open in a template display.
        /// </summary>
        private void ArchetypeExplorer_OpenFile(object sender, OpenFileEventArgs e)
        {
            if (e.FileTypeToOpen == FileType.Archetype)
            {
                try
                {
                    System.Diagnostics.Process arcEdProcess = new System.Diagnostics.Process();
                    if (File.Exists(e.FilePath))
                    {
                        arcEdProcess.StartInfo.FileName = e.FilePath;
                        arcEdProcess.Start();
                    }
                    else
                    {
                        MessageBox.Show(string.Format(InternationalisationText.ErrorLoading, e.FilePath, InternationalisationText.ErrorArchetypeNotFound), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(InternationalisationText.ErrorLoading, e.FilePath, ex.Message), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (e.FileTypeToOpen == FileType.Template)
            {
                // A template request without a path is resolved through the repository by its
                // unique id, so Repository must be set.
                if (e.FilePath == null | e.FilePath == string.Empty)
                {
                    e.FilePath = repository.GetTemplatePathByUniqueId(e.FileId.IdentifierAsString());
                }

                if (File.Exists(e.FilePath))
                {
                    // Goes through the file-name overload, so an already open template is
                    // activated, and offered for revert if dirty, rather than opened twice.
                    OpenWindow(dockedFormType.TemplateDisplay, e.FilePath);
                }
                else
                {
                    MessageBox.Show(string.Format(InternationalisationText.ErrorUnableOpenTemplate, e.FilePath), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// When a drag starts, the windows that can take it are set to accept drops: map grids for
        /// a drag from a template display or mapping input, template displays for one from the
        /// archetype explorer. Types are matched exactly, so subclasses do nothing, and AllowDrop
        /// is only ever set to true here.
        /// </summary>
        void ComponentBeginDrag(object sender, EventArgs e)
        {
            if (sender.GetType() == typeof(templateDisplay) |
                sender.GetType() == typeof(TemplateTool.Mapping.MappingInputForm))
            {
                foreach (DockContent item in dockPanelTemplateTool.Contents)
                {
                    if (((ITemplateToolWindow)item).WindowType == dockedFormType.Map)
                    {
                        ((dockedMap)item).DataGrid.AllowDrop = true;
                    }
                }
            }
            else if (sender.GetType() == typeof(ExplorerComponent.Explorer))
            {
                foreach (DockContent item in dockPanelTemplateTool.Contents)
                {
                    if (((ITemplateToolWindow)item).WindowType == dockedFormType.TemplateDisplay)
                    {
                        ((DockedTemplateDisplay)item).TemplateDisplay.AllowDrop = true;
                    }
                }
            }
        }
        /// <summary>
        /// A node selected in a template display also enables Save; from any sender the node goes
        /// to all properties windows, and e.Node must be a TreeEhrNode or the cast throws.
        /// </summary>
        private void TemplateNodeSelected(object sender, TreeViewEventArgs e)
        {
            if (sender.GetType() == typeof(templateDisplay))
            {
                parentToolBar.Items["saveToolStripButton"].Enabled = true;
            }
            RefreshPropertiesNode((TreeEhrNode)e.Node);
        }
        /// <summary>
        /// Shows the node in every open properties window; with none open, nothing happens.
        /// </summary>
        private void RefreshPropertiesNode(TreeEhrNode tNode)
        {
            foreach (DockContent item in dockPanelTemplateTool.Contents)
            {
                if (item is ITemplateToolWindow &&
                    ((ITemplateToolWindow)item).WindowType == dockedFormType.Properties)
                {
                    ((dockedTemplateNodeProperties)item).DisplayObjectProperties(tNode);
                }
            }
        }
        /// <summary>
        /// Only redraws the property grids; the objects they show stay the same.
        /// </summary>
        public void RefreshPropertiesWindow()
        {
            foreach (DockContent item in dockPanelTemplateTool.Contents)
            {
                if (item is ITemplateToolWindow &&
                    ((ITemplateToolWindow)item).WindowType == dockedFormType.Properties)
                {
                    dockedTemplateNodeProperties dtnp = (dockedTemplateNodeProperties)item;
                    dtnp.PropertyGrid.Refresh();
                }
            }
        }
        /// <summary>
        /// Calls Reset on each properties window and leaves other windows as they are.
        /// </summary>
        public void ResetPropertyWindow()
        {
            foreach (DockContent item in dockPanelTemplateTool.Contents)
            {
                if (item is ITemplateToolWindow &&
                    ((ITemplateToolWindow)item).WindowType == dockedFormType.Properties)
                {
                    dockedTemplateNodeProperties dtnp = (dockedTemplateNodeProperties)item;
                    dtnp.Reset();
                }
            }
        }
        #endregion
    }
}
