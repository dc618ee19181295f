/*
 * Asynchronous side of a SOAP client built on SoapHttpClientProtocol, covering terminology
 * browsing, query and result-subset operations. An ...Async method creates its SendOrPostCallback
 * on first use. It then passes InvokeAsync the operation name, the argument array, that callback
 * and the caller's userState. When the call ends, the base class calls the callback with an
 * InvokeCompletedEventArgs, and the matching On...OperationCompleted method casts it and raises
 * the operation's event. Public events keep their subscribers in private delegate fields through
 * explicit add and remove accessors, and the completion methods invoke those fields directly.
 */
namespace TalroTor.ComposEhr.WinControls.OTSServer {
    
    
    public partial class OTSWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        /// <summary>
        /// Callback slot for CancelRegistration. Like the other ...OperationCompleted fields it
        /// starts null, and the pattern in GetDefaultTerminologyProvidersAsync fills such a slot
        /// once and reuses it on later calls.
        /// </summary>
        private System.Threading.SendOrPostCallback CancelRegistrationOperationCompleted;
        
        /// <summary>
        /// Filled lazily by GetDefaultTerminologyProvidersAsync with a delegate bound to
        /// OnGetDefaultTerminologyProvidersOperationCompleted, so every completion of that call
        /// reaches that method.
        /// </summary>
        private System.Threading.SendOrPostCallback GetDefaultTerminologyProvidersOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTerminologiesOperationCompleted;
        
        /// <summary>
        /// Callback slots for OpenQuery and its paged form; their handler fields,
        /// openQueryCompleted and openQueryPagedCompleted, receive args whose Result is a DataSet.
        /// </summary>
        private System.Threading.SendOrPostCallback OpenQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback OpenQueryPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryExportLatestResultSubsetOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryGetAllConceptsOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryGetAllTermsOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryGetTermsForConceptOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryGetTreeOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryGoDownOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryGoDownPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryGoUpOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryGoUpPagedOperationCompleted;
        
        /// <summary>
        /// Callback slot for QueryImportLatestResultSubset;
        /// OnQueryImportLatestResultSubsetOperationCompleted below raises
        /// queryImportLatestResultSubsetCompleted with untyped args.
        /// </summary>
        private System.Threading.SendOrPostCallback QueryImportLatestResultSubsetOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryVersionEvaluateOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryVersionGetDefaultBindingsOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryVersionGetSourceOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryVersionGoDownPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryVersionGoUpPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryVersionOpenPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryVersionSetLockedStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryVersionTermSearchOperationCompleted;
        
        private System.Threading.SendOrPostCallback QueryVersionTextSearchPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegisterQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback RegisterQuerySourceOperationCompleted;
        
        private System.Threading.SendOrPostCallback ResultSubsetGetTermsForConceptOperationCompleted;
        
        private System.Threading.SendOrPostCallback ResultSubsetOpenPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback ResultSubsetTermSearchOperationCompleted;
        
        private System.Threading.SendOrPostCallback ResultSubsetTextSearchPagedOperationCompleted;
        
        /// <summary>
        /// Callback slot for TermSearch, whose event args expose the service's answer as a DataSet
        /// through Result.
        /// </summary>
        private System.Threading.SendOrPostCallback TermSearchOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyBrowserGetConceptDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyBrowserGoDownOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyBrowserGoDownPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyBrowserGoUpOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyBrowserGoUpPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyBrowserOpenOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyBrowserOpenPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyBrowserTextSearchOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyBrowserTextSearchPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyGetConceptForTermOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyGetConceptRegExpMaskOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyGetLanguagesOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyGetPreferredTermsOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyGetPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyGetRelationshipsOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyGetTerminologyProvidersOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyGetTermsForConceptOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyGetTraversalDirectionOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderGetConceptDetailsOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderGetLanguagesOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderGetPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderGetRelationshipsOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderGetTermsForConceptOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderGoDownOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderGoDownPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderGoUpOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderGoUpPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderOpenOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderOpenPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderRelationshipGoDownOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderRelationshipGoDownPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderRelationshipGoUpOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderRelationshipGoUpPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderTextSearchOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyProviderTextSearchPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyRelationshipGoDownOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyRelationshipGoDownPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyRelationshipGoUpOperationCompleted;
        
        private System.Threading.SendOrPostCallback TerminologyRelationshipGoUpPagedOperationCompleted;
        
        /// <summary>
        /// Callback slots for TextSearch and TextSearchPaged; both matching event-arg types expose
        /// a DataSet Result.
        /// </summary>
        private System.Threading.SendOrPostCallback TextSearchOperationCompleted;
        
        private System.Threading.SendOrPostCallback TextSearchPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TextSearchResultSubsetPagedOperationCompleted;
        
        /// <summary>
        /// Subscribers of RegisterQueryCompleted. AsyncCompletedEventHandler carries no result
        /// value, so a handler learns only whether the call failed or was cancelled, and its
        /// userState.
        /// </summary>
        private System.ComponentModel.AsyncCompletedEventHandler registerQueryCompleted;
        
        private System.ComponentModel.AsyncCompletedEventHandler registerQuerySourceCompleted;
        
        private System.ComponentModel.AsyncCompletedEventHandler cancelRegistrationCompleted;
        
        /// <summary>
        /// Subscribers of OpenQueryCompleted. The args' Result returns results[0] as a DataSet, but
        /// it first calls RaiseExceptionIfNecessary, which throws if the call failed or was
        /// cancelled, so check Error and Cancelled before reading it.
        /// </summary>
        private OpenQueryCompletedEventHandler openQueryCompleted;
        
        private OpenQueryPagedCompletedEventHandler openQueryPagedCompleted;
        
        private TermSearchCompletedEventHandler termSearchCompleted;
        
        private TextSearchCompletedEventHandler textSearchCompleted;
        
        private TextSearchPagedCompletedEventHandler textSearchPagedCompleted;
        
        private TerminologyBrowserGoDownCompletedEventHandler terminologyBrowserGoDownCompleted;
        
        private TerminologyBrowserGoDownPagedCompletedEventHandler terminologyBrowserGoDownPagedCompleted;
        
        private TerminologyBrowserGoUpCompletedEventHandler terminologyBrowserGoUpCompleted;
        
        private TerminologyBrowserGoUpPagedCompletedEventHandler terminologyBrowserGoUpPagedCompleted;
        
        /// <summary>
        /// Subscribers of TerminologyRelationshipGoDownCompleted; unlike the browser go-down args,
        /// its args keep the results array without exposing a Result property.
        /// </summary>
        private TerminologyRelationshipGoDownCompletedEventHandler terminologyRelationshipGoDownCompleted;
        
        private TerminologyRelationshipGoDownPagedCompletedEventHandler terminologyRelationshipGoDownPagedCompleted;
        
        private TerminologyRelationshipGoUpCompletedEventHandler terminologyRelationshipGoUpCompleted;
        
        private TerminologyRelationshipGoUpPagedCompletedEventHandler terminologyRelationshipGoUpPagedCompleted;
        
        private TerminologyBrowserOpenCompletedEventHandler terminologyBrowserOpenCompleted;
        
        private TerminologyBrowserOpenPagedCompletedEventHandler terminologyBrowserOpenPagedCompleted;
        
        private TerminologyGetTraversalDirectionCompletedEventHandler terminologyGetTraversalDirectionCompleted;
        
        private TerminologyGetRelationshipsCompletedEventHandler terminologyGetRelationshipsCompleted;
        
        private TerminologyGetConceptRegExpMaskCompletedEventHandler terminologyGetConceptRegExpMaskCompleted;
        
        private TerminologyGetPropertiesCompletedEventHandler terminologyGetPropertiesCompleted;
        
        private TerminologyGetLanguagesCompletedEventHandler terminologyGetLanguagesCompleted;
        
        private TerminologyGetTerminologyProvidersCompletedEventHandler terminologyGetTerminologyProvidersCompleted;
        
        private TerminologyProviderGetTermsForConceptCompletedEventHandler terminologyProviderGetTermsForConceptCompleted;
        
        private TerminologyProviderGetRelationshipsCompletedEventHandler terminologyProviderGetRelationshipsCompleted;
        
        private TerminologyProviderGetPropertiesCompletedEventHandler terminologyProviderGetPropertiesCompleted;
        
        private TerminologyBrowserTextSearchCompletedEventHandler terminologyBrowserTextSearchCompleted;
        
        private TerminologyBrowserTextSearchPagedCompletedEventHandler terminologyBrowserTextSearchPagedCompleted;
        
        private TerminologyBrowserGetConceptDetailsCompletedEventHandler terminologyBrowserGetConceptDetailsCompleted;
        
        private QueryGoDownCompletedEventHandler queryGoDownCompleted;
        
        private QueryGoDownPagedCompletedEventHandler queryGoDownPagedCompleted;
        
        private QueryGoUpCompletedEventHandler queryGoUpCompleted;
        
        private QueryGoUpPagedCompletedEventHandler queryGoUpPagedCompleted;
        
        private TerminologyGetConceptForTermCompletedEventHandler terminologyGetConceptForTermCompleted;
        
        private QueryGetTermsForConceptCompletedEventHandler queryGetTermsForConceptCompleted;
        
        private ResultSubsetGetTermsForConceptCompletedEventHandler resultSubsetGetTermsForConceptCompleted;
        
        private TerminologyGetTermsForConceptCompletedEventHandler terminologyGetTermsForConceptCompleted;
        
        private TerminologyGetPreferredTermsCompletedEventHandler terminologyGetPreferredTermsCompleted;
        
        private QueryGetAllTermsCompletedEventHandler queryGetAllTermsCompleted;
        
        private QueryGetAllConceptsCompletedEventHandler queryGetAllConceptsCompleted;
        
        private QueryGetTreeCompletedEventHandler queryGetTreeCompleted;
        
        private QueryExportLatestResultSubsetCompletedEventHandler queryExportLatestResultSubsetCompleted;
        
        /// <summary>
        /// Invoked by OnQueryImportLatestResultSubsetOperationCompleted with plain
        /// AsyncCompletedEventArgs, matching this field's handler type.
        /// </summary>
        private QueryImportLatestResultSubsetCompletedEventHandler queryImportLatestResultSubsetCompleted;
        
        private QueryGetVersionsCompletedEventHandler queryGetVersionsCompleted;
        
        private QueryGetSourceCompletedEventHandler queryGetSourceCompleted;
        
        private QueryContainsTermCompletedEventHandler queryContainsTermCompleted;
        
        private TerminologyIsTermDescendantOfTermCompletedEventHandler terminologyIsTermDescendantOfTermCompleted;
        
        private TerminologyIsTermDescendantOfConceptCompletedEventHandler terminologyIsTermDescendantOfConceptCompleted;
        
        private QueryIsRegisteredCompletedEventHandler queryIsRegisteredCompleted;
        
        private UnRegisterQueryCompletedEventHandler unRegisterQueryCompleted;
        
        private UnRegisterAllQueriesCompletedEventHandler unRegisterAllQueriesCompleted;
        
        private UnRegisterQueryVersionCompletedEventHandler unRegisterQueryVersionCompleted;
        
        private UnRegisterResultSubsetCompletedEventHandler unRegisterResultSubsetCompleted;
        
        private GetRegisteredQueriesCompletedEventHandler getRegisteredQueriesCompleted;
        
        private RegisterQueryVersionCompletedEventHandler registerQueryVersionCompleted;
        
        private RegisterQueryVersionSourceCompletedEventHandler registerQueryVersionSourceCompleted;
        
        private CancelEvaluationCompletedEventHandler cancelEvaluationCompleted;
        
        private ResultSubsetGoDownPagedCompletedEventHandler resultSubsetGoDownPagedCompleted;
        
        private ResultSubsetGoUpPagedCompletedEventHandler resultSubsetGoUpPagedCompleted;
        
        private ResultSubsetTextSearchPagedCompletedEventHandler resultSubsetTextSearchPagedCompleted;
        
        private ResultSubsetOpenPagedCompletedEventHandler resultSubsetOpenPagedCompleted;
        
        private ResultSubsetTermSearchCompletedEventHandler resultSubsetTermSearchCompleted;
        
        private TextSearchResultSubsetPagedCompletedEventHandler textSearchResultSubsetPagedCompleted;
        
        private GetAllTerminologyProvidersCompletedEventHandler getAllTerminologyProvidersCompleted;
        
        private GetDefaultTerminologyProviderNameCompletedEventHandler getDefaultTerminologyProviderNameCompleted;
        
        private dummyQueryNavigationNodeCompletedEventHandler dummyQueryNavigationNodeCompletedHandler;
        
        /// <summary>
        /// isAvailableCompleted takes plain AsyncCompletedEventArgs, so its subscribers see
        /// success, cancellation or failure, not any value the service returns.
        /// </summary>
        private IsAvailableCompletedEventHandler isAvailableCompleted;
                /// <remarks/>
        public event System.ComponentModel.AsyncCompletedEventHandler CancelRegistrationCompleted {
            // Delegate.Combine appends the handler, so a handler subscribed twice runs twice per
            // completion.
            add { this.cancelRegistrationCompleted += value; }
            // Delegate.Remove drops the last occurrence of the handler and does nothing if it was
            // never added.
            remove { this.cancelRegistrationCompleted -= value; }
        }
        
        /// <remarks/>
        public event OpenQueryCompletedEventHandler OpenQueryCompleted {
            // Handlers get OpenQueryCompletedEventArgs; reading Result after a failed or cancelled
            // call throws instead of returning null.
            add { this.openQueryCompleted += value; }
            remove { this.openQueryCompleted -= value; }
        }
        
        /// <remarks/>
        public event OpenQueryPagedCompletedEventHandler OpenQueryPagedCompleted {
            // The paged form of OpenQuery; its args also cast results[0] to a DataSet after the
            // same exception check.
            add { this.openQueryPagedCompleted += value; }
            remove { this.openQueryPagedCompleted -= value; }
        }
        
        /// <remarks/>
        public event System.ComponentModel.AsyncCompletedEventHandler RegisterQueryCompleted {
            // RegisterQuery completions carry only Error, Cancelled and UserState.
            add { this.registerQueryCompleted += value; }
            remove { this.registerQueryCompleted -= value; }
        }
        
        /// <remarks/>
        public event System.ComponentModel.AsyncCompletedEventHandler RegisterQuerySourceCompleted {
            // As with RegisterQueryCompleted, no result value reaches these handlers.
            add { this.registerQuerySourceCompleted += value; }
            remove { this.registerQuerySourceCompleted -= value; }
        }
        
        /// <remarks/>
        public event TermSearchCompletedEventHandler TermSearchCompleted {
            // TermSearchCompletedEventArgs.Result yields the DataSet in results[0] once no error
            // or cancellation is pending.
            add { this.termSearchCompleted += value; }
            remove { this.termSearchCompleted -= value; }
        }
        
        /// <remarks/>
        public event TerminologyBrowserGoDownCompletedEventHandler TerminologyBrowserGoDownCompleted {
            // The browser navigation events (down, down paged, up, up paged) all hand handlers a
            // DataSet Result guarded by RaiseExceptionIfNecessary.
            add { this.terminologyBrowserGoDownCompleted += value; }
            remove { this.terminologyBrowserGoDownCompleted -= value; }
        }
        
        /// <remarks/>
        public event TerminologyBrowserGoDownPagedCompletedEventHandler TerminologyBrowserGoDownPagedCompleted {
            add { this.terminologyBrowserGoDownPagedCompleted += value; }
            remove { this.terminologyBrowserGoDownPagedCompleted -= value; }
        }
        
        /// <remarks/>
        public event TerminologyBrowserGoUpCompletedEventHandler TerminologyBrowserGoUpCompleted {
            add { this.terminologyBrowserGoUpCompleted += value; }
            remove { this.terminologyBrowserGoUpCompleted -= value; }
        }
        
        /// <remarks/>
        public event TerminologyBrowserGoUpPagedCompletedEventHandler TerminologyBrowserGoUpPagedCompleted {
            add { this.terminologyBrowserGoUpPagedCompleted += value; }
            remove { this.terminologyBrowserGoUpPagedCompleted -= value; }
        }
        
        /// <remarks/>
        public event TerminologyRelationshipGoDownCompletedEventHandler TerminologyRelationshipGoDownCompleted {
            // TerminologyRelationshipGoDownCompletedEventArgs exposes no Result, so a handler here
            // can act on Error, Cancelled and UserState but gets no typed value.
            add { this.terminologyRelationshipGoDownCompleted += value; }
            remove { this.terminologyRelationshipGoDownCompleted -= value; }
        }
        
        /// <remarks/>
        public event TextSearchCompletedEventHandler TextSearchCompleted {
            // TextSearchCompletedEventArgs and TextSearchPagedCompletedEventArgs both return a
            // DataSet from Result after the error check.
            add { this.textSearchCompleted += value; }
            remove { this.textSearchCompleted -= value; }
        }
        
        /// <remarks/>
        public event TextSearchPagedCompletedEventHandler TextSearchPagedCompleted {
            add { this.textSearchPagedCompleted += value; }
            remove { this.textSearchPagedCompleted -= value; }
        }
        
        /// <remarks/>
        public void GetDefaultTerminologyProvidersAsync(object userState) {
            // The callback is created only when the slot is empty, so repeated calls reuse one
            // delegate instead of allocating one per call.
            if ((this.GetDefaultTerminologyProvidersOperationCompleted == null)) {
                this.GetDefaultTerminologyProvidersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDefaultTerminologyProvidersOperationCompleted);
            }
            // The empty array means the operation sends no arguments. InvokeAsync returns at once,
            // and userState comes back in the completion args, so callers can tell overlapping
            // calls apart by giving each a distinct state.
            this.InvokeAsync("GetDefaultTerminologyProviders", new object[0], this.GetDefaultTerminologyProvidersOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when the call ends. The base class posts it through the AsyncOperation it created
        /// in InvokeAsync, so in a Windows Forms application it runs on the thread that started the
        /// call.
        /// </summary>
        private void OnGetDefaultTerminologyProvidersOperationCompleted(object arg) {
            // With no subscriber the outcome is dropped, including any Error, and nothing is
            // thrown.
            if ((this.GetDefaultTerminologyProvidersCompleted != null)) {
                // SendOrPostCallback passes an object, so the argument is cast back to the
                // InvokeCompletedEventArgs that InvokeAsync's completion supplies.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is the service's return array.
                // GetDefaultTerminologyProvidersCompletedEventArgs stores it but exposes no Result
                // property, so handlers see only Error, Cancelled and UserState.
                this.GetDefaultTerminologyProvidersCompleted(this, new GetDefaultTerminologyProvidersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Completion method for QueryImportLatestResultSubset; it uses the same null check and
        /// cast as OnGetDefaultTerminologyProvidersOperationCompleted.
        /// </summary>
        private void OnQueryImportLatestResultSubsetOperationCompleted(object arg) {
            // Reads the private field directly, so with no handler added the completion and any
            // error are ignored.
            if ((this.queryImportLatestResultSubsetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // invokeArgs.Results is not passed on, because plain AsyncCompletedEventArgs holds
                // only Error, Cancelled and UserState, so any value the service returns is lost
                // here.
                this.queryImportLatestResultSubsetCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
