namespace TalroTor.ComposEhr.WinControls.OTSServer {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.Xml;
    using System.ComponentModel;
    using System.Data;
    
    
    public partial class OTSWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public void TerminologyBrowserTextSearchPagedAsync(string terminologyName, string language, string searchString, int firstRowNum, int numRows, byte termFilter) {
            // This overload passes a null userState, so the completion args carry no caller token.
            // Overlapping calls made this way cannot be told apart by that value.
            this.TerminologyBrowserTextSearchPagedAsync(terminologyName, language, searchString, firstRowNum, numRows, termFilter, null);
        }
        
        /// <remarks/>
        public void TerminologyBrowserTextSearchPagedAsync(string terminologyName, string language, string searchString, int firstRowNum, int numRows, byte termFilter, object userState) {
            // Created on first use and reused by every later call of this operation.
            if ((this.TerminologyBrowserTextSearchPagedOperationCompleted == null)) {
                this.TerminologyBrowserTextSearchPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyBrowserTextSearchPagedOperationCompleted);
            }
            // The array is positional and must follow the parameter order of the
            // TerminologyBrowserTextSearchPaged message. Swapping firstRowNum and numRows would
            // send each in the other's place with no type error.
            this.InvokeAsync("TerminologyBrowserTextSearchPaged", new object[] {
                        terminologyName,
                        language,
                        searchString,
                        firstRowNum,
                        numRows,
                        termFilter}, this.TerminologyBrowserTextSearchPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// Called once for every finished call. A failed call reaches the subscriber as Error in
        /// the args, never as a thrown exception. Nothing is raised when no handler is attached.
        /// </summary>
        private void OnTerminologyBrowserTextSearchPagedOperationCompleted(object arg) {
            if ((this.terminologyBrowserTextSearchPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.terminologyBrowserTextSearchPagedCompleted(this, new TerminologyBrowserTextSearchPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/TerminologyBrowserGetConceptDetails", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyBrowserGetConceptDetails(string terminologyName, string language, string referenceId) {
            // Invoke blocks until the response arrives. A SOAP fault surfaces as SoapException and
            // a transport failure as WebException. Called on a UI thread, it freezes the window
            // for the whole round trip.
            object[] results = this.Invoke("TerminologyBrowserGetConceptDetails", new object[] {
                        terminologyName,
                        language,
                        referenceId});
            // results[0] is the return value. If the response holds no DataSet, the cast yields
            // null instead of throwing.
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void TerminologyBrowserGetConceptDetailsAsync(string terminologyName, string language, string referenceId) {
            this.TerminologyBrowserGetConceptDetailsAsync(terminologyName, language, referenceId, null);
        }
        
        /// <remarks/>
        public void TerminologyBrowserGetConceptDetailsAsync(string terminologyName, string language, string referenceId, object userState) {
            if ((this.TerminologyBrowserGetConceptDetailsOperationCompleted == null)) {
                this.TerminologyBrowserGetConceptDetailsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyBrowserGetConceptDetailsOperationCompleted);
            }
            // Same positional rule: terminologyName, language and referenceId must stay in the
            // order the message declares.
            this.InvokeAsync("TerminologyBrowserGetConceptDetails", new object[] {
                        terminologyName,
                        language,
                        referenceId}, this.TerminologyBrowserGetConceptDetailsOperationCompleted, userState);
        }
        
        /// <summary>
        /// The args wrap invokeArgs.Results. Subscribers should check Error and Cancelled before
        /// relying on any result.
        /// </summary>
        private void OnTerminologyBrowserGetConceptDetailsOperationCompleted(object arg) {
            if ((this.terminologyBrowserGetConceptDetailsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.terminologyBrowserGetConceptDetailsCompleted(this, new TerminologyBrowserGetConceptDetailsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/QueryGoDown", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryGoDown(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId) {
            // The four values are sent in the order the QueryGoDown message declares. queryNodeId
            // goes out as a serialized OTSNodeRef.
            object[] results = this.Invoke("QueryGoDown", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        queryNodeId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void QueryGoDownAsync(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId) {
            this.QueryGoDownAsync(terminologyName, queryName, language, queryNodeId, null);
        }
        
        /// <remarks/>
        public void QueryGoDownAsync(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId, object userState) {
            if ((this.QueryGoDownOperationCompleted == null)) {
                this.QueryGoDownOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryGoDownOperationCompleted);
            }
            // Same four values as the blocking form. The result comes back only through
            // QueryGoDownCompleted.
            this.InvokeAsync("QueryGoDown", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        queryNodeId}, this.QueryGoDownOperationCompleted, userState);
        }
        
        /// <summary>
        /// Raised only if something subscribed to the queryGoDownCompleted field; otherwise the
        /// DataSet and any error are lost.
        /// </summary>
        private void OnQueryGoDownOperationCompleted(object arg) {
            if ((this.queryGoDownCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryGoDownCompleted(this, new QueryGoDownCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/QueryGoDownPaged", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryGoDownPaged(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Seven values go out. totalRows is not among them, because as an out parameter it
            // exists only in the response.
            object[] results = this.Invoke("QueryGoDownPaged", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter});
            // Out parameters follow the return value in results: results[0] is the DataSet and
            // results[1] the total row count. Unboxing with (int) throws if that slot is null,
            // whereas the DataSet cast just yields null.
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void QueryGoDownPagedAsync(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter) {
            this.QueryGoDownPagedAsync(terminologyName, queryName, language, queryNodeId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <remarks/>
        public void QueryGoDownPagedAsync(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, object userState) {
            // Created on the first asynchronous call and shared by all later ones.
            if ((this.QueryGoDownPagedOperationCompleted == null)) {
                this.QueryGoDownPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryGoDownPagedOperationCompleted);
            }
            // The asynchronous form sends the same seven values. totalRows then reaches the
            // subscriber only inside the Results array handed to
            // QueryGoDownPagedCompletedEventArgs.
            this.InvokeAsync("QueryGoDownPaged", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.QueryGoDownPagedOperationCompleted, userState);
        }
        
        /// <summary>
        /// The paged result and its total row count both travel in invokeArgs.Results.
        /// </summary>
        private void OnQueryGoDownPagedOperationCompleted(object arg) {
            if ((this.queryGoDownPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryGoDownPagedCompleted(this, new QueryGoDownPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/QueryGoUp", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryGoUp(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId) {
            object[] results = this.Invoke("QueryGoUp", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        queryNodeId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void QueryGoUpAsync(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId) {
            this.QueryGoUpAsync(terminologyName, queryName, language, queryNodeId, null);
        }
        
        /// <remarks/>
        public void QueryGoUpAsync(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId, object userState) {
            if ((this.QueryGoUpOperationCompleted == null)) {
                this.QueryGoUpOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryGoUpOperationCompleted);
            }
            this.InvokeAsync("QueryGoUp", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        queryNodeId}, this.QueryGoUpOperationCompleted, userState);
        }
        
        private void OnQueryGoUpOperationCompleted(object arg) {
            if ((this.queryGoUpCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryGoUpCompleted(this, new QueryGoUpCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/QueryGoUpPaged", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryGoUpPaged(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            // Same seven values and order as QueryGoDownPaged. Only the operation name differs.
            object[] results = this.Invoke("QueryGoUpPaged", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter});
            // Same layout as QueryGoDownPaged: the count sits in results[1] after the DataSet, and
            // a null there makes the unboxing throw.
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void QueryGoUpPagedAsync(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter) {
            this.QueryGoUpPagedAsync(terminologyName, queryName, language, queryNodeId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <remarks/>
        public void QueryGoUpPagedAsync(string terminologyName, string queryName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, object userState) {
            if ((this.QueryGoUpPagedOperationCompleted == null)) {
                this.QueryGoUpPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryGoUpPagedOperationCompleted);
            }
            // Argument order matches the blocking QueryGoUpPaged call above.
            this.InvokeAsync("QueryGoUpPaged", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.QueryGoUpPagedOperationCompleted, userState);
        }
        
        private void OnQueryGoUpPagedOperationCompleted(object arg) {
            if ((this.queryGoUpPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryGoUpPagedCompleted(this, new QueryGoUpPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/TerminologyGetConceptForTerm", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string TerminologyGetConceptForTerm(string terminologyName, string termId) {
            // Two inputs, sent in this order. The reply is read as a single string.
            object[] results = this.Invoke("TerminologyGetConceptForTerm", new object[] {
                        terminologyName,
                        termId});
            // A missing value comes back as null, since casting null to string does not throw.
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void TerminologyGetConceptForTermAsync(string terminologyName, string termId) {
            // Passes a null userState.
            this.TerminologyGetConceptForTermAsync(terminologyName, termId, null);
        }
        
        /// <remarks/>
        public void TerminologyGetConceptForTermAsync(string terminologyName, string termId, object userState) {
            if ((this.TerminologyGetConceptForTermOperationCompleted == null)) {
                this.TerminologyGetConceptForTermOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyGetConceptForTermOperationCompleted);
            }
            this.InvokeAsync("TerminologyGetConceptForTerm", new object[] {
                        terminologyName,
                        termId}, this.TerminologyGetConceptForTermOperationCompleted, userState);
        }
        
        private void OnTerminologyGetConceptForTermOperationCompleted(object arg) {
            if ((this.terminologyGetConceptForTermCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.terminologyGetConceptForTermCompleted(this, new TerminologyGetConceptForTermCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/QueryGetTermsForConcept", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryGetTermsForConcept(string terminologyName, string queryName, string language, string conceptId) {
            // The four strings are positional. Swapping queryName and language would still
            // type-check but send the wrong values.
            object[] results = this.Invoke("QueryGetTermsForConcept", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        conceptId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void QueryGetTermsForConceptAsync(string terminologyName, string queryName, string language, string conceptId) {
            this.QueryGetTermsForConceptAsync(terminologyName, queryName, language, conceptId, null);
        }
        
        /// <remarks/>
        public void QueryGetTermsForConceptAsync(string terminologyName, string queryName, string language, string conceptId, object userState) {
            if ((this.QueryGetTermsForConceptOperationCompleted == null)) {
                this.QueryGetTermsForConceptOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryGetTermsForConceptOperationCompleted);
            }
            this.InvokeAsync("QueryGetTermsForConcept", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        conceptId}, this.QueryGetTermsForConceptOperationCompleted, userState);
        }
        
        private void OnQueryGetTermsForConceptOperationCompleted(object arg) {
            if ((this.queryGetTermsForConceptCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryGetTermsForConceptCompleted(this, new QueryGetTermsForConceptCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/ResultSubsetGetTermsForConcept", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet ResultSubsetGetTermsForConcept(System.Guid resultSubsetId, string conceptId) {
            // resultSubsetId is a Guid, a value type, so this call can never send it as null.
            object[] results = this.Invoke("ResultSubsetGetTermsForConcept", new object[] {
                        resultSubsetId,
                        conceptId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void ResultSubsetGetTermsForConceptAsync(System.Guid resultSubsetId, string conceptId) {
            this.ResultSubsetGetTermsForConceptAsync(resultSubsetId, conceptId, null);
        }
        
        /// <remarks/>
        public void ResultSubsetGetTermsForConceptAsync(System.Guid resultSubsetId, string conceptId, object userState) {
            if ((this.ResultSubsetGetTermsForConceptOperationCompleted == null)) {
                this.ResultSubsetGetTermsForConceptOperationCompleted = new System.Threading.SendOrPostCallback(this.OnResultSubsetGetTermsForConceptOperationCompleted);
            }
            // The Guid is boxed into the object array. The serializer writes it in its standard
            // text form.
            this.InvokeAsync("ResultSubsetGetTermsForConcept", new object[] {
                        resultSubsetId,
                        conceptId}, this.ResultSubsetGetTermsForConceptOperationCompleted, userState);
        }
        
        private void OnResultSubsetGetTermsForConceptOperationCompleted(object arg) {
            if ((this.resultSubsetGetTermsForConceptCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.resultSubsetGetTermsForConceptCompleted(this, new ResultSubsetGetTermsForConceptCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/TerminologyGetTermsForConcept", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyGetTermsForConcept(string terminologyName, string language, string conceptId) {
            object[] results = this.Invoke("TerminologyGetTermsForConcept", new object[] {
                        terminologyName,
                        language,
                        conceptId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void TerminologyGetTermsForConceptAsync(string terminologyName, string language, string conceptId) {
            this.TerminologyGetTermsForConceptAsync(terminologyName, language, conceptId, null);
        }
        
        /// <remarks/>
        public void TerminologyGetTermsForConceptAsync(string terminologyName, string language, string conceptId, object userState) {
            if ((this.TerminologyGetTermsForConceptOperationCompleted == null)) {
                this.TerminologyGetTermsForConceptOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyGetTermsForConceptOperationCompleted);
            }
            this.InvokeAsync("TerminologyGetTermsForConcept", new object[] {
                        terminologyName,
                        language,
                        conceptId}, this.TerminologyGetTermsForConceptOperationCompleted, userState);
        }
        
        private void OnTerminologyGetTermsForConceptOperationCompleted(object arg) {
            if ((this.terminologyGetTermsForConceptCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.terminologyGetTermsForConceptCompleted(this, new TerminologyGetTermsForConceptCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/TerminologyGetPreferredTerms", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyGetPreferredTerms(string terminologyName, string language, string[] conceptIds) {
            // conceptIds goes as one array argument and is not expanded into separate parameters.
            object[] results = this.Invoke("TerminologyGetPreferredTerms", new object[] {
                        terminologyName,
                        language,
                        conceptIds});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void TerminologyGetPreferredTermsAsync(string terminologyName, string language, string[] conceptIds) {
            this.TerminologyGetPreferredTermsAsync(terminologyName, language, conceptIds, null);
        }
        
        /// <remarks/>
        public void TerminologyGetPreferredTermsAsync(string terminologyName, string language, string[] conceptIds, object userState) {
            if ((this.TerminologyGetPreferredTermsOperationCompleted == null)) {
                this.TerminologyGetPreferredTermsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyGetPreferredTermsOperationCompleted);
            }
            // The whole conceptIds array is sent as a single message parameter.
            this.InvokeAsync("TerminologyGetPreferredTerms", new object[] {
                        terminologyName,
                        language,
                        conceptIds}, this.TerminologyGetPreferredTermsOperationCompleted, userState);
        }
        
        private void OnTerminologyGetPreferredTermsOperationCompleted(object arg) {
            if ((this.terminologyGetPreferredTermsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.terminologyGetPreferredTermsCompleted(this, new TerminologyGetPreferredTermsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/QueryGetAllTerms", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryGetAllTerms(string terminologyName, string queryName, string language) {
            // Returns everything in one DataSet with no paging values, unlike the Paged calls.
            object[] results = this.Invoke("QueryGetAllTerms", new object[] {
                        terminologyName,
                        queryName,
                        language});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void QueryGetAllTermsAsync(string terminologyName, string queryName, string language) {
            this.QueryGetAllTermsAsync(terminologyName, queryName, language, null);
        }
        
        /// <remarks/>
        public void QueryGetAllTermsAsync(string terminologyName, string queryName, string language, object userState) {
            if ((this.QueryGetAllTermsOperationCompleted == null)) {
                this.QueryGetAllTermsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryGetAllTermsOperationCompleted);
            }
            this.InvokeAsync("QueryGetAllTerms", new object[] {
                        terminologyName,
                        queryName,
                        language}, this.QueryGetAllTermsOperationCompleted, userState);
        }
        
        private void OnQueryGetAllTermsOperationCompleted(object arg) {
            if ((this.queryGetAllTermsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryGetAllTermsCompleted(this, new QueryGetAllTermsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/QueryGetAllConcepts", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet QueryGetAllConcepts(string terminologyName, string queryName, string language) {
            // Like QueryGetAllTerms, the full set comes back in a single DataSet with no row
            // limit.
            object[] results = this.Invoke("QueryGetAllConcepts", new object[] {
                        terminologyName,
                        queryName,
                        language});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void QueryGetAllConceptsAsync(string terminologyName, string queryName, string language) {
            this.QueryGetAllConceptsAsync(terminologyName, queryName, language, null);
        }
        
        /// <remarks/>
        public void QueryGetAllConceptsAsync(string terminologyName, string queryName, string language, object userState) {
            if ((this.QueryGetAllConceptsOperationCompleted == null)) {
                this.QueryGetAllConceptsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryGetAllConceptsOperationCompleted);
            }
            this.InvokeAsync("QueryGetAllConcepts", new object[] {
                        terminologyName,
                        queryName,
                        language}, this.QueryGetAllConceptsOperationCompleted, userState);
        }
        
        private void OnQueryGetAllConceptsOperationCompleted(object arg) {
            if ((this.queryGetAllConceptsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryGetAllConceptsCompleted(this, new QueryGetAllConceptsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/QueryGetTree", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public QueryTreeNode[] QueryGetTree(string terminologyName, string queryName, string language) {
            // The tree comes back as a QueryTreeNode array built by XmlSerializer, not as a
            // DataSet like the neighbouring calls.
            object[] results = this.Invoke("QueryGetTree", new object[] {
                        terminologyName,
                        queryName,
                        language});
            return ((QueryTreeNode[])(results[0]));
        }
        
        /// <remarks/>
        public void QueryGetTreeAsync(string terminologyName, string queryName, string language) {
            this.QueryGetTreeAsync(terminologyName, queryName, language, null);
        }
        
        /// <remarks/>
        public void QueryGetTreeAsync(string terminologyName, string queryName, string language, object userState) {
            if ((this.QueryGetTreeOperationCompleted == null)) {
                this.QueryGetTreeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryGetTreeOperationCompleted);
            }
            // Completion carries the QueryTreeNode array inside invokeArgs.Results.
            this.InvokeAsync("QueryGetTree", new object[] {
                        terminologyName,
                        queryName,
                        language}, this.QueryGetTreeOperationCompleted, userState);
        }
        
        private void OnQueryGetTreeOperationCompleted(object arg) {
            if ((this.queryGetTreeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryGetTreeCompleted(this, new QueryGetTreeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/QueryExportLatestResultSubset", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("queryGroupDef")]
        public string QueryExportLatestResultSubset(string terminologyName, string queryName, string language, out string queryDef, out string resultSubsetDef) {
            // Only three values are sent. queryDef and resultSubsetDef are out parameters and
            // exist only in the response.
            object[] results = this.Invoke("QueryExportLatestResultSubset", new object[] {
                        terminologyName,
                        queryName,
                        language});
            // Response order is fixed. results[0] is the element that the return attribute renames
            // queryGroupDef, results[1] is queryDef and results[2] is resultSubsetDef. All three
            // are strings, so swapping these reads would mix them up without any cast error.
            queryDef = ((string)(results[1]));
            // A null in results[2] becomes a null string, not an exception.
            resultSubsetDef = ((string)(results[2]));
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void QueryExportLatestResultSubsetAsync(string terminologyName, string queryName, string language) {
            this.QueryExportLatestResultSubsetAsync(terminologyName, queryName, language, null);
        }
        
        /// <remarks/>
        public void QueryExportLatestResultSubsetAsync(string terminologyName, string queryName, string language, object userState) {
            if ((this.QueryExportLatestResultSubsetOperationCompleted == null)) {
                this.QueryExportLatestResultSubsetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryExportLatestResultSubsetOperationCompleted);
            }
            // Only the three inputs are sent. Both out strings return only through the completion
            // args.
            this.InvokeAsync("QueryExportLatestResultSubset", new object[] {
                        terminologyName,
                        queryName,
                        language}, this.QueryExportLatestResultSubsetOperationCompleted, userState);
        }
        
        /// <summary>
        /// The args receive all three response strings through invokeArgs.Results.
        /// </summary>
        private void OnQueryExportLatestResultSubsetOperationCompleted(object arg) {
            if ((this.queryExportLatestResultSubsetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.queryExportLatestResultSubsetCompleted(this, new QueryExportLatestResultSubsetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://terminology.example/QueryImportLatestResultSubset", RequestNamespace="http://terminology.example/", ResponseNamespace="http://terminology.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void QueryImportLatestResultSubset(string terminologyName, string queryName, string language, string sourceOTS) {
            // With no return value, results is not read. The call still blocks and still throws on
            // a SOAP fault.
            this.Invoke("QueryImportLatestResultSubset", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        sourceOTS});
        }
        
        /// <remarks/>
        public void QueryImportLatestResultSubsetAsync(string terminologyName, string queryName, string language, string sourceOTS) {
            this.QueryImportLatestResultSubsetAsync(terminologyName, queryName, language, sourceOTS, null);
        }
        
        /// <remarks/>
        public void QueryImportLatestResultSubsetAsync(string terminologyName, string queryName, string language, string sourceOTS, object userState) {
            // Created on first use and reused for later import calls.
            if ((this.QueryImportLatestResultSubsetOperationCompleted == null)) {
                this.QueryImportLatestResultSubsetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnQueryImportLatestResultSubsetOperationCompleted);
            }
            // Completion goes to OnQueryImportLatestResultSubsetOperationCompleted, which raises
            // plain AsyncCompletedEventArgs because there is no result to carry.
            this.InvokeAsync("QueryImportLatestResultSubset", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        sourceOTS}, this.QueryImportLatestResultSubsetOperationCompleted, userState);
        }
    }
}
