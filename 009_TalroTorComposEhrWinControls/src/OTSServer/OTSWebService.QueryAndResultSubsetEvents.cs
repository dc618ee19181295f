/*
 * Exposes twenty-six public events on the partial SOAP client class. Each event has explicit add
 * and remove accessors. These attach or detach a caller's handler on a delegate field with the
 * same name in lower camel case. The accessors only change that field; nothing here invokes it.
 * Every accessor pair follows the same pattern, so the rules on delegate combining and removal
 * described below hold for all of them.
 */
namespace TalroTor.ComposEhr.WinControls.OTSServer {
    public partial class OTSWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// The += operator uses Delegate.Combine, so subscribing the same handler twice stores it
        /// twice in the field and it runs twice per invocation. Adding a null handler leaves the
        /// field unchanged.
        /// </summary>
        public event TerminologyGetPreferredTermsCompletedEventHandler TerminologyGetPreferredTermsCompleted {
            add { terminologyGetPreferredTermsCompleted += value; }
            // The -= operator removes only the last matching occurrence of the handler from the
            // field's invocation list. Removing a handler that was never added leaves the field as
            // it was. Removing the only remaining handler sets the field back to null.
            remove { terminologyGetPreferredTermsCompleted -= value; }
        }

        public event QueryGetAllTermsCompletedEventHandler QueryGetAllTermsCompleted {
            add { queryGetAllTermsCompleted += value; }
            remove { queryGetAllTermsCompleted -= value; }
        }

        public event QueryGetAllConceptsCompletedEventHandler QueryGetAllConceptsCompleted {
            add { queryGetAllConceptsCompleted += value; }
            remove { queryGetAllConceptsCompleted -= value; }
        }

        public event QueryGetTreeCompletedEventHandler QueryGetTreeCompleted {
            add { queryGetTreeCompleted += value; }
            remove { queryGetTreeCompleted -= value; }
        }

        /// <summary>
        /// Export and import have separate fields, so a handler subscribed to one of these events
        /// is not reached through the other.
        /// </summary>
        public event QueryExportLatestResultSubsetCompletedEventHandler QueryExportLatestResultSubsetCompleted {
            add { queryExportLatestResultSubsetCompleted += value; }
            remove { queryExportLatestResultSubsetCompleted -= value; }
        }

        public event QueryImportLatestResultSubsetCompletedEventHandler QueryImportLatestResultSubsetCompleted {
            add { queryImportLatestResultSubsetCompleted += value; }
            remove { queryImportLatestResultSubsetCompleted -= value; }
        }

        /// <summary>
        /// Delegates are immutable, so each += or -= stores a new delegate in the field. A copy of
        /// the field taken before the change keeps its old invocation list.
        /// </summary>
        public event QueryGetVersionsCompletedEventHandler QueryGetVersionsCompleted {
            add { queryGetVersionsCompleted += value; }
            remove { queryGetVersionsCompleted -= value; }
        }

        public event QueryGetSourceCompletedEventHandler QueryGetSourceCompleted {
            add { queryGetSourceCompleted += value; }
            remove { queryGetSourceCompleted -= value; }
        }

        public event QueryContainsTermCompletedEventHandler QueryContainsTermCompleted {
            add { queryContainsTermCompleted += value; }
            remove { queryContainsTermCompleted -= value; }
        }

        /// <summary>
        /// Worked example: adding handler A, then B, then A again makes the list A, B, A. A single
        /// removal of A then leaves A, B, because the match is searched from the end.
        /// </summary>
        public event TerminologyIsTermDescendantOfTermCompletedEventHandler TerminologyIsTermDescendantOfTermCompleted {
            add { terminologyIsTermDescendantOfTermCompleted += value; }
            remove { terminologyIsTermDescendantOfTermCompleted -= value; }
        }

        public event TerminologyIsTermDescendantOfConceptCompletedEventHandler TerminologyIsTermDescendantOfConceptCompleted {
            add { terminologyIsTermDescendantOfConceptCompleted += value; }
            remove { terminologyIsTermDescendantOfConceptCompleted -= value; }
        }

        public event QueryIsRegisteredCompletedEventHandler QueryIsRegisteredCompleted {
            add { queryIsRegisteredCompleted += value; }
            remove { queryIsRegisteredCompleted -= value; }
        }

        /// <summary>
        /// The field holds a multicast delegate, which calls its handlers in the order they were
        /// subscribed when it is invoked.
        /// </summary>
        public event UnRegisterQueryCompletedEventHandler UnRegisterQueryCompleted {
            add { unRegisterQueryCompleted += value; }
            remove { unRegisterQueryCompleted -= value; }
        }

        public event UnRegisterAllQueriesCompletedEventHandler UnRegisterAllQueriesCompleted {
            add { unRegisterAllQueriesCompleted += value; }
            remove { unRegisterAllQueriesCompleted -= value; }
        }

        public event UnRegisterQueryVersionCompletedEventHandler UnRegisterQueryVersionCompleted {
            add { unRegisterQueryVersionCompleted += value; }
            remove { unRegisterQueryVersionCompleted -= value; }
        }

        public event UnRegisterResultSubsetCompletedEventHandler UnRegisterResultSubsetCompleted {
            add { unRegisterResultSubsetCompleted += value; }
            remove { unRegisterResultSubsetCompleted -= value; }
        }

        public event GetRegisteredQueriesCompletedEventHandler GetRegisteredQueriesCompleted {
            add { getRegisteredQueriesCompleted += value; }
            remove { getRegisteredQueriesCompleted -= value; }
        }

        public event RegisterQueryVersionCompletedEventHandler RegisterQueryVersionCompleted {
            add { registerQueryVersionCompleted += value; }
            remove { registerQueryVersionCompleted -= value; }
        }

        public event RegisterQueryVersionSourceCompletedEventHandler RegisterQueryVersionSourceCompleted {
            add { registerQueryVersionSourceCompleted += value; }
            remove { registerQueryVersionSourceCompleted -= value; }
        }

        public event CancelEvaluationCompletedEventHandler CancelEvaluationCompleted {
            add { cancelEvaluationCompleted += value; }
            remove { cancelEvaluationCompleted -= value; }
        }

        /// <summary>
        /// The paged navigation events for going down, going up, text search and opening each have
        /// their own field. A handler meant for several of them must be subscribed to each one
        /// separately.
        /// </summary>
        public event ResultSubsetGoDownPagedCompletedEventHandler ResultSubsetGoDownPagedCompleted {
            add { resultSubsetGoDownPagedCompleted += value; }
            remove { resultSubsetGoDownPagedCompleted -= value; }
        }

        public event ResultSubsetGoUpPagedCompletedEventHandler ResultSubsetGoUpPagedCompleted {
            add { resultSubsetGoUpPagedCompleted += value; }
            remove { resultSubsetGoUpPagedCompleted -= value; }
        }

        public event ResultSubsetTextSearchPagedCompletedEventHandler ResultSubsetTextSearchPagedCompleted {
            add { resultSubsetTextSearchPagedCompleted += value; }
            remove { resultSubsetTextSearchPagedCompleted -= value; }
        }

        public event ResultSubsetOpenPagedCompletedEventHandler ResultSubsetOpenPagedCompleted {
            add { resultSubsetOpenPagedCompleted += value; }
            remove { resultSubsetOpenPagedCompleted -= value; }
        }

        public event ResultSubsetTermSearchCompletedEventHandler ResultSubsetTermSearchCompleted {
            add { resultSubsetTermSearchCompleted += value; }
            remove { resultSubsetTermSearchCompleted -= value; }
        }

        /// <summary>
        /// A handler that is an instance method keeps its target object reachable for as long as it
        /// stays in the field. Subscribers that outlive their use should be detached with the
        /// remove accessor.
        /// </summary>
        public event TextSearchResultSubsetPagedCompletedEventHandler TextSearchResultSubsetPagedCompleted {
            add { textSearchResultSubsetPagedCompleted += value; }
            remove { textSearchResultSubsetPagedCompleted -= value; }
        }
    }
}
