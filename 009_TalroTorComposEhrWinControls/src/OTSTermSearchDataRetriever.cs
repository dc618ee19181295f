/*
 * Fetches the terms for one term id through the OTS web service and turns the returned DataSet
 * into a DataTable with the base class's ProcessResult. The constructor stores the query settings
 * on the base properties and subscribes to TermSearchCompleted. SupplyAllData resets the shared
 * result fields, starts TermSearchAsync, then polls AsyncOpCompleted every 10 ms while pumping
 * Windows messages until the completion handler sets it. Page requests get the whole result.
 */
using TalroTor.ComposEhr.WinControls.OTSServer;
using System;
using System.Data;
using System.Windows.Forms;
using System.Threading;

namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// Fetches one term of a named query by its id. The service has no paged form of this call,
    /// so the whole result is fetched at once.
    /// </summary>
    internal class OTSTermSearchDataRetriever : OTSDataRetriever
    {
        #region Data Members
        /// <summary>
        /// Written only by the completion handler and read by SupplyAllData after its wait loop
        /// ends.
        /// </summary>
        private DataSet queryTermsDataSet;
        /// <summary>
        /// Set by the completion handler on success and on error alike, so the polling loop in
        /// SupplyAllData always gets a signal to stop.
        /// </summary>
        private bool AsyncOpCompleted;

        private string _term_id;
        public string TermId
        {
            get { return _term_id; }
            set { _term_id = value; }
        }

        public override bool MultiPaged
        {
            get { return _multi_paged; }

            set { _multi_paged = value; }
        }

        /// <summary>
        /// Defaults to false, which fits SupplyPageOfData returning every row whatever range is
        /// asked for.
        /// </summary>
        private bool _multi_paged = false;
        #endregion

        public OTSTermSearchDataRetriever(OTSWebService inOtsWebService, string inTerminologyName,
            string inQueryName, string inLanguage, string inTermId)
        {
            OtsWebService = inOtsWebService;
            TerminologyName = inTerminologyName;
            QueryName = inQueryName;
            Language = inLanguage;
            TermId = inTermId;
            // Subscribed once here, so SupplyAllData can run again without registering the handler
            // again.
            OtsWebService.TermSearchCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.TermSearchCompletedEventHandler(OtsWebService_TermSearchCompleted);
        }

        #region Terminology Retrieval Functions
        public override DataTable SupplyPageOfData(int firstRowNum, int numRows)
        {
            // firstRowNum and numRows are ignored.
            return SupplyAllData();
        }

        public override DataTable SupplyAllData()
        {
            // Both fields are cleared before the call, so an earlier result can't be returned and
            // the loop waits for this call's completion.
            queryTermsDataSet = null;
            AsyncOpCompleted = false;
            OtsWebService.TermSearchAsync(TerminologyName, QueryName, Language, TermId);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                // When this runs on the UI thread, the event-based async call posts its completed
                // event through the message queue, so pumping messages is what lets the handler
                // run and end the loop.
                Application.DoEvents();
            }
            return ProcessResult(queryTermsDataSet);
        }

        private void OtsWebService_TermSearchCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.TermSearchCompletedEventArgs e)
        {
            // On error the flag is set before the throw so the waiting loop can finish;
            // queryTermsDataSet then stays null.
            if (e.Error == null)
            {
                this.queryTermsDataSet = e.Result;
                this.AsyncOpCompleted = true;
            }
            else
            {
                this.AsyncOpCompleted = true;
                throw new Exception(e.Error.Message);
            }
        }
        #endregion

        public override int GetRowCount()
        {
            return 100;
        }
    }
}
