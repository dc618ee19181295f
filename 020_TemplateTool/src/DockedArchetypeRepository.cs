/*
 * Hosts a dockable panel that browses one shared template repository through three explorers: an
 * archetype tree, a template tree and a search-result tree, switched by toggling their Visible
 * flags. The Repository setter gives the same repository to all three explorers and listens for
 * its changes, refreshing the matching tree through Control.Invoke. Typing in the toolstrip search
 * box restarts a 500 ms timer, and its tick runs one search using the display-type menu and the
 * chosen search type. Right-clicking a folder node in the template tree offers an export of every
 * template whose id matches that folder, which is handed to an export worker. Closing the window
 * asks whether to cancel a running export, then detaches the event handlers it added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using TemplateTool.ExplorerComponent;
using EhrClasses.openEHR.Common.Generic;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using Lanrafen.KnowledgeTools.Common.PathHelper;
using Lanrafen.KnowledgeTools.Common.Utils;
using TemplateTool.KnowledgeRepository;

namespace TemplateTool {
    public class DockedArchetypeRepository : DockContent, ITemplateToolWindow {

        /// <summary>
        /// A named parameterless delegate type, so that explorer refresh methods can be stored and
        /// passed to Control.Invoke, which needs a Delegate rather than a method group.
        /// </summary>
        public delegate void RefreshRepositoryHandler();

        /// <summary>
        /// Bound in the constructor to the archetype explorer's RefreshRepository and invoked
        /// whenever archetypes or the draft-archetype setting change.
        /// </summary>
        RefreshRepositoryHandler refreshArchetypeRepositoryHandler;
        RefreshRepositoryHandler refreshTemplateRepositoryHandler;

        /// <summary>
        /// Runs multi-template exports; its IsBusy flag hides the export menu item and makes
        /// closing ask for confirmation.
        /// </summary>
        private readonly ExportMultipleOptFilesWorker exportMultipleFilesWorker
            = new ExportMultipleOptFilesWorker();

        private TBSearch SearchText;

        /// <summary>
        /// Choices shown in the search box while the archetype view is selected; ChangeDisplayType
        /// swaps between this list and the template list.
        /// </summary>
        private readonly String[] searchTypesArchetype = { "Concept", "Description", "Archetype ID" };
        private readonly String[] searchTypesTemplate = { "Name", "Root Archetype ID" };
        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread and can touch the explorers
        /// directly.
        /// </summary>
        private Timer searchTimer;

        List<ARCHETYPE_ID> ArchetypeList;

        #region Events
        /// <summary>
        /// Raised from RepositoryItem_Selected with the selected archetype's metadata, tagged as
        /// coming from the archetype repository window.
        /// </summary>
        public event UpdateProperties onArchetypeNodeSelected;
        #endregion

        #region Constructor
        /// <summary>
        /// The main archetype repository dockable window
        /// </summary>
        public DockedArchetypeRepository() {
            InitializeComponent();
            // The search tree stays hidden until a non-empty search runs in searchTimer_Tick.
            searchExplorer.Visible = false;

            SetTabText();

            // set up the search as a toolstrip control
            SearchText = new TBSearch();
            ToolStripControlHost shost = new ToolStripControlHost(SearchText);
            toolStrip1.Items.Add(shost);

            // The archetype menu item starts checked, so the search box starts with the archetype
            // search types.
            SearchText.SearchTypes = new List<string>(searchTypesArchetype);
            // Settings.Default outlives this window, so this subscription is removed again in
            // DockedArchetypeRepository_FormClosing.
            Properties.Settings.Default.PropertyChanged += Default_PropertyChanged;

            refreshArchetypeRepositoryHandler = exploreArchetypes.RefreshRepository;
            refreshTemplateRepositoryHandler = exploreTemplates.RefreshRepository;


            // initialise search time to prevent overloading with queries
            searchTimer = new Timer();
            searchTimer.Enabled = false;
            // Each SearchStarted restarts the countdown, so a query runs only once 500 ms pass
            // with no new SearchStarted event.
            searchTimer.Interval = 500;
            searchTimer.Tick += searchTimer_Tick;

            SearchText.SearchStarted += SearchText_SearchStarted;
            SearchText.SearchClosed += SearchText_SearchClosed;

            // Only the template tree gets the export item; Opening decides whether to show it and
            // ItemClicked acts on it.
            exploreTemplates.contextMenuExplorer.Opening += contextMenuExplorer_Opening;
            exploreTemplates.contextMenuExplorer.ItemClicked += contextMenuExplorer_ItemClicked;

            // Both the search tree and the archetype tree share one selection handler, which
            // checks the explorer's view type before raising anything.
            searchExplorer.tvDirectory.AfterSelect += RepositoryItem_Selected;
            exploreArchetypes.tvDirectory.AfterSelect += RepositoryItem_Selected;

        }

        #endregion Constructor

        #region Common Properties and methods

        /// <summary>
        /// Receives notification of the user selecting a node in the tree.
        /// </summary>
        /// <param name="sender">Who sent the message.</param>
        /// <param name="e">Context of the message details.</param>
        private void RepositoryItem_Selected( object sender, TreeViewEventArgs e ) {
            // The sender is an explorer's inner tree view, so its Parent gives the owning Explorer
            // and its ViewType.
            var item = ( ( TreeView ) sender ).Parent as Explorer;
            // Folder nodes have a null RepositoryId, so only archetype leaves reach the event, and
            // only when a subscriber exists.
            if ( item.ViewType == ExplorerViewType.Archetypes
                && ( ( RepositoryTreeNode ) e.Node ).RepositoryId != null
                && onArchetypeNodeSelected != null ) {
                onArchetypeNodeSelected( this, new UpdatePropertiesEventArgs(
                    Repository.ArchetypeMetaData( ( ARCHETYPE_ID ) ( RepositoryArchetypeID ) ( ( RepositoryTreeNode ) e.Node ).RepositoryId ),
                    dockedFormType.ArchetypeRepository ) );
            }
        }

        #endregion Common Properties and Methods

        #region Overrides

        /// <summary>
        /// Runs the real closing handler with a synthetic event and returns its Cancel flag, so
        /// true means the user chose to keep a running export. When it returns false the handler
        /// has already detached this window's subscriptions.
        /// </summary>
        public bool CanClose() {
            var e = new FormClosingEventArgs( CloseReason.FormOwnerClosing, false );
            DockedArchetypeRepository_FormClosing( this, e );
            return e.Cancel;
        }

        #endregion

        #region Archetype Explorer Event Handlers

        /// <summary>
        /// Find all the templates that have the archetype clicked in their definition
        /// </summary>
        private List<TemplateIdAtFileSystem> TemplatesToExport( TreeNode selectedNode ) {
            // Fails through the design-by-contract check before any regex is built from a null
            // node.
            DesignByContract.Check.Require( selectedNode != null, "Selected node must not be null." );
            var idList = new List<Regex>();
            // The folder node's Name is used as a fragment of a template id, not as a full id.
            String archetypeShortName = selectedNode.Name;
            // For "structure" nodes export any "item" nodes regardless.
            if ( archetypeShortName == "structure" )
                archetypeShortName = "item_(tree|list|single|table)";
            // The fragment is wrapped as ".*name.*" and matched case-insensitively; for a node
            // named "observation", any template id containing "OBSERVATION" matches, and
            // "structure" matches ids containing "item_tree", "item_list", "item_single" or
            // "item_table".
            idList.Add( new Regex(
                ".*" + archetypeShortName + ".*",
                RegexOptions.CultureInvariant | RegexOptions.IgnoreCase ) );

            return exploreTemplates.Repository.GetTemplateListRegEx( idList );
        }

        /// <summary>
        /// Static, so one dialog is shared by every instance and keeps the last chosen folder
        /// between exports; its starting path comes from Repository.TemplatePath only when it is
        /// first created.
        /// </summary>
        static FolderBrowserDialog destinationDirectoryDialog;

        /// <summary>
        /// Returns the folder chosen by the user, or an empty string when the dialog is cancelled,
        /// which callers treat as "do not export".
        /// </summary>
        private string DestinationDirectory() {
            if ( destinationDirectoryDialog == null ) {
                destinationDirectoryDialog = new FolderBrowserDialog();
                destinationDirectoryDialog.SelectedPath = Repository.TemplatePath;
                destinationDirectoryDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
                destinationDirectoryDialog.ShowNewFolderButton = true;
                destinationDirectoryDialog.Description = TemplateTool.InternationalisationText.SelectFolderForOperationalTemplateExport;
            }

            if ( destinationDirectoryDialog.ShowDialog( Program.templateDesigner ) == DialogResult.Cancel ) {
                return string.Empty;
            }
            return destinationDirectoryDialog.SelectedPath;
        }

        private ToolStripItem contextItem;
        // The folder the menu was opened on; the item clicked lies over another row.
        private TreeNode contextNode;

        private void contextMenuExplorer_ItemClicked( object sender, ToolStripItemClickedEventArgs e ) {
            // The menu is hidden before the folder dialog opens so it doesn't stay on screen
            // behind the modal dialog.
            exploreTemplates.contextMenuExplorer.Hide();
            // Only the export item added in contextMenuExplorer_Opening is handled here; other
            // menu items are left to the explorer.
            if ( e.ClickedItem == contextItem ) {
                var destinationDirectory = DestinationDirectory();
                if ( !string.IsNullOrEmpty( destinationDirectory ) ) {
                    // Uses the node saved when the menu opened, not the row now under the mouse.
                    exportMultipleFilesWorker.Run( TemplatesToExport( contextNode ), destinationDirectory, this );
                }
            }
        }

        private void contextMenuExplorer_Opening( object sender, CancelEventArgs e ) {
            // Finds the tree node under the current mouse position to decide whether the export
            // entry belongs in this menu.
            TreeNode node = exploreTemplates.tvDirectory.GetNodeAt( exploreTemplates.MousePosition );

            // Export is offered only for nodes with children and only while no export is running.
            if ( node != null && node.Nodes.Count > 0 && !exportMultipleFilesWorker.IsBusy ) {
                if ( ( ( RepositoryTreeNode ) node ).RepositoryId == null && node.Text != "entry" ) // only allow right click on folder nodes
                {
                    // The item is added once and then reused with new text, so repeated
                    // right-clicks do not stack duplicate export entries.
                    if ( contextItem == null || !exploreTemplates.contextMenuExplorer.Items.Contains( contextItem ) ) {
                        contextItem = exploreTemplates.contextMenuExplorer.Items.Add(
                            String.Format( TemplateTool.InternationalisationText.ExportMultipleOpt, node.Text ) );
                    } else {
                        contextItem.Text = String.Format( TemplateTool.InternationalisationText.ExportMultipleOpt, node.Text );
                    }
                    contextNode = node;
                    return;
                }
            }
            // Any other target, such as a leaf, an "entry" folder, empty space or a busy worker,
            // removes the export entry so it cannot act on a stale node.
            if ( exploreTemplates.contextMenuExplorer.Items.Contains( contextItem ) ) {
                    exploreTemplates.contextMenuExplorer.Items.Remove( contextItem );
            }
        }
        #endregion

        #region Search event handling

        /// <summary>
        /// The kind of artifact searched for, set on every timer tick from the archetype menu
        /// item's check state.
        /// </summary>
        ExplorerViewType artifactType;
 
        private void SearchText_SearchClosed(object sender, EventArgs e)
        {
            // Stops a pending search so it can't show the search tree again after the box is
            // closed.
            searchTimer.Enabled = false;
            // Restores whichever explorer matches the display-type button text set by
            // ChangeDisplayType.
            if (displayTypeToolStripDropDownButton.Text == "Archetypes")
            {
                exploreArchetypes.Visible = true;
            }
            else
            {
                exploreTemplates.Visible = true;
            }
            searchExplorer.Visible = false;
        }

        private void searchTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once per burst of typing instead of repeating
            // every 500 ms.
            searchTimer.Stop();
            // An empty search string leaves the current explorer visible and runs no query.
            if (SearchText.SearchString != string.Empty)
            {
                searchExplorer.Visible = true;
                exploreArchetypes.Visible = false;
                exploreTemplates.Visible = false;

                if (archetypesToolStripMenuItem.Checked)
                {
                    artifactType = ExplorerViewType.Archetypes;
                }
                else
                {
                    artifactType = ExplorerViewType.Templates;
                }

                // Concept text is the fallback when the search type matches no case. The case labels must
                // match the entries in searchTypesArchetype and searchTypesTemplate exactly.
                RepositorySearchCriteria bctype = RepositorySearchCriteria.ArchetypeConceptText;
                switch (SearchText.SearchType)
                {
                    case "Concept":
                        bctype = RepositorySearchCriteria.ArchetypeConceptText;
                        break;
                    case "Description":
                        bctype = RepositorySearchCriteria.ArchetypeConceptDescription;
                        break;
                    case "Archetype ID":
                        bctype = RepositorySearchCriteria.ArchetypeID;
                        break;
                    case "Name":
                        bctype = RepositorySearchCriteria.TemplateName;
                        break;
                    case "Root Archetype ID":
                        bctype = RepositorySearchCriteria.TemplateRootArchetypeID;
                        break;
                }
                
                // The query is lowercased with the invariant culture before it reaches the search
                // explorer.
                searchExplorer.DoSearch( SearchText.SearchString.ToLowerInvariant(), DisplayType.TreeView, artifactType, bctype );
            }
        }

        /// <summary>
        /// Stop followed by Start resets the countdown, so a search fires only after 500 ms with no
        /// further SearchStarted events.
        /// </summary>
        private void SearchText_SearchStarted(object sender, EventArgs e)
        {
            searchTimer.Stop();
            searchTimer.Start();
        }

        #endregion

        #region Properties

        #region Window management

        /// <summary>
        /// Backing field for IsDirtyChanged; the event's add and remove combine handlers into it
        /// explicitly.
        /// </summary>
        private WindowEdited _isDirtyChanged;

        public event WindowEdited IsDirtyChanged {
            add {
                _isDirtyChanged = ( WindowEdited ) Delegate.Combine(_isDirtyChanged, value);
            }
            remove {
                _isDirtyChanged = ( WindowEdited ) Delegate.Remove(_isDirtyChanged, value);
            }
        }

        /// <summary>
        /// Backing field for DisplayErrors, managed the same way as _isDirtyChanged.
        /// </summary>
        private ErrorsToDisplay _displayErrors;

        public event ErrorsToDisplay DisplayErrors {
            add {
                _displayErrors = ( ErrorsToDisplay ) Delegate.Combine(_displayErrors, value);
            }
            remove {
                _displayErrors = ( ErrorsToDisplay ) Delegate.Remove(_displayErrors, value);
            }
        }

        #endregion

        #region Settings
        /// <summary>
        /// Only AllowDraftArchetypes is handled, and the archetype tree is refreshed only when the
        /// setting differs from the repository, which avoids redundant reloads.
        /// </summary>
        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case "AllowDraftArchetypes":
                    if (Repository.AllowDraftArchetypes != Properties.Settings.Default.AllowDraftArchetypes) {
                        Repository.AllowDraftArchetypes = Properties.Settings.Default.AllowDraftArchetypes;
                        // Control.Invoke runs the refresh on the thread that owns the archetype
                        // explorer, whichever thread raised PropertyChanged.
                        exploreArchetypes.Invoke(refreshArchetypeRepositoryHandler);
                    }
                    break;
            }
        }
        #endregion

        #region Explorer

        public Explorer ArchetypeExplorer {
            get { return exploreArchetypes; }
        }

        public Explorer TemplateExplorer {
            get { return exploreTemplates; }
        }
        public Explorer SearchExplorer {
            get { return searchExplorer; }
        }

        /// <summary>
        /// The common repository for the tool
        /// </summary>
        public TemplateRepository Repository {
            // The archetype explorer holds the canonical reference; the setter keeps all three
            // explorers pointing at the same repository.
            get { return ArchetypeExplorer.Repository; }
            set {
                exploreArchetypes.Repository = value;
                exploreTemplates.Repository = value; 
                searchExplorer.Repository = value; 
                // A null repository is still given to the explorers, but no change handler is
                // attached to it.
                if (value != null) {
                    exploreArchetypes.Repository.RepositoryChanged += new TemplateRepository.RepositoryChangedEventHandler(DockedArchetypeRepository_RepositoryChanged);
                }
            }
        }

        /// <summary>
        /// Archetype changes refresh only the archetype tree; any other change refreshes the
        /// template tree. The tab title is updated afterwards because the selected repository
        /// setting may have changed.
        /// </summary>
        void DockedArchetypeRepository_RepositoryChanged(object sender, RepositoryEventArgs e) {
            if (e.ArchetypesChanged) {
                exploreArchetypes.Invoke(refreshArchetypeRepositoryHandler);
            } else {
                exploreTemplates.Invoke(refreshTemplateRepositoryHandler);
            }
            SetTabText();
        }

        private void SetTabText()
        {
            // The tab title is the selected repository's name from settings followed by the
            // localised "archetype repository" text.
            this.TabText = Properties.Settings.Default.SelectedRepository +
                " " + InternationalisationText.ArchetypeRepository;
        }

        #endregion

        #region ITemplateToolWindow interface implementation

        /// <summary>
        /// The ITemplateToolWindow members below give fixed answers: this window holds no file, is
        /// never dirty or new, refuses save and open, and allows one instance.
        /// </summary>
        public dockedFormType WindowType {
            get { return dockedFormType.ArchetypeRepository; }
        }

        WindowsManager windowsManager;

        public WindowsManager WindowsManager {
            get { return windowsManager; }
            set {
                windowsManager = value;
            }
        }

        public bool IsDirty {
            get { return false; }
        }

        public bool IsNew {
            get { return false; }
        }

        public bool SingleInstanceOnly {
            get { return true; }
        }

        public string FileName {
            get { return string.Empty; }
        }

        public bool SaveFile() {
            return false;
        }

        public bool SaveFile(bool requestPermission) {
            return false;
        }

        public bool SaveFileAs() {
            return false;
        }

        public bool OpenFile() {
            return false;
        }

        public bool OpenFile(string fileName) {
            return false;
        }

        public void ShowDefault(WeifenLuo.WinFormsUI.Docking.DockPanel dockPanelTemplateTool) {
            // Opens docked on the right side of the given dock panel.
            this.Show(dockPanelTemplateTool, DockState.DockRight);
        }
        #endregion ITemplateToolWindow interface implementation

        #endregion

        #region private Event Handlers
        //toolstrip change of view event handler
        private void ChangeDisplayType(object sender, EventArgs e) {

            // Both display items are unchecked first so that only the clicked one ends up checked,
            // and the drop-down button copies its image, text and tooltip.
            templatesToolStripMenuItem.Checked = false;
            archetypesToolStripMenuItem.Checked = false;
            displayTypeToolStripDropDownButton.Image = ((ToolStripMenuItem)sender).Image;
            displayTypeToolStripDropDownButton.Text = ((ToolStripMenuItem)sender).Text;
            displayTypeToolStripDropDownButton.ToolTipText = ((ToolStripMenuItem)sender).ToolTipText;
            ((ToolStripMenuItem)sender).Checked = true;
            // The clicked item is told apart by its Text; when a search is showing, the timer is
            // restarted so the search reruns for the other artifact type.
            if (((ToolStripMenuItem)sender).Text == archetypesToolStripMenuItem.Text) {
                if (!searchExplorer.Visible) {
                    exploreArchetypes.Visible = true;
                    exploreTemplates.Visible = false;
                } else {
                    //redo the search to get archetypes
                    searchTimer.Start();
                }
                SearchText.SearchTypes = new List<string>(searchTypesArchetype);
            }
            else {
                if (!searchExplorer.Visible) {
                    exploreArchetypes.Visible = false;
                    exploreTemplates.Visible = true;
                } else {
                    //redo the search to get templates
                    searchTimer.Start();
                }
                SearchText.SearchTypes = new List<string>(searchTypesTemplate);
            }
        }

        //toolstrip change of filter event handler
        private void ChangeViewScope(object sender, EventArgs e) {
            // Scope items behave like radio buttons: all are cleared and the clicked one is
            // checked.
            allToolStripMenuItem.Checked = false;
            openEHRToolStripMenuItem.Checked = false;
            localToolStripMenuItem.Checked = false;

            viewScopeToolStripDropDownButton.Image = ((ToolStripMenuItem)sender).Image;
            viewScopeToolStripDropDownButton.ToolTipText =
                string.Format(TemplateTool.InternationalisationText.viewscope, ((ToolStripMenuItem)sender).Text);
            ((ToolStripMenuItem)sender).Checked = true;
            // The case labels are the designer names of the three scope items; the chosen scope is
            // applied only to the archetype explorer.
            switch (((ToolStripMenuItem)sender).Name) {

                case "allToolStripMenuItem":
                    exploreArchetypes.ViewScope = ViewScopeType.All;
                    break;
                case "openEHRToolStripMenuItem":
                    exploreArchetypes.ViewScope = ViewScopeType.openEHR;
                    break;
                case "localToolStripMenuItem":
                    exploreArchetypes.ViewScope = ViewScopeType.Local;
                    break;
            }
        }

        private void DockedArchetypeRepository_FormClosing( object sender, FormClosingEventArgs e ) {
            // While an export is running, answering No cancels the close and leaves the export
            // going; Yes cancels the export and lets closing continue.
            if ( exportMultipleFilesWorker.IsBusy ) {
                if ( MessageBox.Show( TemplateTool.InternationalisationText.CancelOptExport,
                    "", MessageBoxButtons.YesNo ) == DialogResult.No ) {
                    e.Cancel = true;
                    return;
                } else
                    exportMultipleFilesWorker.Cancel();
            }
            // These removals undo subscriptions made in the constructor and the Repository setter,
            // so the static settings object and the shared repository stop calling into this
            // window.
            Properties.Settings.Default.PropertyChanged -= Default_PropertyChanged;
            ArchetypeExplorer.Repository.RepositoryChanged -= new TemplateRepository.RepositoryChangedEventHandler( DockedArchetypeRepository_RepositoryChanged );
            exploreTemplates.contextMenuExplorer.Opening -= contextMenuExplorer_Opening;
        }

        #region knowledge repository

        /// <summary>
        /// Creates an empty repository list in settings if none exists, then rebuilds the menu from
        /// scratch so it always shows the current list.
        /// </summary>
        private void RedrawRepositoriesMenu() {
            if (Properties.Settings.Default.RepositoryList == null) Properties.Settings.Default.RepositoryList = new Repositories();
            KnowledgeRepositoryDropDownButton.DropDownItems.Clear();
            foreach (RepositoryData data in Properties.Settings.Default.RepositoryList) {
                KnowledgeRepositoryDropDownButton.DropDownItems.Add(new RepositoryMenuItem(
                                                                        data, RepositoryToolStripMenuItem_Click));
            }
        }

        /// <summary>
        /// Rebuilt on every opening so repositories added or removed elsewhere appear without
        /// restarting.
        /// </summary>
        private void KnowledgeRepositoryDropDownButton_DropDownOpening(object sender, EventArgs e) {
            RedrawRepositoriesMenu();
        }

        private void RepositoryToolStripMenuItem_Click(object sender, EventArgs e) {
            RepositoryMenuItem item = sender as RepositoryMenuItem;
            // Ignores clicks from anything other than a RepositoryMenuItem.
            if (item == null) return;
            SetRepository(item.RepositoryData);

        }

        /// <summary>
        /// Switches the windows manager's repository to the chosen entry's paths, each made
        /// absolute first; the archetype paths are set before the template path.
        /// </summary>
        private void SetRepository(RepositoryData data) {
            // Wrapped in a using block so the wait cursor object is disposed even if setting a
            // path throws.
            using (new WaitCursor()) {
                windowsManager.Repository.SetArchetypePaths(
                    PathHelper.AbsolutePath(data.ArchetypesPath),
                    PathHelper.AbsolutePath(data.WorkingArchetypesPath));
                windowsManager.Repository.TemplatePath = PathHelper.AbsolutePath(data.TemplatesPath); 
            }
        }

        #endregion

        #region Designer generated code

        private IContainer components;

        /// <summary>
        /// Disposes the designer container when disposing explicitly, then lets DockContent release
        /// the form itself.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DockedArchetypeRepository));
            this.toolStrip1 = new ToolStrip();
            this.KnowledgeRepositoryDropDownButton = new ToolStripDropDownButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.displayTypeToolStripDropDownButton = new ToolStripDropDownButton();
            this.archetypesToolStripMenuItem = new ToolStripMenuItem();
            this.templatesToolStripMenuItem = new ToolStripMenuItem();
            this.viewScopeToolStripDropDownButton = new ToolStripDropDownButton();
            this.allToolStripMenuItem = new ToolStripMenuItem();
            this.openEHRToolStripMenuItem = new ToolStripMenuItem();
            this.localToolStripMenuItem = new ToolStripMenuItem();
            this.exportOptToolStripLabel = new ToolStripLabel();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.exploreTemplates = new Explorer();
            this.exploreArchetypes = new Explorer();
            this.searchExplorer = new SearchExplorer();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.KnowledgeRepositoryDropDownButton,
            this.toolStripSeparator1,
            this.displayTypeToolStripDropDownButton,
            this.viewScopeToolStripDropDownButton,
            this.exportOptToolStripLabel,
            this.toolStripSeparator2});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // KnowledgeRepositoryDropDownButton
            // 
            this.KnowledgeRepositoryDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.KnowledgeRepositoryDropDownButton, "KnowledgeRepositoryDropDownButton");
            this.KnowledgeRepositoryDropDownButton.Name = "KnowledgeRepositoryDropDownButton";
            this.KnowledgeRepositoryDropDownButton.DropDownOpening += KnowledgeRepositoryDropDownButton_DropDownOpening;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // displayTypeToolStripDropDownButton
            // 
            this.displayTypeToolStripDropDownButton.DropDownItems.AddRange(new ToolStripItem[] {
            this.archetypesToolStripMenuItem,
            this.templatesToolStripMenuItem});
            resources.ApplyResources(this.displayTypeToolStripDropDownButton, "displayTypeToolStripDropDownButton");
            this.displayTypeToolStripDropDownButton.Name = "displayTypeToolStripDropDownButton";
            // 
            // archetypesToolStripMenuItem
            // 
            this.archetypesToolStripMenuItem.Checked = true;
            this.archetypesToolStripMenuItem.CheckOnClick = true;
            this.archetypesToolStripMenuItem.CheckState = CheckState.Checked;
            resources.ApplyResources(this.archetypesToolStripMenuItem, "archetypesToolStripMenuItem");
            this.archetypesToolStripMenuItem.Name = "archetypesToolStripMenuItem";
            this.archetypesToolStripMenuItem.Click += ChangeDisplayType;
            // 
            // templatesToolStripMenuItem
            // 
            this.templatesToolStripMenuItem.CheckOnClick = true;
            resources.ApplyResources(this.templatesToolStripMenuItem, "templatesToolStripMenuItem");
            this.templatesToolStripMenuItem.Name = "templatesToolStripMenuItem";
            this.templatesToolStripMenuItem.Click += ChangeDisplayType;
            // 
            // viewScopeToolStripDropDownButton
            // 
            this.viewScopeToolStripDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.viewScopeToolStripDropDownButton.DropDownItems.AddRange(new ToolStripItem[] {
            this.allToolStripMenuItem,
            this.openEHRToolStripMenuItem,
            this.localToolStripMenuItem});
            resources.ApplyResources(this.viewScopeToolStripDropDownButton, "viewScopeToolStripDropDownButton");
            this.viewScopeToolStripDropDownButton.Name = "viewScopeToolStripDropDownButton";
            // 
            // allToolStripMenuItem
            // 
            this.allToolStripMenuItem.CheckOnClick = true;
            resources.ApplyResources(this.allToolStripMenuItem, "allToolStripMenuItem");
            this.allToolStripMenuItem.Name = "allToolStripMenuItem";
            this.allToolStripMenuItem.Click += ChangeViewScope;
            // 
            // openEHRToolStripMenuItem
            // 
            this.openEHRToolStripMenuItem.CheckOnClick = true;
            resources.ApplyResources(this.openEHRToolStripMenuItem, "openEHRToolStripMenuItem");
            this.openEHRToolStripMenuItem.Name = "openEHRToolStripMenuItem";
            this.openEHRToolStripMenuItem.Click += ChangeViewScope;
            // 
            // localToolStripMenuItem
            // 
            this.localToolStripMenuItem.CheckOnClick = true;
            resources.ApplyResources(this.localToolStripMenuItem, "localToolStripMenuItem");
            this.localToolStripMenuItem.Name = "localToolStripMenuItem";
            this.localToolStripMenuItem.Click += ChangeViewScope;
            // 
            // exportOptToolStripLabel
            // 
            this.exportOptToolStripLabel.Alignment = ToolStripItemAlignment.Right;
            this.exportOptToolStripLabel.ForeColor = System.Drawing.Color.LawnGreen;
            this.exportOptToolStripLabel.Name = "exportOptToolStripLabel";
            resources.ApplyResources(this.exportOptToolStripLabel, "exportOptToolStripLabel");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // exploreTemplates
            // 
            resources.ApplyResources(this.exploreTemplates, "exploreTemplates");
            this.exploreTemplates.Name = "exploreTemplates";
            this.exploreTemplates.Repository = null;
            this.exploreTemplates.ViewScope = ViewScopeType.All;
            this.exploreTemplates.ViewType = ExplorerViewType.Templates;
            // 
            // exploreArchetypes
            // 
            resources.ApplyResources(this.exploreArchetypes, "exploreArchetypes");
            this.exploreArchetypes.Name = "exploreArchetypes";
            this.exploreArchetypes.Repository = null;
            this.exploreArchetypes.ViewScope = ViewScopeType.All;
            this.exploreArchetypes.ViewType = ExplorerViewType.Archetypes;
            // 
            // searchExplorer
            // 
            resources.ApplyResources(this.searchExplorer, "searchExplorer");
            this.searchExplorer.Name = "searchExplorer";
            this.searchExplorer.Repository = null;
            this.searchExplorer.ViewScope = ViewScopeType.All;
            this.searchExplorer.ViewType = ExplorerViewType.Archetypes;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.searchExplorer);
            this.Controls.Add(this.exploreTemplates);
            this.Controls.Add(this.exploreArchetypes);
            this.Controls.Add(this.toolStrip1);
            this.Name = "DockedArchetypeRepository";
            this.ShowHint = DockState.DockRight;
            this.FormClosing += DockedArchetypeRepository_FormClosing;
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private ToolStrip toolStrip1;
        private ToolStripDropDownButton displayTypeToolStripDropDownButton;
        private ToolStripMenuItem archetypesToolStripMenuItem;
        private ToolStripMenuItem templatesToolStripMenuItem;
        private ToolStripDropDownButton viewScopeToolStripDropDownButton;
        private ToolStripMenuItem allToolStripMenuItem;
        private ToolStripMenuItem openEHRToolStripMenuItem;
        private ToolStripMenuItem localToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// The three explorers are all added to the form's controls; the display-type and search
        /// handlers switch between them through Visible.
        /// </summary>
        private Explorer exploreTemplates;
        private Explorer exploreArchetypes;
        private SearchExplorer searchExplorer;
        private ToolStripLabel exportOptToolStripLabel;
        private ToolStripDropDownButton KnowledgeRepositoryDropDownButton;
        private ToolStripSeparator toolStripSeparator2;

        #endregion

        #endregion

    }

}
