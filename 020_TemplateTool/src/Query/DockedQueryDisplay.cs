/*
 * A docked window that keeps a query tree editor and a rich text view of the same query side by
 * side, and runs that query text against a logged-in EHR gate session. When the tree rebuilds its
 * query, the text box is rewritten. That text change recolours the text unless the edit toggle is
 * checked. The execute button builds a gate from the session window's ticket and runs the text. It
 * sends the returned table to a results window. File, dirty and new-state members pass through to
 * the tree control, and successful saves or opens retitle the tab.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using TalroTor.EhrGateApi;
using TemplateTool.FormDesigner;
using System.Text.RegularExpressions;
using EhrBankQueryObjectModel;

namespace TemplateTool.Query
{
    public class DockedQueryDisplay : DockContent, ITemplateToolWindow
    {
        #region IsDirtyChanged

        /// <summary>
        /// Backing delegate for IsDirtyChanged; it is raised only from the tree's dirty-state
        /// handler.
        /// </summary>
        private WindowEdited windowEdited;

        public event WindowEdited IsDirtyChanged
        {
            add => windowEdited += value;
            remove => windowEdited -= value;
        }

        #endregion

        #region DisplayErrors

        /// <summary>
        /// Backing delegate for DisplayErrors; the explicit accessors add and remove subscribers
        /// here.
        /// </summary>
        private ErrorsToDisplay errorsToDisplay;

        public event ErrorsToDisplay DisplayErrors
        {
            add => errorsToDisplay += value;
            remove => errorsToDisplay -= value;
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private QueryTreeDisplay queryTreeDisplay1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.RichTextBox textQuery;
        private System.Windows.Forms.ToolStripButton toolStripButtonExecuteQuery;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;

        /// <summary>
        /// Re-raises the tree's dirty notification with this window as sender, so listeners see the
        /// docked window rather than the inner tree control.
        /// </summary>
        private void queryTreeDisplay1_IsDirtyChanged(object sender, IsDirtyEventArgs e)
        {
            if (windowEdited != null)
                windowEdited?.Invoke(this, e);
        }

        /// <summary>
        /// Replacing Text fires textQuery_TextChanged, so a tree edit also re-runs syntax
        /// highlighting while the edit toggle is unchecked.
        /// </summary>
        private void QueryTreeDisplay_QueryChanged(EhrBankQueryObjectModel.Query query)
        {
            textQuery.Text = query.ToString();
        }

        /// <summary>
        /// Converts a gate ResultsTable into a DataTable that the results window can show.
        /// </summary>
        ResultSetAdapter rsA = new ResultSetAdapter();
        /// <summary>
        /// Case-sensitive and without word boundaries, so a keyword inside a longer word is
        /// coloured too. In the type pattern, "ADMIN_ENTRY" is matched whole, because "ENTRY"
        /// cannot start at its "A".
        /// </summary>
        System.Text.RegularExpressions.Regex keyWordHighlight = new Regex("SELECT|FROM|CONTAINS|WHERE|ORDERBY");
        System.Text.RegularExpressions.Regex openEHRHighlight = new Regex("EHR|COMPOSITION|FOLDER|SECTION|ENTRY|OBSERVATION|EVALUATION|ACTION|INSTRUCTION|ADMIN_ENTRY|STRUCTURE|CLUSTER|ELEMENT");
        /// <summary>
        /// Takes a bracketed run whose first two characters are not 'a' and 't'. "[at0001]" fails
        /// at the 'a', so at-codes stay uncoloured. Any bracket holding fewer than two characters
        /// is also skipped.
        /// </summary>
        System.Text.RegularExpressions.Regex archetypeHighlight = new Regex(@"\[[^a][^t][^]]*\]");

        /// <summary>
        /// Uses a new GUID as the query name on each call, so the gate is not expected to hold it
        /// yet. The statement is registered and parameters are bound before the tuple results are
        /// fetched. Returns null after a warning when no logged-in session exists.
        /// </summary>
        public ResultsTable ExecuteQuery()
        {
            string query = textQuery.Text;
            string queryName = Guid.NewGuid().ToString();
            List<TalroTor.EhrGate.Query.QueryParameter> parameters = new List<TalroTor.EhrGate.Query.QueryParameter>();

            EhrGate ehrGate = GetEhrGateInstance();
            if (ehrGate != null)
            {
                // Look for magic named ehrUid parameter
                if (query.Contains(@"$ehrUid"))
                    parameters.Add(new TalroTor.EhrGate.Query.QueryParameter("ehrUid", ehrGate.CurrentEhr));

                if (!ehrGate.HasQuery(queryName))
                {
                    ehrGate.CreateQuery(queryName);
                    ehrGate.SetQueryStatement(queryName, query);
                }
                foreach (TalroTor.EhrGate.Query.QueryParameter qp in parameters)
                {
                    ehrGate.SetQueryParameter(queryName, qp.Name, qp.Value);
                }

                // The facade receives both the registered name and the raw text.
                ResultsTable resultsTable = EhrGateFacade.RetrieveTupleResultSet(ehrGate, queryName, query);

                return resultsTable;
            }
            else
            {
                MessageBox.Show(InternationalisationText.ErrorUserLoginRequired, InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Null tells ExecuteQueryButton_Click to skip opening the results window.
                return null;
            }
        }
        /// <summary>
        /// The inner catch reports query failures and leaves resultSet null. The outer catch covers
        /// opening the results window and converting the table. The finally block restores the
        /// cursor on every path.
        /// </summary>
        private void ExecuteQueryButton_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                ResultsTable resultSet = null;
                try
                {
                    resultSet = ExecuteQuery();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(InternationalisationText.QueryExecutionError, ex.Message), InternationalisationText.Error);
                }
                if (resultSet != null)
                {
                    // If OpenWindow returns something other than DockedQueryResults, the cast
                    // yields null and nothing is shown.
                    DockedQueryResults dockedQueryResults = windowsManager.OpenWindow(dockedFormType.QueryResults) as DockedQueryResults;
                    if (dockedQueryResults != null)
                    {
                        dockedQueryResults.DisplayResults(rsA.GetDataTable(resultSet));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(InternationalisationText.CouldNotLogIn, ex.Message));
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Positions come from a snapshot of the text. The passes run black reset, then keywords,
        /// then type names, then bracketed ids, so a later colour overwrites an earlier one. For
        /// example, "OBSERVATION" inside a matched bracket ends up green. The box is hidden while
        /// the selection moves and shown again at the end.
        /// </summary>
        private void DoSyntaxHighlighting()
        {
            string queryText = textQuery.Text;

            textQuery.Visible = false;
            textQuery.SelectAll();
            textQuery.SelectionColor = System.Drawing.Color.Black;

            MatchCollection mc = keyWordHighlight.Matches(queryText);
            foreach (Match m in mc)
            {
                textQuery.SelectionStart = m.Groups[0].Index;
                textQuery.SelectionLength = m.Groups[0].Length;
                textQuery.SelectionColor = System.Drawing.Color.FromArgb(0xA3, 0x15, 0x15);
            }

            mc = openEHRHighlight.Matches(queryText);
            foreach (Match m in mc)
            {
                textQuery.SelectionStart = m.Groups[0].Index;
                textQuery.SelectionLength = m.Groups[0].Length;
                textQuery.SelectionColor = System.Drawing.Color.Blue;
            }

            mc = archetypeHighlight.Matches(queryText);
            foreach (Match m in mc)
            {
                textQuery.SelectionStart = m.Groups[0].Index;
                textQuery.SelectionLength = m.Groups[0].Length;
                textQuery.SelectionColor = System.Drawing.Color.Green;
            }

            // Collapses the selection so the last coloured match is not left selected.
            textQuery.Select(0, 0);
            textQuery.Visible = true;
        }

        /// <summary>
        /// Uses only the first EhrGate session window found. Each call builds a new EhrGate from
        /// the static session ticket, and returns null when that window is missing or logged out.
        /// </summary>
        private EhrGate GetEhrGateInstance()
        {
            List<DockContent> foundWindows = windowsManager.FindWindow(dockedFormType.EhrGate);
            if (foundWindows.Count > 0)
            {
                DockedEhrGateSession dedg = foundWindows[0] as DockedEhrGateSession;
                if (dedg != null && dedg.LoggedIn)
                {
                    EhrGate ehrGate = new EhrGate(EhrGateConfigurationPresenter.SessionTicket);
                    return ehrGate;
                }
            }
            return null;
        }

        public QueryTreeDisplay QueryTreeDisplay
        {
            get
            {
                return queryTreeDisplay1;
            }
        }

        /// <summary>
        /// HideOnClose must be set after InitializeComponent, which sets it true. Closing then
        /// disposes the window instead of hiding it.
        /// </summary>
        public DockedQueryDisplay()
        {
            InitializeComponent();
            this.HideOnClose = false;

            queryTreeDisplay1.IsDirtyChanged += queryTreeDisplay1_IsDirtyChanged;
            queryTreeDisplay1.QueryChanged += QueryTreeDisplay_QueryChanged;
            // a click into the tree makes the query the active window (under Mono it may move no focus)
            queryTreeDisplay1.tvTemplate.MouseDown += delegate { windowsManager.ActivateWindow(this); };
        }

        /// <summary>
        /// Like the other save and open wrappers, this retitles the tab only on success. A FileName
        /// of "C:\q\a.xml" becomes "[a.xml]".
        /// </summary>
        public bool SaveFileAs()
        {
            bool rval = queryTreeDisplay1.SaveFileAs();
            if (rval)
            {
                this.TabText = String.Format("[{0}]", System.IO.Path.GetFileName(FileName));
            }
            return rval;
        }
        public bool SaveFile(bool requestPermission)
        {
            bool rval = queryTreeDisplay1.SaveFile(requestPermission);
            if (rval)
            {
                this.TabText = String.Format("[{0}]", System.IO.Path.GetFileName(FileName));
            }
            return rval;
        }
        public bool SaveFile()
        {
            bool rval = queryTreeDisplay1.SaveFile();
            if (rval)
            {
                this.TabText = String.Format("[{0}]", System.IO.Path.GetFileName(FileName));
            }
            return rval;
        }
        public string FileName
        {
            get
            {
                return queryTreeDisplay1.FileName;
            }
        }
        public bool OpenFile()
        {
            bool rval = queryTreeDisplay1.OpenFile();
            if (rval)
            {
                this.TabText = String.Format("[{0}]", System.IO.Path.GetFileName(FileName));
            }
            return rval;
        }
        public bool OpenFile(string fileName)
        {
            bool rval = queryTreeDisplay1.OpenFile(fileName);
            if (rval)
            {
                this.TabText = String.Format("[{0}]", System.IO.Path.GetFileName(FileName));
            }
            return rval;
        }

        public dockedFormType WindowType
        {
            get { return dockedFormType.QueryDisplay; }
        }

        private WindowsManager windowsManager;

        public WindowsManager WindowsManager
        {
            get { return windowsManager; }
            set { windowsManager = value; }
        }

        public bool IsDirty
        {
            get { return queryTreeDisplay1.IsDirty; }
        }

        public bool IsNew
        {
            get { return queryTreeDisplay1.IsNew; }
        }

        /// <summary>
        /// False lets several query windows be open at once.
        /// </summary>
        public bool SingleInstanceOnly
        {
            get { return false; }
        }

        #region ITemplateToolWindow Members

        /// <summary>
        /// A new window joins the first existing query window's pane as a tab. Otherwise it splits
        /// the first template window's pane, taking the right half. If neither exists, it opens as
        /// a document.
        /// </summary>
        public void ShowDefault(DockPanel dockPanelTemplateTool)
        {
            foreach (DockContent dc in dockPanelTemplateTool.Contents)
            {
                if (((ITemplateToolWindow)dc).WindowType == dockedFormType.QueryDisplay)
                {
                    Show(dc.Pane, dc);
                    return;
                }
            }
            foreach (DockContent dc in dockPanelTemplateTool.Contents)
            {
                if (((ITemplateToolWindow)dc).WindowType == dockedFormType.TemplateDisplay)
                {
                    Show(dc.Pane, DockAlignment.Right, 0.5);
                    return;
                }
            }
            Show(dockPanelTemplateTool, DockState.Document);
        }

        #endregion


        /// <summary>
        /// A dirty window goes through SaveFile(true), and the close is cancelled whenever that
        /// save returns false.
        /// </summary>
        private void DockedQueryDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (IsDirty)
            {
                if (!SaveFile(true))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Recolours only in read-only mode, so text typed while editing keeps its current colours
        /// until the toggle is cleared and the text changes again.
        /// </summary>
        private void textQuery_TextChanged(object sender, EventArgs e)
        {
            if (toolStripButtonEdit.CheckState == CheckState.Unchecked)
            {
                this.DoSyntaxHighlighting();
            }
        }

        /// <summary>
        /// The edit toggle maps directly to ReadOnly: unchecked means read-only, matching the
        /// designer's initial ReadOnly = true.
        /// </summary>
        private void toolStripButtonEdit_CheckStateChanged(object sender, EventArgs e)
        {
            if (toolStripButtonEdit.CheckState == CheckState.Unchecked)
            {
                textQuery.ReadOnly = true;
            }
            else
            {
                textQuery.ReadOnly = false;
            }
        }

        /// <summary>
        /// Disposes designer-held components before the base DockContent cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the tree in the left panel and the toolbar plus text box in the right. The tree
        /// starts with an empty Query, IsNew true and IsDirty false.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DockedQueryDisplay));
            EhrBankQueryObjectModel.Query query1 = new EhrBankQueryObjectModel.Query();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonExecuteQuery = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.textQuery = new System.Windows.Forms.RichTextBox();
            this.queryTreeDisplay1 = new QueryTreeDisplay();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.queryTreeDisplay1);
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip1);
            this.splitContainer1.Panel2.Controls.Add(this.textQuery);
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.toolStripButtonExecuteQuery,
                this.toolStripButtonEdit});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButtonExecuteQuery
            // 
            resources.ApplyResources(this.toolStripButtonExecuteQuery, "toolStripButtonExecuteQuery");
            this.toolStripButtonExecuteQuery.Name = "toolStripButtonExecuteQuery";
            this.toolStripButtonExecuteQuery.Click += new System.EventHandler(this.ExecuteQueryButton_Click);
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.CheckOnClick = true;
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.CheckStateChanged += new System.EventHandler(this.toolStripButtonEdit_CheckStateChanged);
            // 
            // textQuery
            // 
            resources.ApplyResources(this.textQuery, "textQuery");
            this.textQuery.BackColor = System.Drawing.SystemColors.Window;
            this.textQuery.Name = "textQuery";
            this.textQuery.ReadOnly = true;
            this.textQuery.TextChanged += new System.EventHandler(this.textQuery_TextChanged);
            // 
            // queryTreeDisplay1
            // 
            this.queryTreeDisplay1.AllowDrop = true;
            resources.ApplyResources(this.queryTreeDisplay1, "queryTreeDisplay1");
            this.queryTreeDisplay1.IsDirty = false;
            this.queryTreeDisplay1.IsNew = true;
            this.queryTreeDisplay1.Name = "queryTreeDisplay1";
            query1.From = null;
            query1.OrderBy = null;
            query1.Select = null;
            query1.Where = null;
            this.queryTreeDisplay1.Query = query1;
            this.queryTreeDisplay1.Repository = null;
            this.queryTreeDisplay1.ShowCardinalityConstraint = false;
            this.queryTreeDisplay1.Template = null;
            // 
            // DockedQueryDisplay
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.HideOnClose = true;
            this.Name = "DockedQueryDisplay";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DockedQueryDisplay_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
