namespace TalroTor.ComposEhr.WinControls.OTSServer {
    public partial class OTSWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Each event below stores its handlers in its own field through explicit add and remove
        /// accessors, so every asynchronous call has a separate subscriber list. Subscribing to one
        /// event never changes who is notified for another.
        /// </summary>
        public event TerminologyGetPreferredTermsCompletedEventHandler TerminologyGetPreferredTermsCompleted {
            // Adding the same handler twice puts it in the list twice, so it runs twice for one
            // completion notice.
            add { ax += value; }
            // Removal takes out only the most recently added copy of a handler. Removing a handler
            // that was never added leaves the list as it was, and removing the last one leaves the
            // field null.
            remove { ax -= value; }
        }

        public event QueryGetAllTermsCompletedEventHandler QueryGetAllTermsCompleted {
            add { ay += value; }
            remove { ay -= value; }
        }

        public event QueryGetAllConceptsCompletedEventHandler QueryGetAllConceptsCompleted {
            add { az += value; }
            remove { az -= value; }
        }

        public event QueryGetTreeCompletedEventHandler QueryGetTreeCompleted {
            add { ba += value; }
            remove { ba -= value; }
        }

        public event QueryExportLatestResultSubsetCompletedEventHandler QueryExportLatestResultSubsetCompleted {
            add { bb += value; }
            remove { bb -= value; }
        }

        public event QueryImportLatestResultSubsetCompletedEventHandler QueryImportLatestResultSubsetCompleted {
            add { bc += value; }
            remove { bc -= value; }
        }

        public event QueryGetVersionsCompletedEventHandler QueryGetVersionsCompleted {
            add { bd += value; }
            remove { bd -= value; }
        }

        public event QueryGetSourceCompletedEventHandler QueryGetSourceCompleted {
            add { be += value; }
            remove { be -= value; }
        }

        public event QueryContainsTermCompletedEventHandler QueryContainsTermCompleted {
            add { bf += value; }
            remove { bf -= value; }
        }

        public event TerminologyIsTermDescendantOfTermCompletedEventHandler TerminologyIsTermDescendantOfTermCompleted {
            add { bg += value; }
            remove { bg -= value; }
        }

        public event TerminologyIsTermDescendantOfConceptCompletedEventHandler TerminologyIsTermDescendantOfConceptCompleted {
            add { bh += value; }
            remove { bh -= value; }
        }

        public event QueryIsRegisteredCompletedEventHandler QueryIsRegisteredCompleted {
            add { bi += value; }
            remove { bi -= value; }
        }

        /// <summary>
        /// UnRegisterQuery, UnRegisterAllQueries, UnRegisterQueryVersion and UnRegisterResultSubset
        /// each have their own list. A handler on one is not notified when another of them
        /// completes.
        /// </summary>
        public event UnRegisterQueryCompletedEventHandler UnRegisterQueryCompleted {
            add { bj += value; }
            remove { bj -= value; }
        }

        public event UnRegisterAllQueriesCompletedEventHandler UnRegisterAllQueriesCompleted {
            add { bk += value; }
            remove { bk -= value; }
        }

        public event UnRegisterQueryVersionCompletedEventHandler UnRegisterQueryVersionCompleted {
            add { bl += value; }
            remove { bl -= value; }
        }

        public event UnRegisterResultSubsetCompletedEventHandler UnRegisterResultSubsetCompleted {
            add { bm += value; }
            remove { bm -= value; }
        }

        public event GetRegisteredQueriesCompletedEventHandler GetRegisteredQueriesCompleted {
            add { bn += value; }
            remove { bn -= value; }
        }

        public event RegisterQueryVersionCompletedEventHandler RegisterQueryVersionCompleted {
            add { bo += value; }
            remove { bo -= value; }
        }

        public event RegisterQueryVersionSourceCompletedEventHandler RegisterQueryVersionSourceCompleted {
            add { bp += value; }
            remove { bp -= value; }
        }

        public event CancelEvaluationCompletedEventHandler CancelEvaluationCompleted {
            add { bq += value; }
            remove { bq -= value; }
        }

        /// <summary>
        /// The paged result-subset events, going down, going up, text search and open, each keep a
        /// separate field. A caller browsing pages must subscribe to each direction it uses.
        /// </summary>
        public event ResultSubsetGoDownPagedCompletedEventHandler ResultSubsetGoDownPagedCompleted {
            add { br += value; }
            remove { br -= value; }
        }

        public event ResultSubsetGoUpPagedCompletedEventHandler ResultSubsetGoUpPagedCompleted {
            add { bs += value; }
            remove { bs -= value; }
        }

        public event ResultSubsetTextSearchPagedCompletedEventHandler ResultSubsetTextSearchPagedCompleted {
            add { bt += value; }
            remove { bt -= value; }
        }

        public event ResultSubsetOpenPagedCompletedEventHandler ResultSubsetOpenPagedCompleted {
            add { bu += value; }
            remove { bu -= value; }
        }

        public event ResultSubsetTermSearchCompletedEventHandler ResultSubsetTermSearchCompleted {
            add { bv += value; }
            remove { bv -= value; }
        }

        /// <summary>
        /// This event is distinct from ResultSubsetTextSearchPagedCompleted above and stores its
        /// handlers in a different field.
        /// </summary>
        public event TextSearchResultSubsetPagedCompletedEventHandler TextSearchResultSubsetPagedCompleted {
            add { bw += value; }
            remove { bw -= value; }
        }
    }
}
