/*
 * Runs a text search over a named query through the OTS web service, either one filtered page at a
 * time or as one full request. The constructor subscribes to both TextSearchPagedCompleted and
 * TextSearchCompleted. Both handlers write the same queryTermsDataSet and AsyncOpCompleted fields.
 * Each supply method resets those fields, starts its async call, then polls every 10 ms while
 * pumping messages. Results pass through the base ProcessResult, and the paged form also passes
 * the row count of the first table.
 */
using TalroTor.ComposEhr.WinControls.OTSServer;
using System;
using System.Data;
using System.Windows.Forms;
using System.Threading;

namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// Searches the terms of a named query for a text, a page at a time or all at once.
    /// </summary>
    internal class OTSTextSearchDataRetriever : OTSDataRetriever
    {
        #region Data Members
        private DataSet queryTermsDataSet;
        private bool AsyncOpCompleted;

        private string _search_string;
        public string SearchString
        {
            get { return _search_string; }
            set { _search_string = value; }
        }

        public override bool MultiPaged
        {
            get { return _multi_paged; }

            set { _multi_paged = value; }
        }

        /// <summary>
        /// Defaults to true, unlike the term-id retriever, because this class has a real paged
        /// call.
        /// </summary>
        private bool _multi_paged = true;
        #endregion

        public OTSTextSearchDataRetriever(OTSWebService inOtsWebService, string inTerminologyName,
            string inQueryName, string inLanguage, string inSearchString)
        {
            OtsWebService = inOtsWebService;
            TerminologyName = inTerminologyName;
            QueryName = inQueryName;
            Language = inLanguage;
            SearchString = inSearchString;
            OtsWebService.TextSearchPagedCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.TextSearchPagedCompletedEventHandler(OtsWebService_TextSearchPagedCompleted);
            OtsWebService.TextSearchCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.TextSearchCompletedEventHandler(OtsWebService_TextSearchCompleted);
        }

        #region Terminology Retrieval Functions
        public override DataTable SupplyPageOfData(int firstRowNum, int numRows)
        {
            // The filter comes from the base GetSnomedTermFilter for mode "TextSearch". It is cast
            // to a byte because the paged service call takes it in that form.
            byte filterByte = (byte) GetSnomedTermFilter("TextSearch");
            queryTermsDataSet = null;
            AsyncOpCompleted = false;
            // firstRowNum and numRows go straight to the service, so the service decides which
            // rows a page holds.
            OtsWebService.TextSearchPagedAsync(TerminologyName, QueryName, Language, SearchString,
                firstRowNum, numRows, filterByte);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            // Tables[0] is read before ProcessResult, so a successful result needs at least one
            // table. For example, a page of 25 rows passes 25 as the count.
            return ProcessResult(queryTermsDataSet, queryTermsDataSet.Tables[0].Rows.Count);
        }

        private void OtsWebService_TextSearchPagedCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.TextSearchPagedCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.queryTermsDataSet = e.Result;
                this.AsyncOpCompleted = true;
            }
            else
            {
                // The flag is set before the throw so the wait loop in SupplyPageOfData can end;
                // the result field stays null.
                this.AsyncOpCompleted = true;
                throw new Exception(e.Error.Message);
            }
        }

        public override DataTable SupplyAllData()
        {
            queryTermsDataSet = null;
            AsyncOpCompleted = false;
            // Same reset, start and wait sequence as the paged form, but with no filter byte and
            // no row range.
            OtsWebService.TextSearchAsync(TerminologyName, QueryName, Language, SearchString);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            return ProcessResult(queryTermsDataSet);
        }

        private void OtsWebService_TextSearchCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.TextSearchCompletedEventArgs e)
        {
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
