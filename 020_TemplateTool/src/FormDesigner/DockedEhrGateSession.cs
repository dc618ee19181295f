#region Using directives

using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using TalroTor.EhrGateApi;
using System.Drawing.Design;
using WeifenLuo.WinFormsUI.Docking;
using System.ComponentModel.Design;
using TemplateTool.FormDesigner;
using TalroTor.OpenEhrV1.Support.Identification;

using ErrorsToDisplay = TemplateTool.ErrorsToDisplay;
using WindowEdited = TemplateTool.WindowEdited;

#endregion Using directives

namespace TemplateTool.FormDesigner {
	public partial class DockedEhrGateSession : DockContent, IToolboxService, ITemplateToolWindow, IEhrGateConfigurationView {
		public EhrGateConfigurationPresenter Presenter {
			get { return presenter; }
		}
		private LogInProgressText logInProgressText;
		/// <summary>
		/// One worker is reused for every log-in. RunWorkerAsync throws if it is called again while
		/// this worker is still busy.
		/// </summary>
		private BackgroundWorker backGroundLogIn = new BackgroundWorker();

		private bool disableSelectionChange = false;
		private EhrGateConfigurationPresenter presenter;
		private bool loggedIn = false;
		private WindowsManager windowsManager;

		public bool LoggedIn {
			get { return loggedIn; }
		}

		public DockedEhrGateSession() {
			InitializeComponent();

			presenter = new EhrGateConfigurationPresenter(this);

			// Without this, ReportProgress throws InvalidOperationException and no result could
			// reach the view.
			backGroundLogIn.WorkerReportsProgress = true;
			backGroundLogIn.DoWork += new DoWorkEventHandler(backGroundLogIn_DoWork);
			backGroundLogIn.ProgressChanged += new ProgressChangedEventHandler(backGroundLogIn_ProgressChanged);
		}

		/// <summary>
		/// ProgressChanged runs on the thread that started the worker, so the view's controls are
		/// changed here rather than in DoWork. Percentage 0 means logged out and 100 means logged
		/// in. Any other percentage, or a state that is not a LogInResult, is ignored.
		/// </summary>
		private void backGroundLogIn_ProgressChanged(object sender, ProgressChangedEventArgs e) {
			LogInResult result = e.UserState as LogInResult;
			if (result != null) {
				if (e.ProgressPercentage == 0) {
					this.EhrGateIsLoggedOut(result.Message, result.DataTable);
				}
				else if (e.ProgressPercentage == 100) {
					this.EhrGateIsLoggedIn(result.Message, result.DataTable);
				}
			}
		}

		/// <summary>
		/// This runs on a thread-pool thread and must not touch controls. The presenter is given
		/// the worker so it can send its results back through ReportProgress.
		/// </summary>
		private void backGroundLogIn_DoWork(object sender, DoWorkEventArgs e) {
			BackgroundWorker worker = sender as BackgroundWorker;
			this.presenter.LogInAndRetrieveEhr(worker);
		}

		#region Implementation of ITemplateToolWindow

		dockedFormType ITemplateToolWindow.WindowType {
			get { return dockedFormType.EhrGate; }
		}

		WindowsManager ITemplateToolWindow.WindowsManager {
			get { return windowsManager; }
			set { windowsManager = value; }
		}

		private WindowEdited isDirtyChangedClosure;
		public event WindowEdited IsDirtyChanged {
			add { isDirtyChangedClosure += value; }
			remove { isDirtyChangedClosure -= value; }
		}

		private ErrorsToDisplay displayErrorsClosure;
		public event ErrorsToDisplay DisplayErrors {
			add { displayErrorsClosure += value; }
			remove { displayErrorsClosure -= value; }
		}

		/// <summary>
		/// This panel holds no file. It is never dirty or new, and every save or open call below
		/// returns false without doing anything.
		/// </summary>
		bool ITemplateToolWindow.IsDirty {
			get { return false; }
		}

		bool ITemplateToolWindow.IsNew {
			get { return false; }
		}

		/// <summary>
		/// Only one instance of this panel is allowed.
		/// </summary>
		bool ITemplateToolWindow.SingleInstanceOnly {
			get { return true; }
		}

		string ITemplateToolWindow.FileName {
			get { return string.Empty; }
		}

		bool ITemplateToolWindow.SaveFile() {
			return false;
		}

		bool ITemplateToolWindow.SaveFile(bool requestPermission) {
			return false;
		}

		bool ITemplateToolWindow.SaveFileAs() {
			return false;
		}

		bool ITemplateToolWindow.OpenFile() {
			return false;
		}

		bool ITemplateToolWindow.OpenFile(string fileName) {
			return false;
		}

		void ITemplateToolWindow.ShowDefault(DockPanel dockPanelTemplateTool) {
			// The panel opens docked at the bottom of the tool's dock panel.
			Show(dockPanelTemplateTool, DockState.DockBottom);
		}

		#endregion Implementation of ITemplateToolWindow

		#region Implementation of IToolboxService

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="creator"></param>
		/// <param name="format"></param>
		/// <param name="host"></param>
		void IToolboxService.AddCreator(ToolboxItemCreatorCallback creator, string format, IDesignerHost host) {
			// Most IToolboxService members throw. A few return null or false so that callers
			// probing the service get an empty answer instead of an exception.
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="creator"></param>
		/// <param name="format"></param>
		void IToolboxService.AddCreator(ToolboxItemCreatorCallback creator, string format) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="toolboxItem"></param>
		/// <param name="category"></param>
		/// <param name="host"></param>
		void IToolboxService.AddLinkedToolboxItem(ToolboxItem toolboxItem, string category, IDesignerHost host) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="toolboxItem"></param>
		/// <param name="host"></param>
		void IToolboxService.AddLinkedToolboxItem(ToolboxItem toolboxItem, IDesignerHost host) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="toolboxItem"></param>
		/// <param name="category"></param>
		void IToolboxService.AddToolboxItem(ToolboxItem toolboxItem, string category) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="toolboxItem"></param>
		void IToolboxService.AddToolboxItem(ToolboxItem toolboxItem) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		CategoryNameCollection IToolboxService.CategoryNames {
			get { throw new Exception("The method or operation is not implemented."); }
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="serializedObject"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		ToolboxItem IToolboxService.DeserializeToolboxItem(object serializedObject, IDesignerHost host) {
			return null;
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="serializedObject"></param>
		/// <returns></returns>
		ToolboxItem IToolboxService.DeserializeToolboxItem(object serializedObject) {
			return null;
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="host"></param>
		/// <returns></returns>
		ToolboxItem IToolboxService.GetSelectedToolboxItem(IDesignerHost host) {
			return null;
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <returns></returns>
		ToolboxItem IToolboxService.GetSelectedToolboxItem() {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="category"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		ToolboxItemCollection IToolboxService.GetToolboxItems(string category, IDesignerHost host) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="category"></param>
		/// <returns></returns>
		ToolboxItemCollection IToolboxService.GetToolboxItems(string category) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="host"></param>
		/// <returns></returns>
		ToolboxItemCollection IToolboxService.GetToolboxItems(IDesignerHost host) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <returns></returns>
		ToolboxItemCollection IToolboxService.GetToolboxItems() {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="serializedObject"></param>
		/// <param name="filterAttributes"></param>
		/// <returns></returns>
		bool IToolboxService.IsSupported(object serializedObject, System.Collections.ICollection filterAttributes) {
			return false;
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="serializedObject"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		bool IToolboxService.IsSupported(object serializedObject, IDesignerHost host) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="serializedObject"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		bool IToolboxService.IsToolboxItem(object serializedObject, IDesignerHost host) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="serializedObject"></param>
		/// <returns></returns>
		bool IToolboxService.IsToolboxItem(object serializedObject) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		void IToolboxService.Refresh() {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="format"></param>
		/// <param name="host"></param>
		void IToolboxService.RemoveCreator(string format, IDesignerHost host) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="format"></param>
		void IToolboxService.RemoveCreator(string format) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="toolboxItem"></param>
		/// <param name="category"></param>
		void IToolboxService.RemoveToolboxItem(ToolboxItem toolboxItem, string category) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="toolboxItem"></param>
		void IToolboxService.RemoveToolboxItem(ToolboxItem toolboxItem) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		string IToolboxService.SelectedCategory {
			get { throw new Exception("The method or operation is not implemented."); }
			set { throw new Exception("The method or operation is not implemented."); }
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		void IToolboxService.SelectedToolboxItemUsed() {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="toolboxItem"></param>
		/// <returns></returns>
		object IToolboxService.SerializeToolboxItem(ToolboxItem toolboxItem) {
			// Unlike the members around it, this one wraps the item in a DataObject instead of
			// failing.
			return new DataObject(toolboxItem);
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <returns></returns>
		bool IToolboxService.SetCursor() {
			return false;
		}

		/// <summary>
		/// Not supported method or operation
		/// </summary>
		/// <param name="toolboxItem"></param>
		void IToolboxService.SetSelectedToolboxItem(ToolboxItem toolboxItem) {
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion Implementation of IToolboxService

		#region IEhrGateConfigurationView Members

		public EhrGateConfiguration Configuration {
			// This is write-only. Setting it changes the text box, which raises TextChanged and
			// passes the same subject id back to the presenter.
			set { subjectIdTextBox.Text = value.SubjectId; }
		}

		public void EhrGateIsLoggedIn(string message, EhrDataTable ehrDataTable) {
			this.logInProgressText.EndNotification();
			this.ehrGateLoginButton.Enabled = true;
			this.subjectIdTextBox.Enabled = false;

			// display the logged in state
			this.ehrGateLoginButton.State = LogInButtomState.loggedIn;
			this.TabText = "EhrGate - " + message;

			// Rebinding the grid raises SelectionChanged. The flag stops that from loading a
			// record for every row while the table is swapped in.
			this.disableSelectionChange = true;
			this.ehrDataGridView.DataSource = ehrDataTable;
			// The bound table must have a UID column. It stays hidden but is still read to
			// identify the selected record.
			this.ehrDataGridView.Columns["UID"].Visible = false;
			this.disableSelectionChange = false;
			// The flag is set before the manual selection call so that anything the load triggers
			// sees the logged-in state.
			this.loggedIn = true;

			// The flag suppressed the events raised by binding, so the current row is loaded once
			// here.
			this.ehrDataGridView_SelectionChanged(this, new EventArgs());
		}

		public void EhrGateIsLoggedOut(string message, EhrDataTable ehrDataTable) {
			// This field is only set by a log-in click, so it is null if a log-out arrives before
			// any attempt.
			if (this.logInProgressText != null) {
				this.logInProgressText.EndNotification();
			}
			this.ehrGateLoginButton.Enabled = true;
			this.ehrGateLoginButton.State = LogInButtomState.loggedOut;
			this.TabText = "EHR Gate - " + message;
			// Unlike the log-in path, no selection is raised after rebinding, so logging out loads
			// no record.
			this.disableSelectionChange = true;
			this.ehrDataGridView.DataSource = ehrDataTable;
			this.ehrDataGridView.Columns["UID"].Visible = false;
			this.disableSelectionChange = false;
			this.subjectIdTextBox.Enabled = true;
			this.loggedIn = false;
		}

		public HierObjectId CurrentVersionOwnerId {
			get {
				// With no rows this returns null instead of reading CurrentRow.
				if (this.ehrDataGridView.Rows.Count > 0) {
					string uid = this.ehrDataGridView.CurrentRow.Cells["UID"].Value.ToString();
					// The owner id is the text before the first "::". For example, "abc::node::2"
					// gives "abc". Because empty entries are removed, a leading "::" is skipped
					// rather than giving an empty id.
					string[] versionUid = uid.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
					string versionOwnerId = versionUid[0];
					return new HierObjectId(versionOwnerId);
				}
				return null;
			}
			// Only the first row whose owner id matches is selected. If nothing matches, the
			// selection is left unchanged. When rows exist, value must be non-null.
			set {
				if (this.ehrDataGridView.Rows.Count > 0) {
					foreach (DataGridViewRow row in this.ehrDataGridView.Rows) {
						string uid = row.Cells["UID"].Value.ToString();
						string[] versionUid = uid.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
						string versionOwnerId = versionUid[0];
						if (versionOwnerId == value.Value) {
							// The current cell and scroll position are set with events suppressed.
							// One SelectionChanged is then raised, so the record loads exactly
							// once.
							this.disableSelectionChange = true;
							this.ehrDataGridView.CurrentCell = row.Cells[0];
							this.ehrDataGridView.FirstDisplayedScrollingRowIndex = row.Index;
							this.disableSelectionChange = false;
							this.ehrDataGridView_SelectionChanged(this, new EventArgs());
							break;
						}
					}
				}
			}
		}

		public string CurrentTemplateId {
			get {
				// Returns an empty string when the grid has no rows. Otherwise the bound table
				// must have a Template column.
				if (this.ehrDataGridView.Rows.Count > 0) {
					return this.ehrDataGridView.CurrentRow.Cells["Template"].Value.ToString();
				}
				return string.Empty;
			}
		}

		public string AskForTemplateId() {
			AskForTemplateIdDialog dialog = new AskForTemplateIdDialog();
			DialogResult result = dialog.ShowDialog(this);
			if (result == DialogResult.OK) {
				return dialog.templateIdTextBox.Text;
			}
			// Cancelling and confirming an empty entry both give an empty string, so callers
			// cannot tell the two apart.
			return string.Empty;
		}

		private void ehrGateLoginButton_Click(object sender, EventArgs e) {
			switch (this.ehrGateLoginButton.State) {
				case LogInButtomState.loggedIn:
					this.presenter.LogOut();
					break;

				case LogInButtomState.loggedOut:
					// Disabling the button until a logged-in or logged-out result arrives keeps a
					// second click from restarting the busy worker. Disabling the text box keeps
					// the subject id fixed during the attempt.
					this.subjectIdTextBox.Enabled = false;
					this.ehrGateLoginButton.Enabled = false;
					this.logInProgressText = new LogInProgressText(this, "Attempting to Log-In");
					this.logInProgressText.BeginNotification();
					this.backGroundLogIn.RunWorkerAsync();
					break;
			}
		}

		private void ehrDataGridView_SelectionChanged(object sender, EventArgs e) {
			if (!this.disableSelectionChange && this.ehrDataGridView.Rows.Count > 0) {
				// The full UID string is passed on, not only the owner-id part.
				string compositionUid = this.ehrDataGridView.CurrentRow.Cells["UID"].Value.ToString();
				this.presenter.LoadComposition(compositionUid);
			}
		}

		private void subjectIdTextBox_TextChanged(object sender, EventArgs e) {
			// TextChanged can fire before the constructor assigns the presenter, so those early
			// changes are dropped.
			if (this.presenter != null) {
				this.presenter.SubjectIdChanged(this.subjectIdTextBox.Text);
			}
		}

		#endregion IEhrGateConfigurationView Members
	}
}
