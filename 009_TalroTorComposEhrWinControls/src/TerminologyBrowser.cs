/*
 * Provides a terminology browser form that fetches terms from an OTS web service and shows them as
 * lists in a paged term selector. Each action builds a specific OTSDataRetriever from the shared
 * OtsWebService, TerminologyName, QueryName and Language. It then passes that retriever to a
 * base-form ShowTermList method: the initial list for opening or searching, a list to the right
 * for going down, and a list to the left for going up. A progress bar is turned on before the work
 * and turned off in a finally block. When the form is shown, it decides between a text search and
 * opening the top level.
 */
namespace TalroTor.ComposEhr.WinControls
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    using TalroTor.Common;

    using TalroTor.ComposEhr.WinControls.OTSServer;

    public class TerminologyBrowser : TermSelectorPagedForm
    {
        public override void Open()
        {
            try
            {
                ShowProgressBar(true);

                OTSDataRetriever dataRetriever = new OTSTerminologyOpenDataRetriever(
                                                     OtsWebService,
                                                     TerminologyName,
                                                     QueryName,
                                                     Language);
                // The fixed "Top Level" title and a false flag separate this root view from
                // searches, which pass true.
                ShowTermListInitial(dataRetriever, "Top Level", false);
            }
            finally
            {
                ShowProgressBar(false);
            }
        }

        internal override void GoDown(TermListStatus tls)
        {
            try
            {
                ShowProgressBar(true);

                DataRow dataRow = tls.DataRow;

                // Unboxing throws if the column holds DBNull or a non-bool value; the finally
                // block still hides the progress bar.
                bool hasChildren = (bool) dataRow["HasChildren"];

                // A row without children loads nothing, but the form is still refreshed below.
                if (hasChildren)
                {
                    OTSNodeRef nodeRef = new OTSNodeRef();

                    nodeRef.Id = (string) dataRow["ReferenceId"];

                    OTSDataRetriever dataRetriever = new OTSTerminologyGoDownDataRetriever(
                                                         OtsWebService,
                                                         TerminologyName,
                                                         QueryName,
                                                         Language,
                                                         nodeRef);

                    // The child list goes one slot past the clicked list's ControlIndex and is
                    // titled with the clicked row's TermText.
                    ShowTermListRight((String) dataRow["TermText"], tls.ControlIndex + 1, dataRetriever);
                }
            }
            finally
            {
                ShowProgressBar(false);
            }

            // This runs after the finally block, so it happens whether or not children were
            // loaded.
            Refresh();
        }

        internal override void GoUp(TermListStatus tls)
        {
            try
            {
                // A null row returns here, so Refresh below is skipped, while the finally block
                // still calls ShowProgressBar(false).
                if (tls.DataRow == null)
                {
                    return;
                }

                ShowProgressBar(true);

                DataRow dataRow = tls.DataRow;

                bool hasChildren = (bool) dataRow["HasChildren"];

                OTSNodeRef nodeRef = new OTSNodeRef();

                nodeRef.Id = (string) dataRow["ReferenceId"];

                OTSDataRetriever dataRetriever = new OTSTerminologyGoUpDataRetriever(
                                                     OtsWebService,
                                                     TerminologyName,
                                                     QueryName,
                                                     Language,
                                                     nodeRef);

                // Unlike GoDown, this passes the clicked list's own ControlIndex rather than the
                // next one.
                ShowTermListLeft((String) dataRow["TermText"], tls.ControlIndex, dataRetriever);
            }
            finally
            {
                ShowProgressBar(false);
            }

            Refresh();
        }

        internal override void TextSearch()
        {
            try
            {
                ShowProgressBar(true);

                OTSDataRetriever dataRetriever = new OTSTerminologyTextSearchDataRetriever(
                                                     OtsWebService,
                                                     TerminologyName,
                                                     QueryName,
                                                     Language,
                                                     SearchString);
                // The search text is put in quotes in the list title, for example: Search for
                // "heart".
                ShowTermListInitial(dataRetriever, "Search for \"" + SearchString + "\"", true);
            }
            finally
            {
                ShowProgressBar(false);
            }
        }

        internal override void TermSelectorPagedForm_Shown(object sender, EventArgs e)
        {
            // The current list status is cleared before any list is loaded.
            CurrentTermListStatus = null;

            // TermName seeds the search only when SearchString is exactly "". If SearchString is
            // null, both checks fail and Open shows the top level instead.
            if (TermName != null && SearchString == "")
            {
                SearchString = TermName;
                TextSearch();
                return;
            }

            if (SearchString != null && SearchString.Length > 0)
            {
                TextSearch();
                return;
            }

            Open();
        }

        /// <summary>
        /// This uses the same retriever type and title as TextSearch.
        /// </summary>
        internal override void TermSearch()
        {
            try
            {
                ShowProgressBar(true);

                OTSDataRetriever dataRetriever = new OTSTerminologyTextSearchDataRetriever(
                                                     OtsWebService,
                                                     TerminologyName,
                                                     QueryName,
                                                     Language,
                                                     SearchString);
                ShowTermListInitial(dataRetriever, "Search for \"" + SearchString + "\"", true);
            }
            finally
            {
                ShowProgressBar(false);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            //
            // TerminologyBrowser
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(812, 562);
            this.Name = "TerminologyBrowser";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal override bool GetCurrentBoolAttribute(string AttributName)
        {
            // "canSelect" is always true. Any other name is looked up on CurrentTermListStatus,
            // which is null right after the form is shown.
            if (AttributName == "canSelect")
            {
                return true;
            }

            return TermListStatus.GetBooleanAttribute(CurrentTermListStatus, AttributName);
        }
    }
}
