using System;
using System.Windows.Forms;

namespace TemplateTool.Mapping
{
    /// <summary>
    /// Shows a selection of attributes to be mapped to from the component that will be cloned.
    /// </summary>
    public partial class frmAttribute : System.Windows.Forms.Form
    {
        /// <summary>
        /// Initializes this form instance.
        /// </summary>
        public frmAttribute()
        {
            InitializeComponent();
        }

        #region ************** EVENT HANDLERS *********************************************
        /// <summary>
        /// Handles the SelectedIndexChanged event of the listAttributes control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks> 
        /// Sets the dialog results and stores the selected index in the tag.
        /// </remarks>
        private void listAttributes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 means nothing is selected, so clearing the selection does not close
            // the dialog.
            if(listAttributes.SelectedIndex > -1)
            {
                // Any pick closes the dialog at once. Tag holds the zero-based position in
                // listAttributes.
                this.DialogResult = DialogResult.OK;
                Tag = listAttributes.SelectedIndex;
                this.Close();
            }
        }
        
        /// <summary>
        /// Handles the CheckedChanged event of the chkAll control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>
        /// Sets the dialog results and stores the index for "all" in the tag.
        /// </remarks>
        private void chkAll_CheckedChanged(object sender, EventArgs e)
        {
            // Yes rather than OK tells "all" apart from a single pick, since Tag -1 is also the
            // list's no-selection value. Any change of the check box closes the form, so the first
            // click decides.
            DialogResult = DialogResult.Yes;
            Tag = -1;    // This is the index for "all"
            this.Close();
        }
        #endregion

        #region Methods and Functions
        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            // The designer may leave components null when the form has no non-visual components.
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
        #endregion
    }
}
