/*
 * Fetches terminology query results from an OTS web service as DataTables, serving as page
 * suppliers for DataCache. Each concrete retriever stores its query parameters and attaches its
 * completion handlers in the constructor. For each request it clears queryTermsDataSet and
 * AsyncOpCompleted, starts an asynchronous service call, and spins with short sleeps and DoEvents
 * until a handler stores the result and sets the flag. The result then passes through
 * ProcessResult, which selects the "Terms" table and updates RowCount. Paged requests also send a
 * filter byte that GetSnomedTermFilter derives from the mode.
 */
using TalroTor.ComposEhr.WinControls.OTSServer;
using System;
using System.Data;
using System.Windows.Forms;
using System.Threading;
    
    namespace TalroTor.ComposEhr.WinControls
{
    /// <summary>
    /// Common base class for all OTS DataRetriever types
    /// </summary>
    internal abstract class OTSDataRetriever: DataRetriever  
    {

        private string _language;
        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }


        private string _query_name;
        public string QueryName
        {
            get { return _query_name; }
            set { _query_name = value; }
        }

        private string _terminology_name;
        public string TerminologyName
        {
            get { return _terminology_name; }
            set { _terminology_name = value; }
        }

        /// <summary>
        /// Built on first read from whatever TerminologyName holds at that moment, then kept. A
        /// later change of TerminologyName does not rebuild it.
        /// </summary>
        private TermFilterInterface _term_filter;
        public TermFilterInterface TermFilter
        {
            get { 
                if (_term_filter == null)
                {
                    _term_filter = TermFilterFactory.MakeTermFilter(TerminologyName);
                }
                return _term_filter; }
        }
        
        private OTSWebService _ots_web_service;
        public OTSWebService OtsWebService
        {
            get { return _ots_web_service; }
            set { _ots_web_service = value; }
        }


        #region Filters
        /// <summary>
        /// Bit flags, so that modes can combine kinds of term. The value is cast to a byte and sent
        /// as the filter argument of paged requests.
        /// </summary>
        [FlagsAttribute]
        internal enum SnomedTermFilter : byte
        {
            FullySpecfiedNames = 0x1,
            PreferredTerms = 0x2,
            OtherSynonyms = 0x4,
            AllSynonyms = 0xFF
        }

        /// <summary>
        /// Maps a mode string to filter flags. "TextSearch" gives PreferredTerms | OtherSynonyms,
        /// which is 0x2 | 0x4 = 0x6, and "Open", "Up" and "Down" give PreferredTerms, 0x2. Matching
        /// is exact and case-sensitive, and any other string, including null, reaches the default
        /// branch and throws.
        /// </summary>
        internal static SnomedTermFilter GetSnomedTermFilter(string filter)
        {
            SnomedTermFilter snomed_term_filter =0 ;  
            switch (filter)
            {
                case "TextSearch":
                    snomed_term_filter = SnomedTermFilter.PreferredTerms | SnomedTermFilter.OtherSynonyms;
                    break;
                case "Open":
                case "Up":
                case "Down":
                    snomed_term_filter = SnomedTermFilter.PreferredTerms;
                    break;
                default: 
                    throw new Exception(String.Format("Unknown mode in FilterTerms: {0}",filter));
            
            }
            return snomed_term_filter;
        }
        #endregion


        #region ResultProcessing
        /// <summary>
        /// Paged overload: RowCount becomes the count passed by the caller. Every caller in this
        /// file takes that count from the first table of the returned set, so it equals the rows in
        /// that one page. Setting RowCount replaces the value GetRowCount would otherwise supply on
        /// first read.
        /// </summary>
        internal DataTable ProcessResult(DataSet queryTermsDataSet, int rowCount)
        {
            DataTable data_table = queryTermsDataSet.Tables["Terms"];
            RowCount = rowCount;
            return data_table;
        }

        /// <summary>
        /// Whole-result overload: RowCount becomes the number of rows in the returned "Terms"
        /// table.
        /// </summary>
        internal DataTable ProcessResult(DataSet queryTermsDataSet)
        {
            DataTable data_table = queryTermsDataSet.Tables["Terms"];
            RowCount = data_table.Rows.Count;
            return data_table;
        }
        #endregion

    }
    /// <summary>
    /// Runs a registered query from its root. Paged requests go through OpenQueryPaged and
    /// whole-result requests through OpenQuery, and each has its own completion handler.
    /// </summary>
    internal class OTSOpenDataRetriever : OTSDataRetriever
    {


        #region Data Members
        /// <summary>
        /// The result slot shared by a request method and its completion handler. It is reset at
        /// the start of each request, so requests on one instance must not overlap.
        /// </summary>
        private DataSet queryTermsDataSet;
        /// <summary>
        /// Set only by a handler; the request method's loop waits for it.
        /// </summary>
        private bool AsyncOpCompleted;
        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inOtsWebService"></param>
        /// <param name="inTerminologyName"></param>
        /// <param name="inQueryName"></param>
        /// <param name="inLanguage"></param>
        public OTSOpenDataRetriever(OTSWebService inOtsWebService, string inTerminologyName,
            string inQueryName, string inLanguage)
        {
            OtsWebService = inOtsWebService;
            TerminologyName = inTerminologyName;
            QueryName = inQueryName;
            Language = inLanguage;
            // The service's events now hold references to this retriever, so it stays reachable
            // for as long as the service object does.
            OtsWebService.OpenQueryCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.OpenQueryCompletedEventHandler(OtsWebService_OpenQueryCompleted);
            OtsWebService.OpenQueryPagedCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.OpenQueryPagedCompletedEventHandler(OtsWebService_OpenQueryPagedCompleted);
        }

        #region Terminology Retrieval Function
        public override DataTable SupplyPageOfData(int firstRowNum, int numRows)
        {
            // "Open" mode gives PreferredTerms, cast to the byte that the service call takes.
            byte filterByte = (byte)GetSnomedTermFilter("Open");
            // Both fields are cleared before the call starts, so a result or flag left from an
            // earlier request cannot end this wait.
            queryTermsDataSet = null;
            AsyncOpCompleted = false;
            OtsWebService.OpenQueryPagedAsync(TerminologyName, QueryName, Language, firstRowNum, numRows, filterByte);
            // Blocks the caller until a handler sets the flag. The 10 ms sleep limits how fast the
            // loop spins. DoEvents pumps the message queue, so on a UI thread queued work, such as
            // the completion callback and repaints, can still run. There is no timeout.
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                System.Windows.Forms.Application.DoEvents();
            }
            // The first table's row count goes to RowCount, while the table returned is the one
            // named "Terms".
            return ProcessResult(queryTermsDataSet, queryTermsDataSet.Tables[0].Rows.Count);
        }
        /// <summary>
        /// There are three outcomes. Success stores the result. The service's "Query not
        /// registered" error, matched by its exact message text, becomes an empty result plus a
        /// message box. Any other error ends the wait and is rethrown as a plain Exception that
        /// carries only the message.
        /// </summary>
        void OtsWebService_OpenQueryPagedCompleted(object sender, OpenQueryPagedCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                this.queryTermsDataSet = e.Result;
                this.AsyncOpCompleted = true;
            }
            else if (e.Error.Message == "OTSException ---> Query not registered.")
            {
                // An empty DataSet holding one empty "Terms" table lets SupplyPageOfData finish
                // normally. Tables[0] is that table, so RowCount becomes 0 and the caller receives
                // a table with no rows.
                queryTermsDataSet = new DataSet();
                this.queryTermsDataSet.Tables.Add("Terms");
                this.AsyncOpCompleted = true;
                MessageBox.Show("The Query specified was found to be not registered in the terminology service. \n\nPlease check that the query name is spelt correctly and that the query language is correct.");
            }
            else
            {
                // The flag is set before throwing so that the waiting loop is not left spinning.
                this.AsyncOpCompleted = true;
                throw new Exception(e.Error.Message);
            }
        }


        /// <summary>
        /// Uses the same wait pattern as SupplyPageOfData but fetches the whole result, with no
        /// page bounds and no filter byte.
        /// </summary>
        public override DataTable SupplyAllData()
        {
            queryTermsDataSet = null;
            this.AsyncOpCompleted = false;
            OtsWebService.OpenQueryAsync(TerminologyName, QueryName, Language);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            return ProcessResult(queryTermsDataSet);
        }
        /// <summary>
        /// Unlike the paged handler, this one rethrows every error, including an unregistered
        /// query.
        /// </summary>
        private void OtsWebService_OpenQueryCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.OpenQueryCompletedEventArgs e)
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

        /// <summary>
        /// Returned on the first read of RowCount only if ProcessResult has not set it yet. It does
        /// not query the service.
        /// </summary>
        public override int GetRowCount()
        {
            return 100;
        }
        /// <summary>
        /// Defaults to true, so DataCache loads this retriever's data through SupplyPageOfData
        /// rather than SupplyAllData.
        /// </summary>
        public override bool MultiPaged
        {
            get { return _multi_paged; }

            set { _multi_paged = value; }
        }

        private bool _multi_paged = true;


    }
    /// <summary>
    /// Runs the registered query's go-down step starting from the node in ReferenceId, in both
    /// paged and whole-result forms.
    /// </summary>
    internal class OTSGoDownDataRetriever : OTSDataRetriever
    {
        #region Data Members
        private DataSet queryTermsDataSet;
        private bool AsyncOpCompleted;

        /// <summary>
        /// The node each go-down request starts from. It is read at request time, so changing it
        /// affects only later fetches.
        /// </summary>
        private OTSNodeRef _reference_id;
        public OTSNodeRef ReferenceId
        {
            get { return _reference_id; }
            set { _reference_id = value; }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inOtsWebService"></param>
        /// <param name="inTerminologyName"></param>
        /// <param name="inQueryName"></param>
        /// <param name="inLanguage"></param>
        /// <param name="inReferenceId"></param>
        public OTSGoDownDataRetriever(OTSWebService inOtsWebService, string inTerminologyName,
            string inQueryName, string inLanguage, OTSNodeRef inReferenceId)
        {
            OtsWebService = inOtsWebService;
            TerminologyName = inTerminologyName;
            QueryName = inQueryName;
            Language = inLanguage;
            ReferenceId = inReferenceId;
            // Each request method relies on the matching handler attached here to set
            // AsyncOpCompleted.
            OtsWebService.QueryGoDownPagedCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.QueryGoDownPagedCompletedEventHandler(OtsWebService_GoDownPagedCompleted);
            OtsWebService.QueryGoDownCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.QueryGoDownCompletedEventHandler(OtsWebService_GoDownCompleted);

        }

        public override bool MultiPaged
        {
            get { return _multi_paged; }

            set { _multi_paged = value; }
        }

        private bool _multi_paged = true;
        #region Terminology Retrieval Functions
        /// <summary>
        /// "Down" mode sends PreferredTerms, together with the reference node and the page bounds.
        /// </summary>
        public override DataTable SupplyPageOfData(int firstRowNum, int numRows)
        {
            byte filterByte = (byte) GetSnomedTermFilter("Down");
            queryTermsDataSet = null;
            AsyncOpCompleted = false;
            OtsWebService.QueryGoDownPagedAsync(TerminologyName, QueryName, Language,
                ReferenceId, firstRowNum, numRows, filterByte);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            // RowCount takes the page's row count, not the size of the whole go-down result.
            return ProcessResult(queryTermsDataSet, queryTermsDataSet.Tables[0].Rows.Count);
        }

        /// <summary>
        /// Any error ends the wait and is rethrown. There is no special case for an unregistered
        /// query, unlike OTSOpenDataRetriever.
        /// </summary>
        private void OtsWebService_GoDownPagedCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.QueryGoDownPagedCompletedEventArgs e)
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



        /// <summary>
        /// The flag and result are reset in the opposite order to the paged method. Both resets
        /// happen before the call starts, so the order makes no difference.
        /// </summary>
        public override DataTable SupplyAllData()
        {
            AsyncOpCompleted = false;
            queryTermsDataSet = null;
            OtsWebService.QueryGoDownAsync(TerminologyName, QueryName, Language, ReferenceId);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            return ProcessResult(queryTermsDataSet);
        }



        /// <summary>
        /// Completes whole-result go-down requests, using the same success-or-rethrow rule as the
        /// paged handler.
        /// </summary>
        private void OtsWebService_GoDownCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.QueryGoDownCompletedEventArgs e)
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

        /// <summary>
        /// A fixed 100 until ProcessResult sets RowCount.
        /// </summary>
        public override int GetRowCount()
        {
            return 100;
        }
    }
    /// <summary>
    /// Runs the go-up step from ReferenceId. Paged requests use the asynchronous wait pattern,
    /// while whole-result requests make a direct synchronous call.
    /// </summary>
    internal class OTSGoUpDataRetriever : OTSDataRetriever
    {

        #region Data Members
        private DataSet queryTermsDataSet;
        private bool AsyncOpCompleted;

        /// <summary>
        /// The node each go-up request starts from, read at request time.
        /// </summary>
        private OTSNodeRef _reference_id;
        public OTSNodeRef ReferenceId
        {
            get { return _reference_id; }
            set { _reference_id = value; }
        }

        public override bool MultiPaged
        {
            get { return _multi_paged; }

            set { _multi_paged = value; }
        }

        private bool _multi_paged = true;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inOtsWebService"></param>
        /// <param name="inTerminologyName"></param>
        /// <param name="inQueryName"></param>
        /// <param name="inLanguage"></param>
        /// <param name="inReferenceId"></param>
        public OTSGoUpDataRetriever(OTSWebService inOtsWebService, string inTerminologyName,
            string inQueryName, string inLanguage, OTSNodeRef inReferenceId)
        {
            OtsWebService = inOtsWebService;
            TerminologyName = inTerminologyName;
            QueryName = inQueryName;
            Language = inLanguage;
            ReferenceId = inReferenceId;
            OtsWebService.QueryGoUpCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.QueryGoUpCompletedEventHandler(OtsWebService_GoUpCompleted);
            OtsWebService.QueryGoUpPagedCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.QueryGoUpPagedCompletedEventHandler(OtsWebService_GoUpPagedCompleted);




        }


        #region Terminology Retrieval Functions
        /// <summary>
        /// "Up" mode sends PreferredTerms, 0x2, as the filter byte.
        /// </summary>
        public override DataTable SupplyPageOfData(int firstRowNum, int numRows)
        {
            byte filterByte = (byte) GetSnomedTermFilter("Up");
            queryTermsDataSet = null;
            AsyncOpCompleted = false;
            // The reference node is passed along with the page start and size that DataCache
            // supplies.
            OtsWebService.QueryGoUpPagedAsync(TerminologyName, QueryName, Language, ReferenceId,
                firstRowNum, numRows, filterByte);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            // As in the other paged methods, RowCount becomes the size of this page.
            return ProcessResult(queryTermsDataSet, queryTermsDataSet.Tables[0].Rows.Count);
        }

        /// <summary>
        /// Stores the paged go-up result and ends the wait. Errors end the wait and are rethrown
        /// with only their message.
        /// </summary>
        private void OtsWebService_GoUpPagedCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.QueryGoUpPagedCompletedEventArgs e)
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


        /// <summary>
        /// Calls QueryGoUp synchronously, so neither queryTermsDataSet nor AsyncOpCompleted is
        /// touched. The calling thread blocks without pumping messages until the service returns.
        /// </summary>
        public override DataTable SupplyAllData()
        {
            DataSet dataSet = OtsWebService.QueryGoUp(TerminologyName, QueryName, Language, ReferenceId);
            return ProcessResult(dataSet);
        }

        /// <summary>
        /// Stores the result of an asynchronous whole-result go-up and sets the flag. Errors are
        /// rethrown.
        /// </summary>
        private void OtsWebService_GoUpCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.QueryGoUpCompletedEventArgs e)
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

        /// <summary>
        /// A fixed 100 until ProcessResult sets RowCount.
        /// </summary>
        public override int GetRowCount()
        {
            return 100;
        }
    }

    /// <summary>
    /// Browses the terminology itself rather than a registered query. The service calls take the
    /// terminology name and language, and QueryName is stored but not sent.
    /// </summary>
    internal class OTSTerminologyOpenDataRetriever : OTSDataRetriever
    {
        private bool AsyncOpCompleted;
        private DataSet queryTermsDataSet;
        
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inOtsWebService"></param>
        /// <param name="inTerminologyName"></param>
        /// <param name="inQueryName"></param>
        /// <param name="inLanguage"></param>
        public OTSTerminologyOpenDataRetriever(OTSWebService inOtsWebService, string inTerminologyName,
            string inQueryName, string inLanguage)
        {
            OtsWebService = inOtsWebService;
            TerminologyName = inTerminologyName;
            QueryName = inQueryName;
            Language = inLanguage;

            // Attaches the paged and the whole-result browse handlers; each sets the flag its
            // request method waits on.
            OtsWebService.TerminologyBrowserOpenPagedCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserOpenPagedCompletedEventHandler(OtsWebService_TerminologyBrowserOpenPagedCompleted);
            OtsWebService.TerminologyBrowserOpenCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserOpenCompletedEventHandler(OtsWebService_TerminologyBrowserOpenCompleted);
        }
        #region Terminology Retrieval Interface
        /// <summary>
        /// Uses the "Open" filter, so only preferred terms are requested for the page.
        /// </summary>
        public override DataTable SupplyPageOfData(int firstRowNum, int numRows)
        {
            byte filterByte = (byte) GetSnomedTermFilter("Open");
            AsyncOpCompleted = false;
            queryTermsDataSet = null;
            // firstRowNum and numRows pass straight to the service. DataCache supplies a
            // page-start index and its page size.
            OtsWebService.TerminologyBrowserOpenPagedAsync(TerminologyName, Language,
                firstRowNum, numRows, filterByte);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            // RowCount becomes the number of rows in this page.
            return ProcessResult(queryTermsDataSet, queryTermsDataSet.Tables[0].Rows.Count);
        }
        /// <summary>
        /// Completes a paged terminology open. Success stores the result, and any error ends the
        /// wait and is rethrown.
        /// </summary>
        private void OtsWebService_TerminologyBrowserOpenPagedCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserOpenPagedCompletedEventArgs e)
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
        /// <summary>
        /// Completes a whole-terminology open, using the same store-or-rethrow rule.
        /// </summary>
        private void OtsWebService_TerminologyBrowserOpenCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserOpenCompletedEventArgs e)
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
        /// <summary>
        /// Opens the whole terminology with no page bounds and no filter byte, using the same
        /// blocking wait.
        /// </summary>
        public override DataTable SupplyAllData()
        {
            AsyncOpCompleted = false;
            queryTermsDataSet = null;
            OtsWebService.TerminologyBrowserOpenAsync(TerminologyName, Language);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            return ProcessResult(queryTermsDataSet);
        }



        #endregion
        #region Properties and Data Members

        /// <summary>
        /// A fixed 100 until ProcessResult sets RowCount.
        /// </summary>
        public override int GetRowCount()
        {
            return 100;
        }

        public override bool MultiPaged
        {
            get { return _multi_paged; }

            set { _multi_paged = value; }
        }

        private bool _multi_paged = true;

        #endregion

    }

    /// <summary>
    /// Browses the terminology downward from ReferenceId. QueryName is again not passed to the
    /// service calls.
    /// </summary>
    internal class OTSTerminologyGoDownDataRetriever : OTSDataRetriever
    {
        private DataSet queryTermsDataSet;
        private bool AsyncOpCompleted;

        /// <summary>
        /// The node each downward browse starts from, read at request time.
        /// </summary>
        private OTSNodeRef _reference_id;
        public OTSNodeRef ReferenceId
        {
            get { return _reference_id; }
            set { _reference_id = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inOtsWebService"></param>
        /// <param name="inTerminologyName"></param>
        /// <param name="inQueryName"></param>
        /// <param name="inLanguage"></param>
        /// <param name="inReferenceId"></param>
        public OTSTerminologyGoDownDataRetriever(OTSWebService inOtsWebService, string inTerminologyName,
            string inQueryName, string inLanguage, OTSNodeRef inReferenceId)
        {
            OtsWebService = inOtsWebService;
            TerminologyName = inTerminologyName;
            QueryName = inQueryName;
            Language = inLanguage;
            ReferenceId = inReferenceId;

            // Each request method waits on the flag that the matching handler attached here sets.
            OtsWebService.TerminologyBrowserGoDownPagedCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserGoDownPagedCompletedEventHandler(OtsWebService_TerminologyBrowserGoDownPagedCompleted);
            OtsWebService.TerminologyBrowserGoDownCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserGoDownCompletedEventHandler(OtsWebService_TerminologyBrowserGoDownCompleted);
        }

        public override bool MultiPaged
        {
            get { return _multi_paged; }

            set { _multi_paged = value; }
        }

        private bool _multi_paged = true;
        #region Terminology Retrieval Functions 
        /// <summary>
        /// The "Down" filter requests preferred terms only.
        /// </summary>
        public override DataTable SupplyPageOfData(int firstRowNum, int numRows)
        {
            byte filterByte = (byte) GetSnomedTermFilter("Down");
            queryTermsDataSet = null;
            AsyncOpCompleted = false;
            // Starts the paged downward browse; the loop below waits for its handler.
            OtsWebService.TerminologyBrowserGoDownPagedAsync(TerminologyName,
                Language,
                ReferenceId, firstRowNum, numRows, filterByte);

            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            return ProcessResult(queryTermsDataSet, queryTermsDataSet.Tables[0].Rows.Count);
        }


        /// <summary>
        /// Completes a paged downward browse. Errors end the wait and are rethrown.
        /// </summary>
        private void OtsWebService_TerminologyBrowserGoDownPagedCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserGoDownPagedCompletedEventArgs e)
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
        /// <summary>
        /// Completes a whole-result downward browse under the same rule.
        /// </summary>
        private void OtsWebService_TerminologyBrowserGoDownCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserGoDownCompletedEventArgs e)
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
        /// <summary>
        /// Fetches every child row of ReferenceId at once, blocking until the handler fires.
        /// </summary>
        public override DataTable SupplyAllData()
        {
            AsyncOpCompleted = false;
            queryTermsDataSet = null;

            OtsWebService.TerminologyBrowserGoDownAsync(TerminologyName,
                Language,
                ReferenceId);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            return ProcessResult(queryTermsDataSet);
        }



        #endregion

        /// <summary>
        /// A fixed 100 until ProcessResult sets RowCount.
        /// </summary>
        public override int GetRowCount()
        {
            return 100;
        }
    }
    /// <summary>
    /// Browses the terminology upward from ReferenceId. Unlike OTSGoUpDataRetriever, the
    /// whole-result request here also uses the asynchronous wait.
    /// </summary>
    internal class OTSTerminologyGoUpDataRetriever : OTSDataRetriever
    {
        #region Data Members
        private DataSet queryTermsDataSet;
        private bool AsyncOpCompleted;

        /// <summary>
        /// The node each upward browse starts from, read at request time.
        /// </summary>
        private OTSNodeRef _reference_id;
        public OTSNodeRef ReferenceId
        {
            get { return _reference_id; }
            set { _reference_id = value; }
        }
        public override bool MultiPaged
        {
            get { return _multi_paged; }

            set { _multi_paged = value; }
        }

        private bool _multi_paged = true;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inOtsWebService"></param>
        /// <param name="inTerminologyName"></param>
        /// <param name="inQueryName"></param>
        /// <param name="inLanguage"></param>
        /// <param name="inReferenceId"></param>
        public OTSTerminologyGoUpDataRetriever(OTSWebService inOtsWebService, string inTerminologyName,
            string inQueryName, string inLanguage, OTSNodeRef inReferenceId)
        {
            OtsWebService = inOtsWebService;
            TerminologyName = inTerminologyName;
            QueryName = inQueryName;
            Language = inLanguage;
            ReferenceId = inReferenceId;


            // Attaches the paged and whole-result upward browse handlers to the shared service
            // object.
            OtsWebService.TerminologyBrowserGoUpPagedCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserGoUpPagedCompletedEventHandler(OtsWebService_TerminologyBrowserGoUpPagedCompleted);
            OtsWebService.TerminologyBrowserGoUpCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserGoUpCompletedEventHandler(OtsWebService_TerminologyBrowserGoUpCompleted);
        }

        #region Terminology Retrieval Interface
        /// <summary>
        /// The "Up" filter requests preferred terms only.
        /// </summary>
        public override DataTable SupplyPageOfData(int firstRowNum, int numRows)
        {
            byte filterByte = (byte) GetSnomedTermFilter("Up");
            queryTermsDataSet = null;
            AsyncOpCompleted = false;
            OtsWebService.TerminologyBrowserGoUpPagedAsync(TerminologyName,
                Language,
                ReferenceId, firstRowNum, numRows, filterByte);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            return ProcessResult(queryTermsDataSet, queryTermsDataSet.Tables[0].Rows.Count);
        }
        /// <summary>
        /// Waits for the whole upward browse the same way the paged method does.
        /// </summary>
        public override DataTable SupplyAllData()
        {

            queryTermsDataSet = null;
            AsyncOpCompleted = false;
            OtsWebService.TerminologyBrowserGoUpAsync(TerminologyName,
                 Language,
                ReferenceId);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            return ProcessResult(queryTermsDataSet);



        }



        /// <summary>
        /// Completes a whole-result upward browse. Errors end the wait and are rethrown.
        /// </summary>
        private void OtsWebService_TerminologyBrowserGoUpCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserGoUpCompletedEventArgs e)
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
        /// <summary>
        /// Completes a paged upward browse under the same store-or-rethrow rule.
        /// </summary>
        private void OtsWebService_TerminologyBrowserGoUpPagedCompleted(object sender,
                                                                        TalroTor.ComposEhr.WinControls.OTSServer.
                                                                            TerminologyBrowserGoUpPagedCompletedEventArgs
                                                                            e)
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


        /// <summary>
        /// A fixed 100 until ProcessResult sets RowCount.
        /// </summary>
        public override int GetRowCount()
        {
            return 100;
        }
    }
    /// <summary>
    /// Runs a free-text search over the terminology using SearchString. It is the only retriever
    /// here whose filter asks for synonyms as well as preferred terms.
    /// </summary>
    internal class OTSTerminologyTextSearchDataRetriever : OTSDataRetriever
    {
        #region Data Members
        private DataSet queryTermsDataSet;
        private bool AsyncOpCompleted;


        /// <summary>
        /// The search text sent with every request, read at request time.
        /// </summary>
        private string _search_string;
        public override bool MultiPaged
        {
            get { return _multi_paged; }

            set { _multi_paged = value; }
        }

        public string SearchString
        {
            get { return _search_string; }
            set { _search_string = value; }
        }

        private bool _multi_paged = true;

        #endregion
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inOtsWebService"></param>
        /// <param name="inTerminologyName"></param>
        /// <param name="inQueryName"></param>
        /// <param name="inLanguage"></param>
        /// <param name="inSearchString"></param>
        public OTSTerminologyTextSearchDataRetriever(OTSWebService inOtsWebService, string inTerminologyName,
            string inQueryName, string inLanguage, string inSearchString)
        {
            OtsWebService = inOtsWebService;
            TerminologyName = inTerminologyName;
            QueryName = inQueryName;
            Language = inLanguage;
            SearchString = inSearchString;

            // Attaches the whole-result and paged search handlers. Each handler ends only the wait
            // of its own request kind.
            OtsWebService.TerminologyBrowserTextSearchCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserTextSearchCompletedEventHandler(OtsWebService_TerminologyBrowserTextSearchCompleted);
            OtsWebService.TerminologyBrowserTextSearchPagedCompleted += new TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserTextSearchPagedCompletedEventHandler(OtsWebService_TerminologyBrowserTextSearchPagedCompleted);
        }
        #region Terminology Retrieval Interface
        public override DataTable SupplyPageOfData(int firstRowNum, int numRows)
        {
            // "TextSearch" mode combines PreferredTerms and OtherSynonyms into 0x6.
            byte filterByte = (byte) GetSnomedTermFilter("TextSearch");
            queryTermsDataSet = null;
            AsyncOpCompleted = false;
            // The search text and page bounds go to the service together, and SearchString is read
            // afresh on each call.
            OtsWebService.TerminologyBrowserTextSearchPagedAsync(TerminologyName,
                Language, SearchString, firstRowNum, numRows, filterByte);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
          
            // RowCount becomes the number of matches in this page, not the total number of
            // matches.
            return ProcessResult(queryTermsDataSet, queryTermsDataSet.Tables[0].Rows.Count);
        }
        /// <summary>
        /// Fetches all matches at once, with no filter byte, so the service's own default filtering
        /// applies.
        /// </summary>
        public override DataTable SupplyAllData()
        {
           queryTermsDataSet = null;
            AsyncOpCompleted = false;
            OtsWebService.TerminologyBrowserTextSearchAsync(TerminologyName,
                Language,
                SearchString);
            while (!AsyncOpCompleted)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            return ProcessResult(queryTermsDataSet);
        }


        /// <summary>
        /// Completes a whole-result search. Errors end the wait and are rethrown.
        /// </summary>
        private void OtsWebService_TerminologyBrowserTextSearchCompleted(object sender, TalroTor.ComposEhr.WinControls.OTSServer.TerminologyBrowserTextSearchCompletedEventArgs e)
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

        /// <summary>
        /// Completes a paged search under the same store-or-rethrow rule.
        /// </summary>
        private void OtsWebService_TerminologyBrowserTextSearchPagedCompleted(object sender,
                                                                              TalroTor.ComposEhr.WinControls.OTSServer.
                                                                                  TerminologyBrowserTextSearchPagedCompletedEventArgs
                                                                                  e)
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


        /// <summary>
        /// A fixed 100 until ProcessResult sets RowCount.
        /// </summary>
        public override int GetRowCount()
        {
            return 100;
        }
    }
}
