/*
 * Lets the user browse a terminology as a row of side-by-side term list columns in one flow panel
 * and pick a term from it. Each column is a TermListPaged fed by a DataRetriever built from the
 * OTS web service, TerminologyName, QueryName and Language. When the form is shown it starts from
 * a term id lookup, a text search or the top level. Clicking a term with children adds a column of
 * its children to the right; the parent button inserts a column of parents at the left.
 * CurrentTermListStatus tracks the active column and row, TermName and TermId copy from it, and OK
 * sets DialogResult only when the row's canSelect attribute is true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalroTor.ComposEhr.WinControls.OTSServer;

namespace TalroTor.ComposEhr.WinControls
{
	/// <summary>
	/// This form allows the user to search a terminology and make a selection from it.
	/// The terminology used is dependent on the TermFilter interface, which
	/// is mapped to ontology names.
	/// Users wishing to use other terminologies can either create a suitable mapping,
	/// or use the QueryName, Language and TerminologyName attributes directly
	/// </summary>
	public partial class TermSelectorPagedForm : Form
	{
		internal const int HScrollBarAllowance = 22;
		internal const int VScrollBarAllowance = 30;
		
		private string _language        = null;
		private string _query_name      = null;
		private string _term_name       = null;
		private string _term_id         = null;
		private string _terminology_name = null;
		private string _search_string   = null;
		private TermListStatus _current_term_list_status   = null;
		/// <summary>
		/// Zero-based position in TermListFlowPanel.Controls of the column last scrolled into view.
		/// A status's ControlIndex is one-based, so column ControlIndex n has display index n - 1.
		/// </summary>
		private int _display_index = 0;
		/// <summary>
		/// Passed as the width argument to every TermListPaged built here; it stays 0 unless set
		/// through PanelWidth.
		/// </summary>
		private int _panel_width = 0;
		private TermFilterInterface _term_filter = null;
		private OTSWebService _ots_web_service = null;
		/// <summary>
		/// Client height last applied to the columns. AdjustHeightForScroll compares against it so
		/// columns are resized only when the panel's client area has changed height.
		/// </summary>
		private int _current_client_height = 0;

		internal TermListStatus CurrentTermListStatus
		{
			set
			{
				_current_term_list_status = value;
			}
			get
			{
				return _current_term_list_status;
			}
		}

		public string TermName
		{
			set
			{
				_term_name = value;
			}
			get
			{
				return _term_name;
			}
		}

		public string TermId
		{
			get
			{
				return _term_id;
			}
			set
			{
				_term_id = value;
			}
		}

		internal int DisplayIndex
		{
			set
			{
				_display_index = value;
			}
			get
			{
				return _display_index;
			}
		}

		internal int PanelWidth
		{
			set
			{
				_panel_width = value;
			}
			get
			{
				return _panel_width;
			}
		}

		/// <summary>
		/// The initial search string 
		/// </summary>
		public string SearchString
		{
			get
			{
				return _search_string;
			}

			set
			{
				_search_string = value;
				// Keeps the toolbar search box in step, so doSearch and the Leave handler read
				// back the same text.
				searchStringTextBox.Text = value;
			}
		}

		/// <summary>
		/// The terminology name used for search and retrieving subsets
		/// </summary>
		public string TerminologyName
		{
			set
			{
				this._terminology_name = value;
				// Also used as the form caption.
				this.Text = value;
			}
			get
			{
				return this._terminology_name;
			}
			        
		}

		/// <summary>
		/// The query name used for searching the terminolgy
		/// </summary>
		public string QueryName
		{
			set
			{
				this._query_name = value;
			}
			get
			{
				return this._query_name;
			}
		}

		/// <summary>
		/// The language to be used for the search
		/// </summary>
		public string Language
		{
			set
			{
				this._language = value;
			}
			get
			{
				return this._language;
			}
		}

		/// <summary>
		/// The interface used to map between ontology names and OTS query
		/// and sub-selection names.
		/// </summary>
		public TermFilterInterface TermFilter
		{
			       get
			       {
					       // Built once from TerminologyName on first read; a later
					       // TerminologyName change does not replace a filter that already exists.
					       if (this._term_filter == null)
					       {
							       this._term_filter =
									       TermFilterFactory.MakeTermFilter(this.TerminologyName);
					       }
					       return this._term_filter;
			       }
		}

		public OTSWebService OtsWebService
		{
			set
			{
				_ots_web_service = value;
			}
			get
			{
				return _ots_web_service;
			}
		}

		/// <summary>
		/// Main constructor for the form. Used by the visual studio designer
		/// </summary>
		public TermSelectorPagedForm()
		{
			InitializeComponent();
		}

		public virtual void Open()
		{			
			// The progress bar is shown and the form repainted before the blocking service call,
			// and the finally block restores the toolbar even if retrieval throws.
			try
			{
				ShowProgressBar(true);
				this.Refresh();

				OTSDataRetriever dataRetriever =
					new OTSOpenDataRetriever(OtsWebService, TerminologyName, QueryName, Language);

				// Top-level terms start a fresh single column, with preferred terms not
				// highlighted.
				ShowTermListInitial(dataRetriever, "Top Level", false);
			}
			finally
			{
				ShowProgressBar(false);
			}
		}

		internal virtual void GoDown(TermListStatus e)
		{
			try
			{
				ShowProgressBar(true);
				this.Refresh();

				OTSNodeRef nodeRef = new OTSNodeRef();
				// The selected row's ReferenceId identifies the node whose children are fetched.
				nodeRef.Id = (string)e.DataRow["ReferenceId"];

				OTSDataRetriever dataRetriever = new OTSGoDownDataRetriever(
				    OtsWebService, TerminologyName, QueryName, Language, nodeRef);

				// The child column goes just right of the clicked one. For example, a click in
				// column 2 passes 3, so ShowTermListRight drops columns 3 and beyond and adds the
				// children as column 3.
				ShowTermListRight((string)e.DataRow["TermText"],
				    e.ControlIndex + 1, dataRetriever);
				// Set only after the column was added, so the click handler will not expand this
				// status again; if retrieval throws, it stays false.
				e.ChildrenShown = true;
			}
			finally
			{
				ShowProgressBar(false);
			}

			this.Refresh();            
		}

		internal void ShowTermListLeft(string childTerm, int controlIndex,
		    DataRetriever dataRetriever)
		{
			this.TermListFlowPanel.SuspendLayout();
			TermListPaged termList = new TermListPaged("Parents of " +
					childTerm, 1, dataRetriever, 100, PanelWidth, true, false);

			termList.Height = this.TermListFlowPanel.Height;

			// With no parents, the existing columns are left as they are.
			if (dataRetriever.RowCount == 0)
			{
				return;
			}

			//renumber the existing controls, remembering them
			//so they can be re-added after removing them
			List<TermListPaged> movedTermLists = new List<TermListPaged>();
			// Starts at 1 and is incremented before use, so the first kept column becomes 2 and
			// index 1 stays free for the new parent list. Columns whose ControlIndex is below
			// controlIndex are not kept and vanish with the Clear. For example, asking for parents
			// of column 3 out of 3 drops columns 1 and 2, renumbers the old column 3 to 2, and
			// puts the parents at 1.
			int index = 1;
			foreach (Control control in this.TermListFlowPanel.Controls)
			{
				TermListPaged myTermList = (TermListPaged)control;
				if (myTermList.ControlIndex >= controlIndex)
				{
					index++;
					((TermListStatus)control.Tag).ControlIndex = index;
					((TermListStatus)control.Tag).IsCurrentTermList = false;
					myTermList.ControlIndex = index;
					movedTermLists.Add(myTermList);
				}
			}

			TermListFlowPanel.Controls.Clear();
			// This redundant first clear is necessary (for some unknown reason) to cause Controls.Clear()
			// to recalc the controls collection.
			TermListFlowPanel.Controls.Add(new TextBox());
			TermListFlowPanel.Controls.Clear();
			//Add the new control
			TermListFlowPanel.Controls.Add(termList);
			SetupTermList(termList);


			//re-add the old controls
			TermListPaged[] termLists = new TermListPaged[movedTermLists.Count];
			// The kept lists are copied out before being re-added to the panel.
			movedTermLists.CopyTo(termLists);

			foreach (TermListPaged existingTermList in termLists)
			{
				TermListStatus srarOld = (TermListStatus)existingTermList.Tag;
				TermListFlowPanel.Controls.Add(existingTermList);
				// Re-selects the row saved in each status's DataRowNumber, in the grid's first
				// column; a negative number means there is no row to restore.
				if (srarOld != null && srarOld.DataRowNumber >= 0)
				{
					// Kept lists are re-added without another SetupTermList call, so their event
					// handlers are not attached twice.
					existingTermList.termsDataGridView.CurrentCell =
							existingTermList.termsDataGridView[0, srarOld.DataRowNumber];
				}
			}

			this.AdjustHeightForScroll();
			// The new parent column becomes current, and the view scrolls back to the first
			// column.
			SwitchCurrentTermList((TermListStatus)termList.Tag);
			SetDisplayIndex(0);
			SetWidth(0);
			TermListFlowPanel.ResumeLayout();
		}

		internal virtual void GoUp(TermListStatus e)
		{
			try
			{
				ShowProgressBar(true);
				this.Refresh();

				DataRow dataRow = e.DataRow;
				bool hasChildren = (bool)(dataRow["HasChildren"]);
				OTSNodeRef nodeRef = new OTSNodeRef();
				nodeRef.Id = (string)dataRow["ReferenceId"];
				// The same ReferenceId lookup as GoDown, but it fetches parents; the parent column
				// is built only when at least one row comes back.
				OTSDataRetriever dataRetriever = new OTSGoUpDataRetriever(OtsWebService,
				    TerminologyName, QueryName, Language, nodeRef);

				if (dataRetriever.RowCount > 0)
				{
					ShowTermListLeft((string)dataRow["TermText"],
					    e.ControlIndex, dataRetriever);
				}
			}
			finally
			{
				ShowProgressBar(false);
			}

			this.Refresh();            
		}

		/// <summary>
		/// Hides or shows every toolbar item as the opposite of visible, then sets the progress bar
		/// itself to visible. The search box is hidden after every call, whichever way it goes.
		/// </summary>
		internal void ShowProgressBar(bool visible)
		{
			foreach (ToolStripItem item in this.toolStrip1.Items)
			{
				item.Visible = !visible;
			}
			this.toolStripProgressBar.Visible = visible;
			this.searchStringTextBox.Visible = false;
		}

		internal virtual void TextSearch()
		{
			try
			{
				ShowProgressBar(true);
				this.Refresh();

				OTSDataRetriever dataRetriever = new OTSTextSearchDataRetriever(OtsWebService,
				    TerminologyName, QueryName, Language, SearchString);

				// The header quotes the search text, and only this path asks the list to highlight
				// preferred terms.
				ShowTermListInitial(dataRetriever, "Search for \"" + SearchString + "\"", true);
			}
			finally
			{
				ShowProgressBar(false);
			}
		}

		internal virtual void TermSearch()
		{
			try
			{
				ShowProgressBar(true);
				this.Refresh();

				// Looks up the single term given by TermId.
				OTSDataRetriever dataRetriever = new OTSTermSearchDataRetriever(OtsWebService,
				    TerminologyName, QueryName, Language, TermId);

				ShowTermListInitial(dataRetriever, "Current Term", false);
			}
			finally
			{
				ShowProgressBar(false);
			}
		}

		internal virtual void TermSelectorPagedForm_Shown(object sender, EventArgs e)
		{
			// The DesignMode check keeps the designer from calling the web service.
			if(!this.DesignMode)
			{
				// The current status is cleared before any list is built. The start mode is chosen
				// in this order: a non-empty TermId, then a non-empty SearchString, then the top
				// level.
				CurrentTermListStatus = null;
				if (TermId != null && TermId.Length > 0)
				{
					TermSearch();
					return;
				}

				if (SearchString != null && SearchString.Length > 0)
				{
					TextSearch();
					return;
				}

				Open();
			}
		}

		private void TermSelector_Load(object sender, System.EventArgs e)
		{
			TermListFlowPanel.Controls.Clear();
			// A starting width only; SetWidth recomputes it once a column exists.
			Width = 200;
		}

		internal void ShowTermListInitial(DataRetriever dataRetriever,
		    string initialHeader, bool highlightPreferredTerms)
		{
			// Replaces every column with one list at ControlIndex 1.
			TermListPaged termList = new TermListPaged(initialHeader,
			    1, dataRetriever, 100, PanelWidth, true, highlightPreferredTerms);

			_current_client_height = TermListFlowPanel.ClientSize.Height;
			termList.Height = _current_client_height;

			TermListFlowPanel.Controls.Clear();
			// AutoScrollPosition is zero or negative once scrolled, so this places the list at the
			// panel's visible origin.
			termList.Location = new Point(TermListFlowPanel.AutoScrollPosition.X,
			    TermListFlowPanel.AutoScrollPosition.Y);
			this.SetupTermList(termList);
			TermListFlowPanel.Controls.Add(termList);
			// The status is set directly rather than through SwitchCurrentTermList, so TermName,
			// TermId and the OK button state are not updated here.
			CurrentTermListStatus = (TermListStatus)termList.Tag;
			CurrentTermListStatus.IsCurrentTermList = true;
			termList.Focus();
			SetDisplayIndex(0);
			SetWidth(0);
		}

		internal void ShowTermListRight(string parentTerm,
		    int controlIndex, DataRetriever dataRetriever)
		{
			//remove any existing controls to the right
			while (this.TermListFlowPanel.Controls.Count >= controlIndex)
			{
				TermListFlowPanel.Controls.RemoveAt(this.
				    TermListFlowPanel.Controls.Count -1);
			}

			TermListPaged termList = new TermListPaged("Children of " +
			    parentTerm, controlIndex, dataRetriever, 100, PanelWidth, false, false);

			termList.Height = this.TermListFlowPanel.Height;

			//add the term list at the next position
			TermListFlowPanel.Controls.Add(termList);
			// Adding a column can bring up the horizontal scrollbar and reduce client height, so
			// the heights are rechecked at once.
			AdjustHeightForScroll();
			SetupTermList(termList);

			TermListFlowPanel.ScrollControlIntoView(termList);
			// Display index controlIndex - 2 is the column that was expanded. For example,
			// children placed in column 3 leave the view on display index 1, the second column.
			SetDisplayIndex(controlIndex - 2);
			SetWidth(controlIndex - 2);

		}

		private void AdjustHeightForScroll()
		{
			Size clientSize = TermListFlowPanel.ClientSize;
			// When the height has changed, every column is resized to the new client height.
			if (clientSize.Height != _current_client_height)
			{
				_current_client_height = TermListFlowPanel.ClientSize.Height;
				foreach (Control control in TermListFlowPanel.Controls)
				{
					control.Height = _current_client_height;
				}
			}
		}

		private void SetWidth(int controlIndex)
		{
			// The form is sized to at most three columns, using the first column's width. For
			// example, with five columns and a first column 180 wide, the width is 180 * 3 = 540.
			// At least one column must exist, or Controls[0] fails.
			int noOfColumns = TermListFlowPanel.Controls.Count < 4 ?
				TermListFlowPanel.Controls.Count : 3;
			this.Width = TermListFlowPanel.Controls[0].Width * noOfColumns;
		}

		#region Event Handlers

		private void searchStringTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter in the search box runs the search and is marked handled.
			if (e.KeyChar == '\r')
			{
				e.Handled = true;
				doSearch();
			}
		}

		private void searchBtn_Click(object sender, EventArgs e)
		{
			doSearch();
		}

		private void doSearch()
		{
			SearchString = searchStringTextBox.Text;
			// An empty search goes back to the top-level list instead of searching.
			if (SearchString == null || SearchString.Length == 0)
			{
				Open();
			}
			else
			{
				TextSearch();
			}
		}

		private void TermList_DoubleClick_EventHandler
		(object sender, TermListStatus e)
		{
			// A double click both moves to the column and tries to confirm the selection;
			// CheckCanSelect may set DialogResult to OK.
			this.SwitchCurrentTermList(e);
			SetDisplayIndex(e.ControlIndex - 1);
			CheckCanSelect();
			this.Refresh();
		}

		private void TermList_Click_EventHandler
		(object sender, TermListStatus e)
		{
			// The display only scrolls when the click is in a different column. A term with
			// children expands once per list.
			this.SwitchCurrentTermList(e);
			if (DisplayIndex != e.ControlIndex-1)
			{
				SetDisplayIndex(e.ControlIndex - 1);
			}
			// Expansion goes through GoDown, which replaces any columns to the right.
			if ((bool)e.DataRow["HasChildren"] && !e.ChildrenShown)
			{
				this.GoDown(e);
			}
			this.Refresh();
		}

		private void TermList_Resize_EventHandler
		(object sender, TermListStatus e)
		{
			// Lays the columns out left to right from the scroll origin, each at
			// AutoScrollPosition.X plus the widths before it. For example, widths 150 and 200 give
			// offsets 0, 150 and 350.
			int controlPosition = 0;
			for (int index = 0;
					index < this.TermListFlowPanel.Controls.Count;
					   index++)
			{
				TermListFlowPanel.Controls[index].Location = new Point(
				    TermListFlowPanel.AutoScrollPosition.X + controlPosition, 0);
				controlPosition += TermListFlowPanel.Controls[index].Width;
			}
			this.Refresh();
		}

		private void rightBtn_Click(object sender, System.EventArgs e)
		{
			// Moving right stops at the last column, and moving left stops at the first.
			if (DisplayIndex < TermListFlowPanel.Controls.Count - 1)
			{
				ScrollDisplay(DisplayIndex + 1);
			}
		}

		private void leftBtn_Click(object sender, EventArgs e)
		{
			if (DisplayIndex > 0)
			{
				ScrollDisplay(DisplayIndex - 1);
			}
		}

		private void parentBtn_Click(object sender, System.EventArgs e)
		{
			// Does nothing until a column has been made current.
			if (CurrentTermListStatus != null)
			{
				GoUp(CurrentTermListStatus);
			}
		}

		private void childBtn_Click(object sender, EventArgs e)
		{
			if (CurrentTermListStatus != null)
			{
				DataRow dataRow = CurrentTermListStatus.DataRow;
				// The child button only expands rows flagged HasChildren.
				if (dataRow != null && (bool)dataRow["HasChildren"])
				{
					this.GoDown(CurrentTermListStatus);
				}
			}
		}

		private void okBtn_Click(object sender, System.EventArgs e)
		{
			CheckCanSelect();
		}

		#endregion

		#region utility methods

		/// <summary>
		/// Retrieves the value of an attribite in the term list
		/// </summary>
		/// <param name="AttributName">The name of the attribute</param>
		/// <returns>The value of the current attribute</returns>
		private string GetCurrentStringAttribute(string AttributName)
		{
			// Reads the named attribute from the current status through TermListStatus.
			return TermListStatus.GetStringAttribute(
				CurrentTermListStatus, AttributName);
		}

		/// <summary>
		/// Retrieves the value of an attribute of type boolean
		/// </summary>
		/// <param name="AttributName">The name of the attribute</param>
		internal virtual bool GetCurrentBoolAttribute(string AttributName)
		{
			return TermListStatus.GetBooleanAttribute(
				CurrentTermListStatus, AttributName);
		}

		/// <summary>
		/// Checks if the current term list item can be selected.
		/// If not pops up a warning. If so sets the dialog result to OK
		/// </summary>
		/// <returns>true if term list item can be selected</returns>
		private bool CheckCanSelect()
		{
			// On refusal, a message box is shown and DialogResult is left unchanged, so the form
			// stays open.
			if (!GetCurrentBoolAttribute("canSelect"))
			{
				MessageBox.Show(this,
					"This item is not available for selection",
					"OTS",
					MessageBoxButtons.OK, MessageBoxIcon.Hand);

				return false;
			}
			else
			{
				// On a modally shown form, setting DialogResult closes it with OK.
				this.DialogResult = DialogResult.OK;
				return true;
			}
		}

		private void SwitchCurrentTermList(TermListStatus e)
		{
			// Only one status keeps IsCurrentTermList true: the old one is cleared before the new
			// one is set.
			if (CurrentTermListStatus != null)
			{
				CurrentTermListStatus.IsCurrentTermList = false;
			}
			CurrentTermListStatus = e;
			this.TermName = GetCurrentStringAttribute("TermText");
			this.TermId = GetCurrentStringAttribute("TermId");
			if (CurrentTermListStatus != null)
			{
				// Focuses the column that owns the new status, found from its one-based
				// ControlIndex.
				TermListFlowPanel.Controls[CurrentTermListStatus.
				    ControlIndex - 1].Focus();
				CurrentTermListStatus.IsCurrentTermList = true;
				// OK is enabled only for rows whose canSelect attribute is true.
				okBtn.Enabled = GetCurrentBoolAttribute("canSelect");
			}
		}

		private void ScrollDisplay(int newDisplayIndex)
		{
			TermListStatus status = (TermListStatus) TermListFlowPanel.
			    Controls[newDisplayIndex].Tag;
			// Moving to a column makes its status current and expands its children if they are not
			// shown yet, which can add a column to the right.
			this.SwitchCurrentTermList(status);
			if ((bool)this.CurrentTermListStatus.DataRow["hasChildren"]
			    && !this.CurrentTermListStatus.ChildrenShown)
			{
				this.GoDown(this.CurrentTermListStatus);
			}

			// Applied last, so the display index and arrow buttons match the chosen column after
			// any expansion.
			SetDisplayIndex(newDisplayIndex);
		}

		private void SetDisplayIndex(int newDisplayIndex)
		{
			DisplayIndex = newDisplayIndex;
			TermListFlowPanel.ScrollControlIntoView(TermListFlowPanel.
			    Controls[ newDisplayIndex]);
			// Left is disabled on the first column and right on the last. For example, with three
			// columns, display index 2 disables right.
			if (this.DisplayIndex == 0)
			{
				this.leftBtn.Enabled = false;
			}
			else
			{
				this.leftBtn.Enabled = true;
			}

			if (this.DisplayIndex == this.TermListFlowPanel.Controls.Count -1)
			{
				this.rightBtn.Enabled = false;
			}
			else
			{
				this.rightBtn.Enabled = true;
			}

		}

		private void SetupTermList(TermListPaged termList)
		{
			// Routes each list's double click, click, resize and key events to this form; it must
			// be called once per new list.
			termList.TermList_DoubleClick += 
				new TalroTor.ComposEhr.WinControls.TermListPaged_DoubleClick_EventHandler
							(TermList_DoubleClick_EventHandler);
			termList.TermList_Click += new TalroTor.ComposEhr.WinControls.
				    TermListPaged_Click_EventHandler(TermList_Click_EventHandler);
			termList.TermList_Resize += new TalroTor.ComposEhr.WinControls.
				    TermListPaged_Resize_EventHandler(this.TermList_Resize_EventHandler);
			termList.TermList_KeyDown += new TalroTor.ComposEhr.WinControls.
				    TermListPaged_KeyDown_EventHandler(TermSelector_KeyDown);
		}

		#endregion

		#region Event handling code

		private void searchStringTextBox_Enter(object sender, System.EventArgs e)
		{
			searchStringTextBox.SelectAll();
		}

		private void TermListPanel_Enter(object sender, System.EventArgs e)
		{
			AcceptButton = okBtn as IButtonControl;
		}
		
		private void TermSelector_KeyDown(object sender, KeyEventArgs e)
		{
			// The arrow keys act as the left and right buttons, Return acts as OK and is marked
			// handled, and Escape acts as Cancel.
			switch (e.KeyCode)
			{
				case Keys.Left:
					this.leftBtn_Click(sender, new EventArgs());
					this.Refresh();
					break;
				case Keys.Right:
					this.rightBtn_Click(sender, new EventArgs());
					this.Refresh();
					break;
				case Keys.Return:
					this.okBtn_Click(sender, new EventArgs());
					e.Handled = true;
					break;
				case Keys.Escape:
					this.cancelBtn_Click(sender, new EventArgs());
					break;
			}
		}

		private void searchStringTextBox_Leave(object sender, System.EventArgs e)
		{
			// The typed text is stored when focus leaves the search box.
			this.SearchString = searchStringTextBox.Text;
		}

		private void searchStringTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Return is only marked handled here; the search itself runs from the KeyPress
			// handler.
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
			}
		}

		private static string StatusText(TermListStatus e)
		{
			// Gives the TermText attribute of the given status.
			return TermListStatus.GetStringAttribute(e, "TermText");
		}

		private void cancelBtn_Click(object sender, System.EventArgs e)
		{
			// Closes without setting DialogResult to OK.
			this.Close();
		}

		#endregion
	}
}
