using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DV_CODED_TEXT = EhrClasses.openEHR.Data_types.DV_CODED_TEXT;
using DV_TEXT = EhrClasses.openEHR.Data_types.DV_TEXT;

using TalroTor.ComposEhr.WinControls.OTSServer;
using TemplateTool.Properties;

namespace TemplateTool
{
    public partial class CheckListConstraint3 : UserControl
    {
        #region Class-wide Declarations

        bool _isLoading;
        bool _hasUnits;
		bool _zero_selection_allowed;
		OTSWebService ots;
        readonly Dictionary<string, string> termMap;

		#endregion

		public CheckListConstraint3()
		{
			InitializeComponent();
			// Keys must be lowercase because SelectedTerminology lowercases the combo text before
			// the lookup.
			termMap = new Dictionary<string, string>();
			termMap.Add("snomed", "SNOMED-CT");
			termMap.Add("loinc", "LOINC");
			
			// Coded controls are hidden until needed.
			EnableCodedControls = false;
			
			// Set tooltips to international version
			this.butAdd.ToolTipText = InternationalisationText.UpdateValueList;
			this.butLoad.ToolTipText = InternationalisationText.LoadValueList;
			this.butSave.ToolTipText = InternationalisationText.SaveValueList;
			this.butRemove.ToolTipText = InternationalisationText.RemoveValueListItem;
			this.chkCoded.Text = InternationalisationText.Terminology;
        }


		#region Control properties

		/// <summary>
		/// When false, the last ticked item cannot be unticked.
		/// </summary>
		public bool ZeroSelectionAllowed
		{
			get
			{
				return _zero_selection_allowed;
			}
			set
			{
				_zero_selection_allowed = value;
			}
		}

		/// <summary>
		/// The getter returns the list items in display order.
		/// </summary>
		public ListValueItem[] ListValueSet
		{ 
			set
			{
				bool isReadOnly = false;

				// Cleared first so an empty list keeps its edit controls; only a non-empty list
				// reaches the read-only decision below.
				this.ReadOnly = false;

				// Load list values
				if (value != null && value.Length > 0)
				{
                    // Items are appended to the current list, not replacing it.
                    chkListValues.Items.AddRange(value);
					// Set only after AddRange and before the SetItemChecked loop, so the ItemCheck
					// handler neither changes loaded states nor applies the keep-one-ticked rule
					// during load.
					_isLoading = true;

					// Units are detected from the first item only. With units, a click selects an
					// item to show its numeric editor instead of toggling its tick.
					if(value[0].Value is AbstractNumericConstraint &&
                        ((AbstractNumericConstraint)value[0].Value).HasUnit())
					{
						_hasUnits = true;
						chkListValues.CheckOnClick = false;
					}

					// Set checkboxes from the state of each value
					for (int count = 0; count < chkListValues.Items.Count; count++)
					{
						ListValueItem listItem = chkListValues.Items[count] as ListValueItem;
						// Only Checked and Added items start ticked.
						bool isChecked = (listItem.StateOfValue == ListValueItem.ValueState.Checked ||
										  listItem.StateOfValue == ListValueItem.ValueState.Added) &&
										  listItem.StateOfValue != ListValueItem.ValueState.UnChecked;

						// This flag becomes true once any item is Added and is inverted below, so
						// a list of only loaded values is locked and a list with user-added values
						// stays editable.
						isReadOnly = listItem.StateOfValue == ListValueItem.ValueState.Added ? true : isReadOnly;

                        chkListValues.SetItemChecked(count, isChecked);
					}
					_isLoading = false;

					// If it's from a constraint file set read only.
					this.ReadOnly = !isReadOnly;
				}
				// Runs after ReadOnly, so its chkCoded and txtInput settings are the ones that
				// stick.
				CheckCodedEnabled();

				butRemove.Enabled = false;
				butSave.Enabled = chkListValues.Items.Count > 0;
            }
			get {

                List<ListValueItem> items = new List<ListValueItem>();
                for (int count = 0; count < chkListValues.Items.Count; count++)
				{
					items.Add((ListValueItem)chkListValues.Items[count]);
				}
				return items.ToArray();

            }
        }

        /// <summary>
        /// Check whether the list items are local or not. If they are not local, check the checkbox (chkCoded)
        /// and disable input. If the list is empty, allow input and the checkbox.
        /// </summary>
        private void CheckCodedEnabled()
        {
			// Only the first item is inspected, so the list is taken as all coded or all plain.
			if ( chkListValues.Items.Count > 0 )
			{
				this.chkCoded.Enabled = false;
				ListValueItem listItem = chkListValues.Items[0] as ListValueItem;
				DV_CODED_TEXT item = listItem.Value as DV_CODED_TEXT;
				// Plain text and "local" coded items both leave coded mode off.
				if ( item != null 
					&& item.DefiningCode.TerminologyID.Value != "local" )
				{
					chkCoded.Checked = true;
					txtInput.Enabled = false;
				}
				else
				{
					chkCoded.Checked = false;
					txtInput.Enabled = true;
				}
			}
			else
			{
				// If no items are in the collection allow user input
				// blank file can be saved.
				chkCoded.Enabled = true;
				txtInput.Enabled = true;
			}
        }

		/// <summary>
		/// is readonly or edit?
		/// </summary>
		private bool ReadOnly
		{ 
			set
			{
				// Read-only hides the whole editing panel, including load and save.
				panelButtons.Visible = !value;
				txtInput.Enabled = !value;
				EnableCodedControls = !value;
				this.chkCoded.Enabled = !value;
			}
		}

		#endregion

		#region Click Events

		/// <summary>
		/// Ok this checkbox event is going to be confusing as it contains a few different edit states for 
		/// list values. If the item is checked it should be deemed selected and if unchecked is removed
		/// </summary>
		private void chkLstAllowedValues_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (!_isLoading)
			{
				// Get state of value
				ListValueItem.ValueState state = ((ListValueItem)chkListValues.Items[e.Index]).StateOfValue;

                if (e.NewValue == CheckState.Checked)
				{
					// if loaded unchecked then check it, if removed then toggle to added
					if (state == ListValueItem.ValueState.UnChecked)
						state = ListValueItem.ValueState.Checked;
					else if (state == ListValueItem.ValueState.Removed)
						state = ListValueItem.ValueState.Added;
				}
                else if (e.NewValue == CheckState.Unchecked)
				{
					// if loaded checked, then uncheck, or if added then toggle to removed - only if more than one item
					// is checked or zero selection is allowed. Otherwise keep it checked.
					if (chkListValues.CheckedItems.Count > 1 | _zero_selection_allowed)
                    {
                        if (state == ListValueItem.ValueState.Checked)
							state = ListValueItem.ValueState.UnChecked;
						else if (state == ListValueItem.ValueState.Added)
							state = ListValueItem.ValueState.Removed;
                    }
                    else
                    {
                        // Forcing NewValue back to Checked cancels the untick, so the last ticked
                        // item cannot be cleared unless ZeroSelectionAllowed is set; returning
                        // here leaves its state unchanged.
                        e.NewValue = CheckState.Checked;
                        return;
                    }
				}

				((ListValueItem)chkListValues.Items[e.Index]).StateOfValue = state;

				SetNumericDisplay(e.Index);
			}
		}

		#endregion

		#region Term add

		private DV_CODED_TEXT EditedCodedText
		{
			get
			{
				DV_CODED_TEXT item = null;
				// Gives "terminology::code::text", e.g. "SNOMED-CT::abc::term"; null is returned
				// when the library rejects the format.
				string s = string.Format("{0}::{1}::{2}", SelectedTerminology, termCodeTextBox.Text, termValueTextBox.Text);
				if (DV_CODED_TEXT.ValidStringFormat(s))
				{
					item = new DV_CODED_TEXT();
					item.SetFromString(s);
				}
                return item;
            }
        }

		private string SelectedTerminology
		{
			get
			{
				if (string.IsNullOrEmpty(this.comboTerminologies.Text))
				{
					return string.Empty;
				}
				// The lookup is case-insensitive: "Snomed" maps to "SNOMED-CT", while an unmapped
				// name such as "ICD10" is returned as "icd10".
				string terminologyCode = this.comboTerminologies.Text.ToLowerInvariant();
				if (termMap.ContainsKey(terminologyCode)) {
					return termMap[terminologyCode];
				}
				return terminologyCode;
			}
		}

		/// <summary>
		/// Adds a value item
		/// </summary>
		private void butAdd_Click(object sender, EventArgs e)
		{
			if ( chkCoded.Checked )
			{
				DV_CODED_TEXT codedText = EditedCodedText;
				if (codedText != null)
				{
					AddListValueItem(codedText);
	
					// Clear coded fields
					this.ClearCodedText();
				}
				// Returning here keeps coded mode from falling through to the plain-text path.
				return;
			}

            if (txtInput.Text != string.Empty)
			{
				// Lines are split on CRLF only and empty entries are dropped.
				string[] values = txtInput.Text.Split(new[]{ "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string value in values)
                {
                    // Don't add blank lines
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Trim rogue white space characters
                        AddListValueItem(new DV_TEXT(value.Trim()));
                    }
                }
                txtInput.Text = string.Empty;
            }
        }

        /// <summary>
        /// When adding a coded text, this method clears the values for code and term fields.
        /// </summary>
        private void ClearCodedText()
        {
            termValueTextBox.Text = string.Empty;
            termCodeTextBox.Text = string.Empty;
			// Focus returns to the code box for the next entry, and Add stays disabled until the
			// fields form a valid coded string again.
			termCodeTextBox.Focus();
			butAdd.Enabled = false;
        }

		/// <summary>
		/// Adds the codeText or dvchoice value to the list. Fixes the coded mode if first item
		/// </summary>
		private void AddListValueItem(object valueItem)
		{		
			// if no values exist yet, set the coded controls from the datatype
			// and lock the coded checkbox
			if ( chkListValues.Items.Count <= 0 )
			{
				// The first item fixes the list mode and locks the checkbox; the mode can change
				// again only after the list is emptied.
				EnableCodedControls = valueItem is DV_CODED_TEXT;
				chkCoded.Enabled = false;
			}

			ListValueItem newValueItem = new ListValueItem();
			newValueItem.Value = valueItem;
			newValueItem.StateOfValue = ListValueItem.ValueState.Added;
			int index = chkListValues.Items.Add(newValueItem);
			// Guards the programmatic tick so the ItemCheck handler leaves the new item in the
			// Added state.
			_isLoading = true;
			chkListValues.SetItemChecked(index, true);
			_isLoading = false;
			butSave.Enabled = chkListValues.Items.Count > 0;
			
		}

		#endregion

		/// <summary>
		/// Load values from file
		/// </summary>
		private void loadText()
		{

			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = InternationalisationText.TextFilesFilter;
			dialog.FilterIndex = 0;
			dialog.RestoreDirectory = true;

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
                    using (StreamReader sr = new StreamReader(dialog.FileName))
                    {
                        if (chkCoded.Checked)
                        {
                            txtInput.Clear();
                            while (!sr.EndOfStream)
                            {
                                try
                                {
                                    DV_CODED_TEXT dv_cText = new DV_CODED_TEXT();
                                    dv_cText.SetFromString(sr.ReadLine().Trim());
                                    AddListValueItem(dv_cText);
                                }
                                catch { }
                            }
                        }
                        // Reading non-coded file line-by-line will add every line as a list item
                        // We need to end-read the whole file,
                        // see if first line is "openEHR::who-outcomes::gf.sz_ability"
                        // if it is parse out CODE, TERM & TERMINOLOGY
                        else
                        {
                            string fileContents = sr.ReadToEnd();
                            // Only the first line, up to the first "\r", decides the format. If it
                            // parses as coded text the whole file is read as coded.
                            int lineEnd = fileContents.IndexOf("\r");
                            string line = lineEnd >= 0 ? fileContents.Substring(0, lineEnd) : fileContents;

                            if (DV_CODED_TEXT.ValidStringFormat(line.Trim()))
                            {
                                // Ticked before the items are added, because EnableCodedControls
                                // shows the coded fields only while chkCoded is ticked. This may
                                // also start the terminology lookup.
                                chkCoded.Checked = true;
                                string[] arrValues = fileContents.Split(new[] { "\r\n" },
                                                                    StringSplitOptions.RemoveEmptyEntries);

                                foreach (string s in arrValues)
                                {
                                    DV_CODED_TEXT dv_cText = new DV_CODED_TEXT();
                                    // A bad line here throws to the outer catch and stops the
                                    // load; items already added stay in the list.
                                    dv_cText.SetFromString(s.Trim());
                                    AddListValueItem(dv_cText);
                                }
                            }
                            else
                            {
                                // Plain text is only placed in the input box, and the user adds it
                                // with the Add button.
                                txtInput.Text = fileContents;
                            }
                        }
                    }
				}
				catch (Exception ex)
				{
					MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
				}
			}
		}

		#region Event Handlers

		private void cmdLoad_Click(object sender, EventArgs e)
		{
			loadText();	
		}

		private void cmdSave_Click(object sender, EventArgs e)
		{
			saveText();
		}

		private void txtDelimeter_Leave(object sender, EventArgs e)
		{
		}

		#endregion

		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			RemoveSelectedTextItems();
		}

		/// <summary>
		/// Removes item selected in CheckedListBox
		/// </summary>
		private void RemoveSelectedTextItems()
		{
			// remove the selected item
			int currentIndex = chkListValues.SelectedIndex;

			if (currentIndex > -1)
			{
				// The item is dropped entirely, whatever its state.
				chkListValues.Items.RemoveAt(currentIndex);
			}

			if (chkListValues.Items.Count > 0)
			{
				// Selection moves to the previous item: removing index 3 selects 2, while removing
				// index 0 or 1 selects 0.
				int newIndex = currentIndex - 1;
				if (newIndex > 0)
				{
					chkListValues.SelectedIndex = newIndex;
				}
				else
				{
					chkListValues.SelectedIndex = 0;
				}
			}
			else
			{
				// they've removed all so see if they want to change to text
				txtInput.Enabled = true;
				chkCoded.Enabled = true;
				this.EnableCodedControls = false;
				// Clearing the tick raises CheckedChanged, which also empties the term fields.
				chkCoded.Checked = false;
			}
			this.butSave.Enabled = chkListValues.Items.Count > 0;
		}

		/// <summary>
		/// sets a different look to the list i.e. full screen
		/// </summary>
		public void SetUpForCStringConstraint()
		{
			// Tidy the control
			this.butSave.Visible = false;
			this.butLoad.Visible = false;
			this.numericConstraint1.Visible = false;
			this.panelCoded.Visible = false;
		}

		private string SelectedDV_TEXT
		{
			get
			{
				ListValueItem item = (ListValueItem)chkListValues.Items[chkListValues.SelectedIndex];
				return item.Value.ToString();
			}
		}

        #region Save Text

        private void saveText()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.RestoreDirectory = true;
            dialog.AddExtension = true;
            dialog.Filter = InternationalisationText.TextFilesFilter;
            dialog.FilterIndex = 0;
            dialog.DefaultExt = "txt";
            dialog.FileName = "ListValueSet.txt";

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (StreamWriter sw = new StreamWriter(dialog.FileName))
                    {
                        for (int i = 0; i < chkListValues.Items.Count; i++)
                        {
                            ListValueItem lvi = (ListValueItem) chkListValues.Items[i];

                            if (chkCoded.Checked)
                            {
                                // In coded mode every item must be DV_CODED_TEXT; a failed cast
                                // stops the write and leaves the file partly written.
                                sw.WriteLine(((DV_CODED_TEXT) lvi.Value).ToText());
                            }
                            else
                            {
                                // Writes the DV_TEXT's string form.
                                sw.WriteLine((DV_TEXT) (lvi.Value));
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show("Error: Could not write file to disk. Original error: " + e.Message);
                }
            }
        }

        #endregion

        /// <summary>
        /// Plain Edit text input on the txtInput box - enable the add button.
        /// </summary>
        private void txtInput_TextChanged(object sender, EventArgs e)
        {
            butAdd.Enabled = txtInput.Text != string.Empty;
        }

        private void chkListValues_SelectedIndexChanged(object sender, EventArgs e)
        {
			this.SetNumericDisplay(chkListValues.SelectedIndex);			
			butRemove.Enabled = (chkListValues.SelectedIndex != -1);
		}

        /// <summary>
		/// Check and conditionally sets the numberconstraint user control - it has units and the item is Checked or Added by the user to Check
		/// Which can take place when first loaded from a file
        /// index can be -1
		/// </summary>
		/// <param name="index"></param>
		private void SetNumericDisplay(int index)
		{
            if (_hasUnits && index > -1 && 
                ((ListValueItem) chkListValues.Items[index]).StateOfValue == ListValueItem.ValueState.Checked | 
                ((ListValueItem)chkListValues.Items[index]).StateOfValue == ListValueItem.ValueState.Added)
			{
				// Show user control on value with Checked state and if the numericconstraint control is not visible then
                // make it visible
				if (!this.numericConstraint1.Visible)
				{
					this.numericConstraint1.Visible = true;
				}
				// The item value must be an AbstractNumericConstraint.
				this.numericConstraint1.Constraint = (AbstractNumericConstraint)((ListValueItem)chkListValues.Items[index]).Value;
				return;
			}
			if (this.numericConstraint1.Visible)
			{
				this.numericConstraint1.Visible = false;
			}
		}

		/// <summary>
		/// Fix a display issue on list box outside of its bounds
		/// </summary>
		private void chkListValues_Resize(object sender, EventArgs e)
		{
			// Fix a weird bug on checklistbox display refreshing wrongly
			int index = chkListValues.SelectedIndex;
			// Clearing and restoring the selection forces a redraw, done only for selections past
			// index 5.
			if (chkListValues.SelectedIndex > 5)
			{
				chkListValues.SelectedIndex = -1;
				chkListValues.SelectedIndex = index;
			}
		}

		private void chkCoded_CheckedChanged(object sender, EventArgs e)
        {
			EnableCodedControls = chkCoded.Checked;
			if ( chkCoded.Checked )
			{
				// If terminology service has not yet been called, do it now
				if ( comboTerminologies.Items.Count == 0 )
				{
                    Cursor = Cursors.WaitCursor;
					PopulateDropdown();
				}
				// Can't input text without a terminology selected
				txtInput.Clear();
			}
			else
            {
				termCodeTextBox.Text = string.Empty;
				termValueTextBox.Text = string.Empty;

            }
        }

        private void PopulateDropdown()
		{
			try
			{
                ots = new OTSWebService();
                ots.GetTerminologiesCompleted += ots_GetTerminologiesCompleted;
                ots.Url = Settings.Default.OTSWebServiceURL;
                // The result is handled in ots_GetTerminologiesCompleted.
                ots.GetTerminologiesAsync();
			}
			catch(Exception ex)
			{
                string innerMessage = ex.InnerException != null ? ex.InnerException.Message : string.Empty;
                MessageBox.Show(ex.Message + " " + innerMessage);
            }
		}

        private void ots_GetTerminologiesCompleted(object sender, GetTerminologiesCompletedEventArgs e)
        {
	        try
	        {
		        // Reading Result after a failed call throws with the service error as
		        // InnerException, which is why the message below uses InnerException.
		        comboTerminologies.DataSource = e.Result;
	        }
	        catch (Exception exception)
	        {
		        MessageBox.Show(string.Format(InternationalisationText.ErrorLoading, "Ocean Terminology Service",
		                                      exception.InnerException.Message));
	        }
	        finally
	        {
		        // Resets the wait cursor set in chkCoded_CheckedChanged once the lookup has
		        // finished.
		        Cursor = Cursors.Default;
	        }
        }

        #region Event Handlers

		/// <summary>
		/// SetItemChecked raises ItemCheck, so the state rules and the keep-one-ticked rule apply
		/// here too.
		/// </summary>
		private void toolStripButton_CheckAll_Click(object sender, EventArgs e)
		{
			for( int i = 0; i < chkListValues.Items.Count; i++ )
			{
				chkListValues.SetItemChecked( i, true );
			}
		}

		/// <summary>
		/// With four ticked items and zero selection not allowed, items 0 to 2 are unticked and
		/// item 3 is refused, so it stays ticked.
		/// </summary>
		private void toolStripButton_CheckOne_Click(object sender, EventArgs e)
		{
			for (int i = 0; i < chkListValues.Items.Count; i++)
			{
				chkListValues.SetItemChecked(i, false);
			}
		}

		private bool EnableCodedControls
		{ 
			set
			{
				// chkCoded itself stays visible; the other coded fields show only while coded mode
				// is on and chkCoded is ticked.
				this.txtInput.Enabled = !value;
				foreach(Control cntrl in  panelCoded.Controls)
				{
					if (cntrl.Name != chkCoded.Name )
					{
						cntrl.Visible = value && this.chkCoded.Checked;
					}
				}
			}
		}

        private void CodedText_SelectedValueChanged(object sender, EventArgs e)
        {
			// Add is enabled only while terminology, code and text together form a valid coded
			// string.
			butAdd.Enabled = (EditedCodedText != null);
        }

        private void CodedText_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPress fires before the typed character reaches the text box, so the check uses
            // the text as it was before this key.
            CodedText_SelectedValueChanged(sender, null);
        }
        #endregion

        private void numericConstraint1_KeyPress(object sender, KeyPressEventArgs e)
        {

        }
	}
}
