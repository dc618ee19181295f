/*
 * Exposes the remote terminology and query-version operations of a SOAP web service to this client
 * as ordinary .NET calls. Most operations follow one shape: a blocking method packs its arguments
 * into an object array in parameter order, passes it to Invoke with the operation's name, and
 * casts the returned array, with the return value at index 0 and any out value after it. Next to
 * it, a pair of Async overloads queues the same request through InvokeAsync and returns at once.
 * Each operation lazily creates one SendOrPostCallback on first use and reuses it afterwards. When
 * the response arrives, the matching On...Completed handler unpacks the InvokeCompletedEventArgs
 * and raises that operation's Completed event, if anything subscribed.
 */
namespace TalroTor.ComposEhr.WinControls.OTSServer {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    public partial class OTSWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        /// <summary>
        /// Convenience overload that passes null as userState; that null comes back unchanged as
        /// UserState in the completion event, so a handler cannot use it to tell this call apart
        /// from others started the same way.
        /// </summary>
        public void TerminologyProviderOpenPagedAsync(string terminologyProviderName, string language, int firstRowNum, int numRows, byte termFilter) {
            // Forwards to the full overload so the callback setup and argument packing live in one
            // place.
            this.TerminologyProviderOpenPagedAsync(terminologyProviderName, language, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Starts the paged open request without blocking and returns before any response exists;
        /// the result only reaches the caller through TerminologyProviderOpenPagedCompleted.
        /// </summary>
        public void TerminologyProviderOpenPagedAsync(string terminologyProviderName, string language, int firstRowNum, int numRows, byte termFilter, object userState) {
            // The completion delegate is built on the first async call only and kept in the field,
            // so later calls reuse the same delegate instead of allocating one per request.
            if ((this.TerminologyProviderOpenPagedOperationCompleted == null)) {
                // Binds the private handler below; InvokeAsync calls it once the request finishes,
                // fails or is cancelled.
                this.TerminologyProviderOpenPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderOpenPagedOperationCompleted);
            }
            // The operation name must match a method in this proxy that carries the SOAP
            // attribute, because the protocol base class looks up the message layout by that name;
            // the array order must follow that method's parameter order, since values are matched
            // by position, not by name.
            this.InvokeAsync("TerminologyProviderOpenPaged", new object[] {
                        terminologyProviderName,
                        language,
                        firstRowNum,
                        numRows,
                        termFilter}, this.TerminologyProviderOpenPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// InvokeAsync posts this callback through the synchronization context captured when the
        /// call began, so in a Windows Forms app it runs on the thread that started the call rather
        /// than on a network thread.
        /// </summary>
        private void OnTerminologyProviderOpenPagedOperationCompleted(object arg) {
            // With no subscriber the result, or any error, is dropped here silently; nothing is
            // thrown back to the caller of the Async method.
            if ((this.TerminologyProviderOpenPagedCompleted != null)) {
                // The cast holds because InvokeAsync hands this callback its own
                // InvokeCompletedEventArgs as the argument.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results, Error, Cancelled and UserState are forwarded unchanged into the
                // operation's own event-args type, so a handler should inspect Error and Cancelled
                // before reading any result.
                this.TerminologyProviderOpenPagedCompleted(this, new TerminologyProviderOpenPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Document/literal with wrapped parameters: the request body is one element named after
        /// the operation whose child elements are the parameters by name, so renaming a parameter
        /// changes the XML the server receives; the first string is sent as the SOAPAction value.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TerminologyProviderGetConceptDetails", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderGetConceptDetails(string terminologyProviderName, string language, string referenceId) {
            // Blocks the calling thread until the whole response is read; a SOAP fault from the
            // server surfaces as a SoapException and a transport failure as a WebException,
            // neither caught here.
            object[] results = this.Invoke("TerminologyProviderGetConceptDetails", new object[] {
                        terminologyProviderName,
                        language,
                        referenceId});
            // Index 0 always holds the operation's return value; a response with no data element
            // deserializes to null, which this reference cast passes through to the caller.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Overload without userState; the completion event reports a null UserState for calls made
        /// through it.
        /// </summary>
        public void TerminologyProviderGetConceptDetailsAsync(string terminologyProviderName, string language, string referenceId) {
            // Delegates to the four-argument form so the concept-details callback is created in
            // one place only.
            this.TerminologyProviderGetConceptDetailsAsync(terminologyProviderName, language, referenceId, null);
        }
        
        /// <summary>
        /// Queues the concept-details lookup and returns immediately; the DataSet arrives later
        /// through TerminologyProviderGetConceptDetailsCompleted.
        /// </summary>
        public void TerminologyProviderGetConceptDetailsAsync(string terminologyProviderName, string language, string referenceId, object userState) {
            // Same lazy, once-only creation of the completion delegate as the other operations;
            // the field stays set for the life of the proxy.
            if ((this.TerminologyProviderGetConceptDetailsOperationCompleted == null)) {
                this.TerminologyProviderGetConceptDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderGetConceptDetailsOperationCompleted);
            }
            // Three values in the same order as the blocking method's parameters: provider name,
            // language, reference id.
            this.InvokeAsync("TerminologyProviderGetConceptDetails", new object[] {
                        terminologyProviderName,
                        language,
                        referenceId}, this.TerminologyProviderGetConceptDetailsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs on the captured synchronization context after the concept-details request
        /// completes.
        /// </summary>
        private void OnTerminologyProviderGetConceptDetailsOperationCompleted(object arg) {
            // Skips all work when nothing listens, so an error from an unobserved call goes
            // unnoticed.
            if ((this.TerminologyProviderGetConceptDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Wraps the raw results so subscribers receive the concept-details DataSet through
                // a typed event-args object.
                this.TerminologyProviderGetConceptDetailsCompleted(this, new TerminologyProviderGetConceptDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Single-argument operation; the response is an array of strings, one per language the
        /// named provider reports.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TerminologyProviderGetLanguages", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] TerminologyProviderGetLanguages(string terminologyProviderName) {
            // The array holds just the provider name, matching the single parameter by position.
            object[] results = this.Invoke("TerminologyProviderGetLanguages", new object[] {
                        terminologyProviderName});
            // An empty language list and a missing one differ here: the first yields a zero-length
            // array, the second null.
            return ((string[])(results[0]));
        }
        
        public void TerminologyProviderGetLanguagesAsync(string terminologyProviderName) {
            // Passes a null userState through to the full overload.
            this.TerminologyProviderGetLanguagesAsync(terminologyProviderName, null);
        }
        
        /// <summary>
        /// Asynchronous form of the language lookup; the string array is delivered via
        /// TerminologyProviderGetLanguagesCompleted.
        /// </summary>
        public void TerminologyProviderGetLanguagesAsync(string terminologyProviderName, object userState) {
            // Creates the callback delegate on first use only.
            if ((this.TerminologyProviderGetLanguagesOperationCompleted == null)) {
                this.TerminologyProviderGetLanguagesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderGetLanguagesOperationCompleted);
            }
            // Packs the one argument and hands over the shared callback plus the caller's
            // userState.
            this.InvokeAsync("TerminologyProviderGetLanguages", new object[] {
                        terminologyProviderName}, this.TerminologyProviderGetLanguagesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the language lookup, called through the captured context.
        /// </summary>
        private void OnTerminologyProviderGetLanguagesOperationCompleted(object arg) {
            // No subscriber means the language list is discarded.
            if ((this.TerminologyProviderGetLanguagesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results carry the string array at index 0 for the typed event args to expose.
                this.TerminologyProviderGetLanguagesCompleted(this, new TerminologyProviderGetLanguagesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Unpaged text search: the whole match set comes back in one DataSet, unlike the paged
        /// variant below that also reports a total.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TerminologyProviderTextSearch", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderTextSearch(string terminologyProviderName, string language, string searchString) {
            // Provider, language and search string, in that positional order.
            object[] results = this.Invoke("TerminologyProviderTextSearch", new object[] {
                        terminologyProviderName,
                        language,
                        searchString});
            // Returns the DataSet as deserialized; no row limit is applied on this side.
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void TerminologyProviderTextSearchAsync(string terminologyProviderName, string language, string searchString) {
            // Null userState overload of the text search.
            this.TerminologyProviderTextSearchAsync(terminologyProviderName, language, searchString, null);
        }
        
        /// <summary>
        /// Queues the unpaged text search; the DataSet arrives through
        /// TerminologyProviderTextSearchCompleted.
        /// </summary>
        public void TerminologyProviderTextSearchAsync(string terminologyProviderName, string language, string searchString, object userState) {
            // One delegate per operation, created lazily and then reused.
            if ((this.TerminologyProviderTextSearchOperationCompleted == null)) {
                this.TerminologyProviderTextSearchOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderTextSearchOperationCompleted);
            }
            // Argument order must match the blocking text search exactly.
            this.InvokeAsync("TerminologyProviderTextSearch", new object[] {
                        terminologyProviderName,
                        language,
                        searchString}, this.TerminologyProviderTextSearchOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the unpaged text search.
        /// </summary>
        private void OnTerminologyProviderTextSearchOperationCompleted(object arg) {
            // Events without subscribers are skipped, silently dropping the result.
            if ((this.TerminologyProviderTextSearchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the raw completion data to the typed args for this search.
                this.TerminologyProviderTextSearchCompleted(this, new TerminologyProviderTextSearchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Paged search: the caller picks a window with firstRowNum and numRows and a termFilter
        /// byte, and receives one page plus the full match count in totalRows.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TerminologyProviderTextSearchPaged", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderTextSearchPaged(string terminologyProviderName, string language, string searchString, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Six inputs sent by position; totalRows is an out parameter and so is not part of the
            // request.
            object[] results = this.Invoke("TerminologyProviderTextSearchPaged", new object[] {
                        terminologyProviderName,
                        language,
                        searchString,
                        firstRowNum,
                        numRows,
                        termFilter});
            // In a wrapped response, out values follow the return value, so the total sits at
            // index 1; for example, a reply holding a 25-row page of 60 matches gives results of
            // {DataSet, 60} and sets totalRows to 60.
            totalRows = ((int)(results[1]));
            // The page itself is at index 0 and is returned after the out value has been assigned.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Short overload passing null as userState.
        /// </summary>
        public void TerminologyProviderTextSearchPagedAsync(string terminologyProviderName, string language, string searchString, int firstRowNum, int numRows, byte termFilter) {
            this.TerminologyProviderTextSearchPagedAsync(terminologyProviderName, language, searchString, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Asynchronous paged search; both the page and the total reach the caller through the
        /// typed completion args, since an async call cannot fill an out parameter.
        /// </summary>
        public void TerminologyProviderTextSearchPagedAsync(string terminologyProviderName, string language, string searchString, int firstRowNum, int numRows, byte termFilter, object userState) {
            // Lazy one-time delegate creation, as for every operation here.
            if ((this.TerminologyProviderTextSearchPagedOperationCompleted == null)) {
                this.TerminologyProviderTextSearchPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderTextSearchPagedOperationCompleted);
            }
            // Same six values in the same order as the blocking paged search.
            this.InvokeAsync("TerminologyProviderTextSearchPaged", new object[] {
                        terminologyProviderName,
                        language,
                        searchString,
                        firstRowNum,
                        numRows,
                        termFilter}, this.TerminologyProviderTextSearchPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the paged search, run via the captured context.
        /// </summary>
        private void OnTerminologyProviderTextSearchPagedOperationCompleted(object arg) {
            // Nothing happens unless a handler is attached.
            if ((this.TerminologyProviderTextSearchPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results holds both the DataSet and the total, which the typed args expose to the
                // handler.
                this.TerminologyProviderTextSearchPagedCompleted(this, new TerminologyProviderTextSearchPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Operation with no return value: the response is empty, so the blocking call either
        /// returns normally or throws on a fault.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/QueryVersionSetLockedStatus", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void QueryVersionSetLockedStatus(System.Guid queryVersionId, bool locked) {
            // The result array is discarded since there is nothing to read; a bool is sent as an
            // XML boolean value.
            this.Invoke("QueryVersionSetLockedStatus", new object[] {
                        queryVersionId,
                        locked});
        }
        
        /// <summary>
        /// Null userState overload for setting the lock state.
        /// </summary>
        public void QueryVersionSetLockedStatusAsync(System.Guid queryVersionId, bool locked) {
            this.QueryVersionSetLockedStatusAsync(queryVersionId, locked, null);
        }
        
        /// <summary>
        /// Queues the lock-state change and returns before the server applies it; callers that
        /// depend on the new state must wait for QueryVersionSetLockedStatusCompleted.
        /// </summary>
        public void QueryVersionSetLockedStatusAsync(System.Guid queryVersionId, bool locked, object userState) {
            // Creates the callback once and then reuses it.
            if ((this.QueryVersionSetLockedStatusOperationCompleted == null)) {
                this.QueryVersionSetLockedStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryVersionSetLockedStatusOperationCompleted);
            }
            // The Guid and flag go in parameter order.
            this.InvokeAsync("QueryVersionSetLockedStatus", new object[] {
                        queryVersionId,
                        locked}, this.QueryVersionSetLockedStatusOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for a void operation.
        /// </summary>
        private void OnQueryVersionSetLockedStatusOperationCompleted(object arg) {
            // Without a subscriber a failed lock change passes unnoticed.
            if ((this.QueryVersionSetLockedStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Plain AsyncCompletedEventArgs is enough here because a void operation has no
                // results to carry; only error, cancellation and user state are forwarded.
                this.QueryVersionSetLockedStatusCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Returns two arrays: result-subset bindings as the return value and terminology bindings
        /// through the out parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/QueryVersionGetDefaultBindings", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlArrayAttribute("resultSubsetBindingArray")]
        public SourceSetResultSubsetBinding[] QueryVersionGetDefaultBindings(System.Guid queryVersionId, out SourceSetTerminologyBinding[] terminologyBindingArray) {
            // Only the query version id is sent; the out array is produced by the server.
            object[] results = this.Invoke("QueryVersionGetDefaultBindings", new object[] {
                        queryVersionId});
            // The out array follows the return value at index 1.
            terminologyBindingArray = ((SourceSetTerminologyBinding[])(results[1]));
            // The result-subset bindings are read from index 0.
            return ((SourceSetResultSubsetBinding[])(results[0]));
        }
        
        /// <summary>
        /// Null userState overload for fetching default bindings.
        /// </summary>
        public void QueryVersionGetDefaultBindingsAsync(System.Guid queryVersionId) {
            this.QueryVersionGetDefaultBindingsAsync(queryVersionId, null);
        }
        
        /// <summary>
        /// Asynchronous form; both arrays are delivered in the typed completion args.
        /// </summary>
        public void QueryVersionGetDefaultBindingsAsync(System.Guid queryVersionId, object userState) {
            // One-time lazy creation of the completion delegate.
            if ((this.QueryVersionGetDefaultBindingsOperationCompleted == null)) {
                this.QueryVersionGetDefaultBindingsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryVersionGetDefaultBindingsOperationCompleted);
            }
            // Single argument, packed alone in the array.
            this.InvokeAsync("QueryVersionGetDefaultBindings", new object[] {
                        queryVersionId}, this.QueryVersionGetDefaultBindingsOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the default-bindings fetch.
        /// </summary>
        private void OnQueryVersionGetDefaultBindingsOperationCompleted(object arg) {
            if ((this.QueryVersionGetDefaultBindingsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results carries both arrays to the typed event args.
                this.QueryVersionGetDefaultBindingsCompleted(this, new QueryVersionGetDefaultBindingsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Sends an evaluation request with bindings and an evaluation id chosen by the caller;
        /// nothing is returned, so any output must be fetched by other calls.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/QueryVersionEvaluate", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void QueryVersionEvaluate(System.Guid queryVersionId, CacheMode cacheMode, SourceSetResultSubsetBinding[] resultSubsetBindingList, SourceSetTerminologyBinding[] terminologyBindingList, string evaluationId) {
            // Five values by position; the CacheMode enum is serialized by member name, so
            // renaming an enum member changes what the server receives.
            this.Invoke("QueryVersionEvaluate", new object[] {
                        queryVersionId,
                        cacheMode,
                        resultSubsetBindingList,
                        terminologyBindingList,
                        evaluationId});
        }
        
        /// <summary>
        /// Null userState overload of the evaluation request.
        /// </summary>
        public void QueryVersionEvaluateAsync(System.Guid queryVersionId, CacheMode cacheMode, SourceSetResultSubsetBinding[] resultSubsetBindingList, SourceSetTerminologyBinding[] terminologyBindingList, string evaluationId) {
            this.QueryVersionEvaluateAsync(queryVersionId, cacheMode, resultSubsetBindingList, terminologyBindingList, evaluationId, null);
        }
        
        /// <summary>
        /// Queues the evaluation; completion is signalled through QueryVersionEvaluateCompleted
        /// with no result payload.
        /// </summary>
        public void QueryVersionEvaluateAsync(System.Guid queryVersionId, CacheMode cacheMode, SourceSetResultSubsetBinding[] resultSubsetBindingList, SourceSetTerminologyBinding[] terminologyBindingList, string evaluationId, object userState) {
            // Delegate created lazily on first use.
            if ((this.QueryVersionEvaluateOperationCompleted == null)) {
                this.QueryVersionEvaluateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryVersionEvaluateOperationCompleted);
            }
            // Same five arguments in the same order as the blocking form.
            this.InvokeAsync("QueryVersionEvaluate", new object[] {
                        queryVersionId,
                        cacheMode,
                        resultSubsetBindingList,
                        terminologyBindingList,
                        evaluationId}, this.QueryVersionEvaluateOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the evaluation request.
        /// </summary>
        private void OnQueryVersionEvaluateOperationCompleted(object arg) {
            // An evaluation failure is lost if nobody subscribes.
            if ((this.QueryVersionEvaluateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Void operation, so only error, cancellation and user state are passed on.
                this.QueryVersionEvaluateCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Paged walk from a node of a query version, taking a node reference plus the paging
        /// window and filter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/QueryVersionGoDownPaged", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryVersionGoDownPaged(System.Guid queryVersionId, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Five inputs by position; totalRows stays out of the request.
            object[] results = this.Invoke("QueryVersionGoDownPaged", new object[] {
                        queryVersionId,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter});
            // Total count read from index 1, after the page at index 0.
            totalRows = ((int)(results[1]));
            // Returns the requested page of rows.
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void QueryVersionGoDownPagedAsync(System.Guid queryVersionId, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter) {
            // Null userState overload.
            this.QueryVersionGoDownPagedAsync(queryVersionId, queryNodeId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Asynchronous form; page and total both arrive in
        /// QueryVersionGoDownPagedCompletedEventArgs.
        /// </summary>
        public void QueryVersionGoDownPagedAsync(System.Guid queryVersionId, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, object userState) {
            // Lazily created, then reused.
            if ((this.QueryVersionGoDownPagedOperationCompleted == null)) {
                this.QueryVersionGoDownPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryVersionGoDownPagedOperationCompleted);
            }
            // Argument order matches the blocking method.
            this.InvokeAsync("QueryVersionGoDownPaged", new object[] {
                        queryVersionId,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.QueryVersionGoDownPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the downward paged walk.
        /// </summary>
        private void OnQueryVersionGoDownPagedOperationCompleted(object arg) {
            if ((this.QueryVersionGoDownPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards both results to the typed args.
                this.QueryVersionGoDownPagedCompleted(this, new QueryVersionGoDownPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Same shape as the downward walk but for the other direction, again with paging and a
        /// total count.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/QueryVersionGoUpPaged", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryVersionGoUpPaged(System.Guid queryVersionId, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Five positional inputs, identical in layout to the downward walk.
            object[] results = this.Invoke("QueryVersionGoUpPaged", new object[] {
                        queryVersionId,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter});
            // Index 1 holds the total count.
            totalRows = ((int)(results[1]));
            // Index 0 holds the page.
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void QueryVersionGoUpPagedAsync(System.Guid queryVersionId, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter) {
            // Null userState overload.
            this.QueryVersionGoUpPagedAsync(queryVersionId, queryNodeId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Asynchronous upward walk; results reach the caller only via its completion event.
        /// </summary>
        public void QueryVersionGoUpPagedAsync(System.Guid queryVersionId, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, object userState) {
            // Delegate created on first call.
            if ((this.QueryVersionGoUpPagedOperationCompleted == null)) {
                this.QueryVersionGoUpPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryVersionGoUpPagedOperationCompleted);
            }
            // Same argument order as the blocking form.
            this.InvokeAsync("QueryVersionGoUpPaged", new object[] {
                        queryVersionId,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.QueryVersionGoUpPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the upward walk.
        /// </summary>
        private void OnQueryVersionGoUpPagedOperationCompleted(object arg) {
            if ((this.QueryVersionGoUpPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards results, error, cancellation and state unchanged.
                this.QueryVersionGoUpPagedCompleted(this, new QueryVersionGoUpPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Opens a query version at its top level, one page at a time, reporting the full row
        /// count.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/QueryVersionOpenPaged", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryVersionOpenPaged(System.Guid queryVersionId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Four inputs; no node reference is sent for this operation.
            object[] results = this.Invoke("QueryVersionOpenPaged", new object[] {
                        queryVersionId,
                        firstRowNum,
                        numRows,
                        termFilter});
            // Total row count from index 1.
            totalRows = ((int)(results[1]));
            // The page DataSet from index 0.
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void QueryVersionOpenPagedAsync(System.Guid queryVersionId, int firstRowNum, int numRows, byte termFilter) {
            // Null userState overload.
            this.QueryVersionOpenPagedAsync(queryVersionId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Asynchronous open; the page and total come through QueryVersionOpenPagedCompleted.
        /// </summary>
        public void QueryVersionOpenPagedAsync(System.Guid queryVersionId, int firstRowNum, int numRows, byte termFilter, object userState) {
            // Lazy one-time delegate creation.
            if ((this.QueryVersionOpenPagedOperationCompleted == null)) {
                this.QueryVersionOpenPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryVersionOpenPagedOperationCompleted);
            }
            // Arguments in the blocking method's order.
            this.InvokeAsync("QueryVersionOpenPaged", new object[] {
                        queryVersionId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.QueryVersionOpenPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the paged open.
        /// </summary>
        private void OnQueryVersionOpenPagedOperationCompleted(object arg) {
            if ((this.QueryVersionOpenPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Hands the raw results to the typed event args.
                this.QueryVersionOpenPagedCompleted(this, new QueryVersionOpenPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Paged text search scoped to one query version instead of a terminology provider.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/QueryVersionTextSearchPaged", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryVersionTextSearchPaged(System.Guid queryVersionId, string searchString, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Five positional inputs, with the search string second.
            object[] results = this.Invoke("QueryVersionTextSearchPaged", new object[] {
                        queryVersionId,
                        searchString,
                        firstRowNum,
                        numRows,
                        termFilter});
            // Total matches from index 1.
            totalRows = ((int)(results[1]));
            // The page of matches from index 0.
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void QueryVersionTextSearchPagedAsync(System.Guid queryVersionId, string searchString, int firstRowNum, int numRows, byte termFilter) {
            // Null userState overload.
            this.QueryVersionTextSearchPagedAsync(queryVersionId, searchString, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Asynchronous paged search within a query version.
        /// </summary>
        public void QueryVersionTextSearchPagedAsync(System.Guid queryVersionId, string searchString, int firstRowNum, int numRows, byte termFilter, object userState) {
            // Delegate created only once.
            if ((this.QueryVersionTextSearchPagedOperationCompleted == null)) {
                this.QueryVersionTextSearchPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryVersionTextSearchPagedOperationCompleted);
            }
            // Same order as the blocking form.
            this.InvokeAsync("QueryVersionTextSearchPaged", new object[] {
                        queryVersionId,
                        searchString,
                        firstRowNum,
                        numRows,
                        termFilter}, this.QueryVersionTextSearchPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the version-scoped paged search.
        /// </summary>
        private void OnQueryVersionTextSearchPagedOperationCompleted(object arg) {
            if ((this.QueryVersionTextSearchPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards results and status to the typed args.
                this.QueryVersionTextSearchPagedCompleted(this, new QueryVersionTextSearchPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Unpaged lookup by term id within a query version, returning a DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/QueryVersionTermSearch", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryVersionTermSearch(System.Guid queryVersionId, string termId) {
            // Two inputs by position: version id, then term id.
            object[] results = this.Invoke("QueryVersionTermSearch", new object[] {
                        queryVersionId,
                        termId});
            // Index 0 holds the DataSet, null if the response carried none.
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void QueryVersionTermSearchAsync(System.Guid queryVersionId, string termId) {
            // Null userState overload.
            this.QueryVersionTermSearchAsync(queryVersionId, termId, null);
        }
        
        /// <summary>
        /// Asynchronous term lookup, delivered via QueryVersionTermSearchCompleted.
        /// </summary>
        public void QueryVersionTermSearchAsync(System.Guid queryVersionId, string termId, object userState) {
            // Lazy, once-only delegate creation.
            if ((this.QueryVersionTermSearchOperationCompleted == null)) {
                this.QueryVersionTermSearchOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryVersionTermSearchOperationCompleted);
            }
            // Arguments in the same order as the blocking form.
            this.InvokeAsync("QueryVersionTermSearch", new object[] {
                        queryVersionId,
                        termId}, this.QueryVersionTermSearchOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the term lookup.
        /// </summary>
        private void OnQueryVersionTermSearchOperationCompleted(object arg) {
            if ((this.QueryVersionTermSearchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Passes the results on to the typed event args.
                this.QueryVersionTermSearchCompleted(this, new QueryVersionTermSearchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The parameter here is spelled QueryVersionId with a capital Q, unlike the other
        /// operations; in a wrapped literal message that name becomes the element name, so changing
        /// its case changes the request XML.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/QueryVersionGetSource", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string QueryVersionGetSource(System.Guid QueryVersionId) {
            // The single Guid is the only input.
            object[] results = this.Invoke("QueryVersionGetSource", new object[] {
                        QueryVersionId});
            // Returns the string at index 0 as sent, with no further parsing.
            return ((string)(results[0]));
        }
        
        public void QueryVersionGetSourceAsync(System.Guid QueryVersionId) {
            // Null userState overload, keeping the capitalised parameter name.
            this.QueryVersionGetSourceAsync(QueryVersionId, null);
        }
        
        /// <summary>
        /// Asynchronous fetch of the source string.
        /// </summary>
        public void QueryVersionGetSourceAsync(System.Guid QueryVersionId, object userState) {
            // Delegate created on first use.
            if ((this.QueryVersionGetSourceOperationCompleted == null)) {
                this.QueryVersionGetSourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryVersionGetSourceOperationCompleted);
            }
            // Packs the single Guid with the shared callback and caller state.
            this.InvokeAsync("QueryVersionGetSource", new object[] {
                        QueryVersionId}, this.QueryVersionGetSourceOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the source fetch.
        /// </summary>
        private void OnQueryVersionGetSourceOperationCompleted(object arg) {
            if ((this.QueryVersionGetSourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards the string result inside the typed args.
                this.QueryVersionGetSourceCompleted(this, new QueryVersionGetSourceCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes no inputs and returns the terminology names along with a default name through the
        /// out parameter.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/GetTerminologies", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] GetTerminologies(out string defaultTerminology) {
            // An empty argument array because the operation has no input parameters.
            object[] results = this.Invoke("GetTerminologies", new object[0]);
            // The default name comes from index 1 and may be null if the server omits it.
            defaultTerminology = ((string)(results[1]));
            // The list of names from index 0.
            return ((string[])(results[0]));
        }
        
        public void GetTerminologiesAsync() {
            // Null userState overload for the terminology list.
            this.GetTerminologiesAsync(null);
        }
        
        /// <summary>
        /// Asynchronous list fetch; both the list and the default name come in
        /// GetTerminologiesCompletedEventArgs.
        /// </summary>
        public void GetTerminologiesAsync(object userState) {
            // Lazy, once-only delegate creation.
            if ((this.GetTerminologiesOperationCompleted == null)) {
                this.GetTerminologiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetTerminologiesOperationCompleted);
            }
            // Sends an empty argument array, as in the blocking form.
            this.InvokeAsync("GetTerminologies", new object[0], this.GetTerminologiesOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion handler for the terminology list.
        /// </summary>
        private void OnGetTerminologiesOperationCompleted(object arg) {
            if ((this.GetTerminologiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Forwards results, error, cancellation and state.
                this.GetTerminologiesCompleted(this, new GetTerminologiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes no inputs and returns an array of provider descriptions.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/GetDefaultTerminologyProviders", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TerminologyProviderDescription[] GetDefaultTerminologyProviders() {
            // Empty argument array, as the operation takes no parameters.
            object[] results = this.Invoke("GetDefaultTerminologyProviders", new object[0]);
            // The description array from index 0.
            return ((TerminologyProviderDescription[])(results[0]));
        }
        
        public void GetDefaultTerminologyProvidersAsync() {
            // Passes a null userState to the full asynchronous overload.
            this.GetDefaultTerminologyProvidersAsync(null);
        }
    }
}
