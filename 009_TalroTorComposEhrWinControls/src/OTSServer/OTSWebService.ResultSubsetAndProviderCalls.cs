/*
 * Client-side calls for a SOAP terminology service: queries against a result subset identified by
 * a Guid, and navigation through a named provider's hierarchy and relationships, each returning a
 * DataSet. Each blocking form passes its arguments to the base class's Invoke and unpacks the
 * returned object array; the paged forms also read an int out value from the array's second slot.
 * Each non-blocking form hands the same argument array to InvokeAsync along with a
 * SendOrPostCallback that is created on first use and kept in a field for that operation. When the
 * reply arrives, the matching private completion method unpacks InvokeCompletedEventArgs and
 * raises that operation's handler with a typed event-args object. A caller must therefore attach
 * the handler before starting the call, or the result and any error are lost.
 */
namespace TalroTor.ComposEhr.WinControls.OTSServer {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;

    public partial class OTSWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// Completion callback for the ResultSubsetGoUpPaged asynchronous call. InvokeAsync posts
        /// it through the synchronization context that was current when the call started, so when
        /// the call is started from a Windows Forms UI thread the handler can update controls
        /// directly.
        /// </summary>
        private void OnResultSubsetGoUpPagedOperationCompleted(object arg) {
            // With no handler attached, the reply is dropped without notice, and so is any
            // failure, because nothing else here reports Error.
            if ((this.resultSubsetGoUpPagedCompleted != null)) {
                // InvokeAsync passes an InvokeCompletedEventArgs as the callback's state object,
                // so this cast matches what the base class delivers. Any other argument would
                // throw InvalidCastException.
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                // Results is the raw reply array, passed on whole so that the typed event-args
                // class can pick out its values. Error, Cancelled and UserState are forwarded
                // unchanged, so the handler can tell a failed, cancelled or particular call apart.
                this.resultSubsetGoUpPagedCompleted(this, new ResultSubsetGoUpPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// The SOAP action and the two namespaces must match the service contract exactly. With
        /// Literal use and Wrapped style, the arguments travel as child elements named after the
        /// parameters, inside a wrapper element named after the operation, so renaming a parameter
        /// changes the request on the wire.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/ResultSubsetTextSearchPaged", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ResultSubsetTextSearchPaged(System.Guid resultSubsetId, string searchString, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Invoke blocks until the reply is read and throws a SoapException on a server fault.
            // The string names the proxy method whose attribute and signature drive serialization,
            // and the array is bound to that method's parameters by position, so name and order
            // must both stay in step with the signature.
            object[] results = this.Invoke("ResultSubsetTextSearchPaged", new object[] {
                        resultSubsetId,
                        searchString,
                        firstRowNum,
                        numRows,
                        termFilter});
            // The reply array puts the return value first and out values after it, so slot 1 is
            // the row count. A reply of {dataSet, 230} sets totalRows to 230.
            totalRows = ((int)(results[1]));
            // No paging arithmetic happens on the client. firstRowNum and numRows reach the server
            // exactly as passed, and the returned DataSet is whatever the server put in slot 0.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Overload that starts the call with a null userState, so the completion args carry no
        /// caller token to tell overlapping calls apart.
        /// </summary>
        public void ResultSubsetTextSearchPagedAsync(System.Guid resultSubsetId, string searchString, int firstRowNum, int numRows, byte termFilter) {
            this.ResultSubsetTextSearchPagedAsync(resultSubsetId, searchString, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Starts the text search without blocking. The outcome comes back through the completion
        /// handler rather than a return value, and the out row count is not lost: it travels inside
        /// the reply array that the completion method passes to the event args.
        /// </summary>
        public void ResultSubsetTextSearchPagedAsync(System.Guid resultSubsetId, string searchString, int firstRowNum, int numRows, byte termFilter, object userState) {
            // The callback is created once and stored, so later calls reuse the same delegate
            // instead of allocating one per call.
            if ((this.ResultSubsetTextSearchPagedOperationCompleted == null)) {
                this.ResultSubsetTextSearchPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnResultSubsetTextSearchPagedOperationCompleted);
            }
            // Argument order is the same as in the blocking call. userState comes back unchanged
            // in the completion args, and it is the object that CancelAsync takes to cancel this
            // particular call.
            this.InvokeAsync("ResultSubsetTextSearchPaged", new object[] {
                        resultSubsetId,
                        searchString,
                        firstRowNum,
                        numRows,
                        termFilter}, this.ResultSubsetTextSearchPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs after the text search completes. The event args built here get the whole reply
        /// array, including the row count that the blocking form returns through its out parameter.
        /// </summary>
        private void OnResultSubsetTextSearchPagedOperationCompleted(object arg) {
            // A missing handler means the finished search, successful or failed, is ignored.
            if ((this.resultSubsetTextSearchPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.resultSubsetTextSearchPagedCompleted(this, new ResultSubsetTextSearchPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Paged read over a result subset without search text. Its shape is that of
        /// ResultSubsetTextSearchPaged without searchString, under its own SOAP action.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/ResultSubsetOpenPaged", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ResultSubsetOpenPaged(System.Guid resultSubsetId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // The four arguments are, in parameter order: subset id, first row, row count and
            // filter byte. The filter byte is passed through untouched, so its meaning is set
            // entirely by the server.
            object[] results = this.Invoke("ResultSubsetOpenPaged", new object[] {
                        resultSubsetId,
                        firstRowNum,
                        numRows,
                        termFilter});
            // Same reply layout as the other paged calls: {dataSet, n} gives totalRows n.
            totalRows = ((int)(results[1]));
            // The DataSet cast assumes the reply's first element deserialized to a DataSet, which
            // the method's declared return type tells the serializer to produce.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the paged read with a null userState.
        /// </summary>
        public void ResultSubsetOpenPagedAsync(System.Guid resultSubsetId, int firstRowNum, int numRows, byte termFilter) {
            this.ResultSubsetOpenPagedAsync(resultSubsetId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Non-blocking paged read. The caller gets the page and the total through
        /// ResultSubsetOpenPagedCompletedEventArgs rather than through a return value and an out
        /// parameter.
        /// </summary>
        public void ResultSubsetOpenPagedAsync(System.Guid resultSubsetId, int firstRowNum, int numRows, byte termFilter, object userState) {
            // The delegate is created lazily on the first asynchronous call and then kept for
            // every later call of this operation.
            if ((this.ResultSubsetOpenPagedOperationCompleted == null)) {
                this.ResultSubsetOpenPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnResultSubsetOpenPagedOperationCompleted);
            }
            // The argument array must list the same values in the same order as the blocking
            // ResultSubsetOpenPaged, because both are serialized against that method's signature.
            this.InvokeAsync("ResultSubsetOpenPaged", new object[] {
                        resultSubsetId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.ResultSubsetOpenPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the finished paged read to the subscribed handler, passing on the reply array,
        /// error, cancel flag and caller token.
        /// </summary>
        private void OnResultSubsetOpenPagedOperationCompleted(object arg) {
            if ((this.resultSubsetOpenPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.resultSubsetOpenPagedCompleted(this, new ResultSubsetOpenPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Looks up a single term within a subset. There is no row window and no out value, so only
        /// slot 0 of the reply is read.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/ResultSubsetTermSearch", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ResultSubsetTermSearch(System.Guid resultSubsetId, string termId) {
            // termId gets no client-side check; whatever is passed, including null, goes straight
            // to the serializer.
            object[] results = this.Invoke("ResultSubsetTermSearch", new object[] {
                        resultSubsetId,
                        termId});
            // The reply array holds just the return value because this operation has no out
            // parameters.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the term lookup with no caller token.
        /// </summary>
        public void ResultSubsetTermSearchAsync(System.Guid resultSubsetId, string termId) {
            this.ResultSubsetTermSearchAsync(resultSubsetId, termId, null);
        }
        
        /// <summary>
        /// Non-blocking term lookup. The result arrives through
        /// OnResultSubsetTermSearchOperationCompleted on the context that was current when the call
        /// started.
        /// </summary>
        public void ResultSubsetTermSearchAsync(System.Guid resultSubsetId, string termId, object userState) {
            if ((this.ResultSubsetTermSearchOperationCompleted == null)) {
                this.ResultSubsetTermSearchOperationCompleted = new System.Threading.SendOrPostCallback(this.OnResultSubsetTermSearchOperationCompleted);
            }
            // Two arguments, in the same order as the blocking ResultSubsetTermSearch.
            this.InvokeAsync("ResultSubsetTermSearch", new object[] {
                        resultSubsetId,
                        termId}, this.ResultSubsetTermSearchOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the term lookup outcome only when a handler is attached; otherwise the reply
        /// and any error are discarded.
        /// </summary>
        private void OnResultSubsetTermSearchOperationCompleted(object arg) {
            if ((this.resultSubsetTermSearchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.resultSubsetTermSearchCompleted(this, new ResultSubsetTermSearchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Takes the same parameters as ResultSubsetTextSearchPaged but under a different SOAP
        /// action, so the server treats the two as separate operations even though their requests
        /// look alike.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/TextSearchResultSubsetPaged", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TextSearchResultSubsetPaged(System.Guid resultSubsetId, string searchString, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // This string must stay equal to the method name below, since Invoke uses it to find
            // the attribute and parameter list that describe the request.
            object[] results = this.Invoke("TextSearchResultSubsetPaged", new object[] {
                        resultSubsetId,
                        searchString,
                        firstRowNum,
                        numRows,
                        termFilter});
            // The row count comes from slot 1. For a reply of {dataSet, 0}, totalRows is 0 and the
            // DataSet is still returned as received.
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the search with a null userState.
        /// </summary>
        public void TextSearchResultSubsetPagedAsync(System.Guid resultSubsetId, string searchString, int firstRowNum, int numRows, byte termFilter) {
            this.TextSearchResultSubsetPagedAsync(resultSubsetId, searchString, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Non-blocking form of TextSearchResultSubsetPaged. The page and the count come back
        /// together in TextSearchResultSubsetPagedCompletedEventArgs.
        /// </summary>
        public void TextSearchResultSubsetPagedAsync(System.Guid resultSubsetId, string searchString, int firstRowNum, int numRows, byte termFilter, object userState) {
            // One delegate per operation, created on first use and reused after that.
            if ((this.TextSearchResultSubsetPagedOperationCompleted == null)) {
                this.TextSearchResultSubsetPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTextSearchResultSubsetPagedOperationCompleted);
            }
            // Five arguments, in the blocking method's parameter order.
            this.InvokeAsync("TextSearchResultSubsetPaged", new object[] {
                        resultSubsetId,
                        searchString,
                        firstRowNum,
                        numRows,
                        termFilter}, this.TextSearchResultSubsetPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion relay for TextSearchResultSubsetPaged. It wraps the raw reply for the typed
        /// event args so the handler can read both values.
        /// </summary>
        private void OnTextSearchResultSubsetPagedOperationCompleted(object arg) {
            if ((this.textSearchResultSubsetPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.textSearchResultSubsetPagedCompleted(this, new TextSearchResultSubsetPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// First of the provider navigation calls. It names a position by provider name, language
        /// and an OTSNodeRef, and returns one DataSet without paging.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/TerminologyProviderGoDown", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderGoDown(string terminologyProviderName, string language, OTSNodeRef queryNodeId) {
            // queryNodeId is serialized by XmlSerializer as a nested element inside the request
            // wrapper, next to the two strings.
            object[] results = this.Invoke("TerminologyProviderGoDown", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId});
            // There are no out parameters, so the DataSet in slot 0 is the whole result.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the navigation call with a null userState.
        /// </summary>
        public void TerminologyProviderGoDownAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId) {
            this.TerminologyProviderGoDownAsync(terminologyProviderName, language, queryNodeId, null);
        }
        
        /// <summary>
        /// Non-blocking downward navigation. The result reaches the caller only through
        /// TerminologyProviderGoDownCompleted.
        /// </summary>
        public void TerminologyProviderGoDownAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, object userState) {
            // The callback field is filled on the first call and reused by later ones.
            if ((this.TerminologyProviderGoDownOperationCompleted == null)) {
                this.TerminologyProviderGoDownOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderGoDownOperationCompleted);
            }
            // Three arguments, in the blocking method's order: provider name, language, node
            // reference.
            this.InvokeAsync("TerminologyProviderGoDown", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId}, this.TerminologyProviderGoDownOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the downward navigation result, dropping it when no handler is attached.
        /// </summary>
        private void OnTerminologyProviderGoDownOperationCompleted(object arg) {
            if ((this.TerminologyProviderGoDownCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TerminologyProviderGoDownCompleted(this, new TerminologyProviderGoDownCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Paged form of TerminologyProviderGoDown. It adds the row window and filter byte after
        /// queryNodeId and returns the total through totalRows.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/TerminologyProviderGoDownPaged", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderGoDownPaged(string terminologyProviderName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Six arguments, in parameter order. Inserting a parameter into the signature means
            // inserting its value into this array at the same position.
            object[] results = this.Invoke("TerminologyProviderGoDownPaged", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter});
            // Slot 1 carries the out count. A reply of {dataSet, 12} sets totalRows to 12.
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the paged navigation with no caller token.
        /// </summary>
        public void TerminologyProviderGoDownPagedAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter) {
            this.TerminologyProviderGoDownPagedAsync(terminologyProviderName, language, queryNodeId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Non-blocking paged navigation. The count travels in the reply array given to
        /// TerminologyProviderGoDownPagedCompletedEventArgs.
        /// </summary>
        public void TerminologyProviderGoDownPagedAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, object userState) {
            if ((this.TerminologyProviderGoDownPagedOperationCompleted == null)) {
                this.TerminologyProviderGoDownPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderGoDownPagedOperationCompleted);
            }
            // Same six values in the same order as the blocking call, followed by the shared
            // callback and the caller token.
            this.InvokeAsync("TerminologyProviderGoDownPaged", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.TerminologyProviderGoDownPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the paged downward navigation outcome, including failures reported through Error.
        /// </summary>
        private void OnTerminologyProviderGoDownPagedOperationCompleted(object arg) {
            if ((this.TerminologyProviderGoDownPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TerminologyProviderGoDownPagedCompleted(this, new TerminologyProviderGoDownPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        /// <summary>
        /// Upward navigation from a node, with the same three inputs as TerminologyProviderGoDown
        /// but a different SOAP action.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/TerminologyProviderGoUp", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderGoUp(string terminologyProviderName, string language, OTSNodeRef queryNodeId) {
            // Three arguments in parameter order, serialized against this method's signature.
            object[] results = this.Invoke("TerminologyProviderGoUp", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId});
            // Only the return value comes back, so slot 0 is read and cast.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts upward navigation with a null userState.
        /// </summary>
        public void TerminologyProviderGoUpAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId) {
            this.TerminologyProviderGoUpAsync(terminologyProviderName, language, queryNodeId, null);
        }
        
        /// <summary>
        /// Non-blocking upward navigation, reported through TerminologyProviderGoUpCompleted.
        /// </summary>
        public void TerminologyProviderGoUpAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, object userState) {
            // The delegate is created lazily and then kept for later calls.
            if ((this.TerminologyProviderGoUpOperationCompleted == null)) {
                this.TerminologyProviderGoUpOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderGoUpOperationCompleted);
            }
            this.InvokeAsync("TerminologyProviderGoUp", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId}, this.TerminologyProviderGoUpOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the upward navigation result when a handler exists; otherwise the result is
        /// discarded.
        /// </summary>
        private void OnTerminologyProviderGoUpOperationCompleted(object arg) {
            if ((this.TerminologyProviderGoUpCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TerminologyProviderGoUpCompleted(this, new TerminologyProviderGoUpCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Paged upward navigation. The row window and filter byte follow queryNodeId, and the
        /// total comes back through totalRows.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/TerminologyProviderGoUpPaged", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderGoUpPaged(string terminologyProviderName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Six arguments, in the signature's order.
            object[] results = this.Invoke("TerminologyProviderGoUpPaged", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter});
            // Slot 1 is the out count, read before the DataSet cast so the out parameter is set by
            // the time the method returns.
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts paged upward navigation with no caller token.
        /// </summary>
        public void TerminologyProviderGoUpPagedAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter) {
            this.TerminologyProviderGoUpPagedAsync(terminologyProviderName, language, queryNodeId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Non-blocking paged upward navigation. The page and the count arrive together in the
        /// completion args.
        /// </summary>
        public void TerminologyProviderGoUpPagedAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, object userState) {
            if ((this.TerminologyProviderGoUpPagedOperationCompleted == null)) {
                this.TerminologyProviderGoUpPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderGoUpPagedOperationCompleted);
            }
            // Same order as the blocking TerminologyProviderGoUpPaged.
            this.InvokeAsync("TerminologyProviderGoUpPaged", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.TerminologyProviderGoUpPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the paged upward navigation result, error, cancel flag and caller token to the
        /// handler.
        /// </summary>
        private void OnTerminologyProviderGoUpPagedOperationCompleted(object arg) {
            if ((this.TerminologyProviderGoUpPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TerminologyProviderGoUpPagedCompleted(this, new TerminologyProviderGoUpPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Downward navigation restricted by a relationship. relationshipId follows queryNodeId,
        /// and the call returns one DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/TerminologyProviderRelationshipGoDown", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderRelationshipGoDown(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId) {
            // Four arguments. relationshipId is sent as a string with no client-side check.
            object[] results = this.Invoke("TerminologyProviderRelationshipGoDown", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        relationshipId});
            // No out parameters, so only slot 0 of the reply is used.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the relationship navigation with a null userState.
        /// </summary>
        public void TerminologyProviderRelationshipGoDownAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId) {
            this.TerminologyProviderRelationshipGoDownAsync(terminologyProviderName, language, queryNodeId, relationshipId, null);
        }
        
        /// <summary>
        /// Non-blocking form, reported through TerminologyProviderRelationshipGoDownCompleted.
        /// </summary>
        public void TerminologyProviderRelationshipGoDownAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId, object userState) {
            // The callback is created on first use and reused after that.
            if ((this.TerminologyProviderRelationshipGoDownOperationCompleted == null)) {
                this.TerminologyProviderRelationshipGoDownOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderRelationshipGoDownOperationCompleted);
            }
            // Four arguments, in the blocking method's order.
            this.InvokeAsync("TerminologyProviderRelationshipGoDown", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        relationshipId}, this.TerminologyProviderRelationshipGoDownOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the relationship navigation result when a handler is attached.
        /// </summary>
        private void OnTerminologyProviderRelationshipGoDownOperationCompleted(object arg) {
            if ((this.TerminologyProviderRelationshipGoDownCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TerminologyProviderRelationshipGoDownCompleted(this, new TerminologyProviderRelationshipGoDownCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Paged relationship navigation downward. It has the most parameters in this group, with
        /// the row window and filter byte coming after relationshipId.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/TerminologyProviderRelationshipGoDownPaged", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderRelationshipGoDownPaged(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Seven arguments, in parameter order. A slip in position here would send values under
            // the wrong element names.
            object[] results = this.Invoke("TerminologyProviderRelationshipGoDownPaged", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        relationshipId,
                        firstRowNum,
                        numRows,
                        termFilter});
            // Slot 1 holds the out count. A reply of {dataSet, 7} sets totalRows to 7.
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts paged relationship navigation with no caller token.
        /// </summary>
        public void TerminologyProviderRelationshipGoDownPagedAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId, int firstRowNum, int numRows, byte termFilter) {
            this.TerminologyProviderRelationshipGoDownPagedAsync(terminologyProviderName, language, queryNodeId, relationshipId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Non-blocking paged relationship navigation. The count is inside the reply array passed
        /// to the completion args.
        /// </summary>
        public void TerminologyProviderRelationshipGoDownPagedAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId, int firstRowNum, int numRows, byte termFilter, object userState) {
            if ((this.TerminologyProviderRelationshipGoDownPagedOperationCompleted == null)) {
                this.TerminologyProviderRelationshipGoDownPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderRelationshipGoDownPagedOperationCompleted);
            }
            // Same seven values as the blocking call, then the shared callback and userState.
            this.InvokeAsync("TerminologyProviderRelationshipGoDownPaged", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        relationshipId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.TerminologyProviderRelationshipGoDownPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Forwards the paged relationship result, including a cancelled or failed outcome, to the
        /// subscribed handler.
        /// </summary>
        private void OnTerminologyProviderRelationshipGoDownPagedOperationCompleted(object arg) {
            if ((this.TerminologyProviderRelationshipGoDownPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TerminologyProviderRelationshipGoDownPagedCompleted(this, new TerminologyProviderRelationshipGoDownPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Upward counterpart of TerminologyProviderRelationshipGoDown, with the same four inputs
        /// under its own SOAP action.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/TerminologyProviderRelationshipGoUp", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderRelationshipGoUp(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId) {
            // Four arguments, in the signature's order.
            object[] results = this.Invoke("TerminologyProviderRelationshipGoUp", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        relationshipId});
            // Only the DataSet comes back, in slot 0.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts upward relationship navigation with a null userState.
        /// </summary>
        public void TerminologyProviderRelationshipGoUpAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId) {
            this.TerminologyProviderRelationshipGoUpAsync(terminologyProviderName, language, queryNodeId, relationshipId, null);
        }
        
        /// <summary>
        /// Non-blocking upward relationship navigation, reported through
        /// TerminologyProviderRelationshipGoUpCompleted.
        /// </summary>
        public void TerminologyProviderRelationshipGoUpAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId, object userState) {
            // The delegate is stored after its first creation.
            if ((this.TerminologyProviderRelationshipGoUpOperationCompleted == null)) {
                this.TerminologyProviderRelationshipGoUpOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderRelationshipGoUpOperationCompleted);
            }
            this.InvokeAsync("TerminologyProviderRelationshipGoUp", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        relationshipId}, this.TerminologyProviderRelationshipGoUpOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the upward relationship result, or drops it when no handler is attached.
        /// </summary>
        private void OnTerminologyProviderRelationshipGoUpOperationCompleted(object arg) {
            if ((this.TerminologyProviderRelationshipGoUpCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TerminologyProviderRelationshipGoUpCompleted(this, new TerminologyProviderRelationshipGoUpCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Paged upward relationship navigation, with the same parameter layout as the downward
        /// paged form.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/TerminologyProviderRelationshipGoUpPaged", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderRelationshipGoUpPaged(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Seven arguments, in parameter order.
            object[] results = this.Invoke("TerminologyProviderRelationshipGoUpPaged", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        relationshipId,
                        firstRowNum,
                        numRows,
                        termFilter});
            // Slot 1 is the out count, following the same layout as every paged call here.
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the call with no caller token.
        /// </summary>
        public void TerminologyProviderRelationshipGoUpPagedAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId, int firstRowNum, int numRows, byte termFilter) {
            this.TerminologyProviderRelationshipGoUpPagedAsync(terminologyProviderName, language, queryNodeId, relationshipId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <summary>
        /// Non-blocking form. The page and the total reach the handler through
        /// TerminologyProviderRelationshipGoUpPagedCompletedEventArgs.
        /// </summary>
        public void TerminologyProviderRelationshipGoUpPagedAsync(string terminologyProviderName, string language, OTSNodeRef queryNodeId, string relationshipId, int firstRowNum, int numRows, byte termFilter, object userState) {
            if ((this.TerminologyProviderRelationshipGoUpPagedOperationCompleted == null)) {
                this.TerminologyProviderRelationshipGoUpPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderRelationshipGoUpPagedOperationCompleted);
            }
            // Argument order matches the blocking TerminologyProviderRelationshipGoUpPaged.
            this.InvokeAsync("TerminologyProviderRelationshipGoUpPaged", new object[] {
                        terminologyProviderName,
                        language,
                        queryNodeId,
                        relationshipId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.TerminologyProviderRelationshipGoUpPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Completion relay for paged upward relationship navigation.
        /// </summary>
        private void OnTerminologyProviderRelationshipGoUpPagedOperationCompleted(object arg) {
            if ((this.TerminologyProviderRelationshipGoUpPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TerminologyProviderRelationshipGoUpPagedCompleted(this, new TerminologyProviderRelationshipGoUpPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Opens a provider by name and language alone, with no node reference, and returns one
        /// DataSet.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/TerminologyProviderOpen", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderOpen(string terminologyProviderName, string language) {
            // Two arguments, serialized in the signature's order.
            object[] results = this.Invoke("TerminologyProviderOpen", new object[] {
                        terminologyProviderName,
                        language});
            // No out values, so slot 0 is the full result.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <summary>
        /// Starts the open call with a null userState.
        /// </summary>
        public void TerminologyProviderOpenAsync(string terminologyProviderName, string language) {
            this.TerminologyProviderOpenAsync(terminologyProviderName, language, null);
        }
        
        /// <summary>
        /// Non-blocking open. The result is delivered only through
        /// TerminologyProviderOpenCompleted.
        /// </summary>
        public void TerminologyProviderOpenAsync(string terminologyProviderName, string language, object userState) {
            // The callback is created once and reused.
            if ((this.TerminologyProviderOpenOperationCompleted == null)) {
                this.TerminologyProviderOpenOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyProviderOpenOperationCompleted);
            }
            this.InvokeAsync("TerminologyProviderOpen", new object[] {
                        terminologyProviderName,
                        language}, this.TerminologyProviderOpenOperationCompleted, userState);
        }
        
        /// <summary>
        /// Relays the open result; with no handler attached, the reply and any error go unreported.
        /// </summary>
        private void OnTerminologyProviderOpenOperationCompleted(object arg) {
            if ((this.TerminologyProviderOpenCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TerminologyProviderOpenCompleted(this, new TerminologyProviderOpenCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <summary>
        /// Paged form of TerminologyProviderOpen. It adds the row window and filter byte, and
        /// returns the total through totalRows.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology-services.example/TerminologyProviderOpenPaged", RequestNamespace="http://terminology-services.example/", ResponseNamespace="http://terminology-services.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyProviderOpenPaged(string terminologyProviderName, string language, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Five arguments: provider name, language, first row, row count and filter byte, in
            // that order.
            object[] results = this.Invoke("TerminologyProviderOpenPaged", new object[] {
                        terminologyProviderName,
                        language,
                        firstRowNum,
                        numRows,
                        termFilter});
            // The out count is read from slot 1. A reply of {dataSet, 40} sets totalRows to 40,
            // and the DataSet in slot 0 is returned.
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
    }
}
