namespace TalroTor.ComposEhr.WinControls.OTSServer {
    using System.Diagnostics;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="OTSWebServiceSoap", Namespace="http://alneno.biz/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SourceSetBinding))]
    public partial class OTSWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public event GetAllTerminologyProvidersCompletedEventHandler GetAllTerminologyProvidersCompleted {
            add { this.getAllTerminologyProvidersCompleted += value; }
            remove { this.getAllTerminologyProvidersCompleted -= value; }
        }
        
        /// <remarks/>
        public event GetDefaultTerminologyProviderNameCompletedEventHandler GetDefaultTerminologyProviderNameCompleted {
            add { this.getDefaultTerminologyProviderNameCompleted += value; }
            remove { this.getDefaultTerminologyProviderNameCompleted -= value; }
        }
        
        /// <remarks/>
        public event dummyQueryNavigationNodeCompletedEventHandler dummyQueryNavigationNodeCompleted {
            add { this.dummyQueryNavigationNodeCompletedHandler += value; }
            remove { this.dummyQueryNavigationNodeCompletedHandler -= value; }
        }

        /// <remarks/>
        public event IsAvailableCompletedEventHandler IsAvailableCompleted {
            add { this.isAvailableCompleted += value; }
            remove { this.isAvailableCompleted -= value; }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/RegisterQuery", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RegisterQuery(string terminologyName, System.Xml.XmlNode queryXmlDocument) {
            this.Invoke("RegisterQuery", new object[] {
                        terminologyName,
                        queryXmlDocument});
        }
        
        /// <remarks/>
        public void RegisterQueryAsync(string terminologyName, System.Xml.XmlNode queryXmlDocument) {
            this.RegisterQueryAsync(terminologyName, queryXmlDocument, null);
        }
        
        /// <remarks/>
        public void RegisterQueryAsync(string terminologyName, System.Xml.XmlNode queryXmlDocument, object userState) {
            if ((this.RegisterQueryOperationCompleted == null)) {
                this.RegisterQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterQueryOperationCompleted);
            }
            this.InvokeAsync("RegisterQuery", new object[] {
                        terminologyName,
                        queryXmlDocument}, this.RegisterQueryOperationCompleted, userState);
        }
        
        private void OnRegisterQueryOperationCompleted(object arg) {
            if ((this.registerQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.registerQueryCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/RegisterQuerySource", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void RegisterQuerySource(string terminologyName, string querySource) {
            this.Invoke("RegisterQuerySource", new object[] {
                        terminologyName,
                        querySource});
        }
        
        /// <remarks/>
        public void RegisterQuerySourceAsync(string terminologyName, string querySource) {
            this.RegisterQuerySourceAsync(terminologyName, querySource, null);
        }
        
        /// <remarks/>
        public void RegisterQuerySourceAsync(string terminologyName, string querySource, object userState) {
            if ((this.RegisterQuerySourceOperationCompleted == null)) {
                this.RegisterQuerySourceOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRegisterQuerySourceOperationCompleted);
            }
            this.InvokeAsync("RegisterQuerySource", new object[] {
                        terminologyName,
                        querySource}, this.RegisterQuerySourceOperationCompleted, userState);
        }
        
        private void OnRegisterQuerySourceOperationCompleted(object arg) {
            if ((this.registerQuerySourceCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.registerQuerySourceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/CancelRegistration", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CancelRegistration(string terminologyName, string queryName, string language) {
            this.Invoke("CancelRegistration", new object[] {
                        terminologyName,
                        queryName,
                        language});
        }
        
        /// <remarks/>
        public void CancelRegistrationAsync(string terminologyName, string queryName, string language) {
            this.CancelRegistrationAsync(terminologyName, queryName, language, null);
        }
        
        /// <remarks/>
        public void CancelRegistrationAsync(string terminologyName, string queryName, string language, object userState) {
            if ((this.CancelRegistrationOperationCompleted == null)) {
                this.CancelRegistrationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCancelRegistrationOperationCompleted);
            }
            this.InvokeAsync("CancelRegistration", new object[] {
                        terminologyName,
                        queryName,
                        language}, this.CancelRegistrationOperationCompleted, userState);
        }
        
        private void OnCancelRegistrationOperationCompleted(object arg) {
            if ((this.cancelRegistrationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.cancelRegistrationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/OpenQuery", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet OpenQuery(string terminologyName, string queryName, string language) {
            object[] results = this.Invoke("OpenQuery", new object[] {
                        terminologyName,
                        queryName,
                        language});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void OpenQueryAsync(string terminologyName, string queryName, string language) {
            this.OpenQueryAsync(terminologyName, queryName, language, null);
        }
        
        /// <remarks/>
        public void OpenQueryAsync(string terminologyName, string queryName, string language, object userState) {
            if ((this.OpenQueryOperationCompleted == null)) {
                this.OpenQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOpenQueryOperationCompleted);
            }
            this.InvokeAsync("OpenQuery", new object[] {
                        terminologyName,
                        queryName,
                        language}, this.OpenQueryOperationCompleted, userState);
        }
        
        private void OnOpenQueryOperationCompleted(object arg) {
            if ((this.openQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.openQueryCompleted(this, new OpenQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/OpenQueryPaged", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet OpenQueryPaged(string terminologyName, string queryName, string language, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            object[] results = this.Invoke("OpenQueryPaged", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        firstRowNum,
                        numRows,
                        termFilter});
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void OpenQueryPagedAsync(string terminologyName, string queryName, string language, int firstRowNum, int numRows, byte termFilter) {
            this.OpenQueryPagedAsync(terminologyName, queryName, language, firstRowNum, numRows, termFilter, null);
        }
        
        /// <remarks/>
        public void OpenQueryPagedAsync(string terminologyName, string queryName, string language, int firstRowNum, int numRows, byte termFilter, object userState) {
            if ((this.OpenQueryPagedOperationCompleted == null)) {
                this.OpenQueryPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOpenQueryPagedOperationCompleted);
            }
            this.InvokeAsync("OpenQueryPaged", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        firstRowNum,
                        numRows,
                        termFilter}, this.OpenQueryPagedOperationCompleted, userState);
        }
        
        private void OnOpenQueryPagedOperationCompleted(object arg) {
            if ((this.openQueryPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.openQueryPagedCompleted(this, new OpenQueryPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TermSearch", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TermSearch(string terminologyName, string queryName, string language, string termId) {
            object[] results = this.Invoke("TermSearch", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        termId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void TermSearchAsync(string terminologyName, string queryName, string language, string termId) {
            this.TermSearchAsync(terminologyName, queryName, language, termId, null);
        }
        
        /// <remarks/>
        public void TermSearchAsync(string terminologyName, string queryName, string language, string termId, object userState) {
            if ((this.TermSearchOperationCompleted == null)) {
                this.TermSearchOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTermSearchOperationCompleted);
            }
            this.InvokeAsync("TermSearch", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        termId}, this.TermSearchOperationCompleted, userState);
        }
        
        private void OnTermSearchOperationCompleted(object arg) {
            if ((this.termSearchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.termSearchCompleted(this, new TermSearchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TextSearch", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TextSearch(string terminologyName, string queryName, string language, string searchString) {
            object[] results = this.Invoke("TextSearch", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        searchString});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void TextSearchAsync(string terminologyName, string queryName, string language, string searchString) {
            this.TextSearchAsync(terminologyName, queryName, language, searchString, null);
        }
        
        /// <remarks/>
        public void TextSearchAsync(string terminologyName, string queryName, string language, string searchString, object userState) {
            if ((this.TextSearchOperationCompleted == null)) {
                this.TextSearchOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTextSearchOperationCompleted);
            }
            this.InvokeAsync("TextSearch", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        searchString}, this.TextSearchOperationCompleted, userState);
        }
        
        private void OnTextSearchOperationCompleted(object arg) {
            if ((this.textSearchCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.textSearchCompleted(this, new TextSearchCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TextSearchPaged", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TextSearchPaged(string terminologyName, string queryName, string language, string searchString, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            object[] results = this.Invoke("TextSearchPaged", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        searchString,
                        firstRowNum,
                        numRows,
                        termFilter});
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void TextSearchPagedAsync(string terminologyName, string queryName, string language, string searchString, int firstRowNum, int numRows, byte termFilter) {
            this.TextSearchPagedAsync(terminologyName, queryName, language, searchString, firstRowNum, numRows, termFilter, null);
        }
        
        /// <remarks/>
        public void TextSearchPagedAsync(string terminologyName, string queryName, string language, string searchString, int firstRowNum, int numRows, byte termFilter, object userState) {
            if ((this.TextSearchPagedOperationCompleted == null)) {
                this.TextSearchPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTextSearchPagedOperationCompleted);
            }
            this.InvokeAsync("TextSearchPaged", new object[] {
                        terminologyName,
                        queryName,
                        language,
                        searchString,
                        firstRowNum,
                        numRows,
                        termFilter}, this.TextSearchPagedOperationCompleted, userState);
        }
        
        private void OnTextSearchPagedOperationCompleted(object arg) {
            if ((this.textSearchPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.textSearchPagedCompleted(this, new TextSearchPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TerminologyBrowserGoDown", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyBrowserGoDown(string terminologyName, string language, OTSNodeRef queryNodeId) {
            object[] results = this.Invoke("TerminologyBrowserGoDown", new object[] {
                        terminologyName,
                        language,
                        queryNodeId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void TerminologyBrowserGoDownAsync(string terminologyName, string language, OTSNodeRef queryNodeId) {
            this.TerminologyBrowserGoDownAsync(terminologyName, language, queryNodeId, null);
        }
        
        /// <remarks/>
        public void TerminologyBrowserGoDownAsync(string terminologyName, string language, OTSNodeRef queryNodeId, object userState) {
            if ((this.TerminologyBrowserGoDownOperationCompleted == null)) {
                this.TerminologyBrowserGoDownOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyBrowserGoDownOperationCompleted);
            }
            this.InvokeAsync("TerminologyBrowserGoDown", new object[] {
                        terminologyName,
                        language,
                        queryNodeId}, this.TerminologyBrowserGoDownOperationCompleted, userState);
        }
        
        private void OnTerminologyBrowserGoDownOperationCompleted(object arg) {
            if ((this.terminologyBrowserGoDownCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.terminologyBrowserGoDownCompleted(this, new TerminologyBrowserGoDownCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TerminologyBrowserGoDownPaged", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyBrowserGoDownPaged(string terminologyName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            object[] results = this.Invoke("TerminologyBrowserGoDownPaged", new object[] {
                        terminologyName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter});
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void TerminologyBrowserGoDownPagedAsync(string terminologyName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter) {
            this.TerminologyBrowserGoDownPagedAsync(terminologyName, language, queryNodeId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <remarks/>
        public void TerminologyBrowserGoDownPagedAsync(string terminologyName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, object userState) {
            if ((this.TerminologyBrowserGoDownPagedOperationCompleted == null)) {
                this.TerminologyBrowserGoDownPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyBrowserGoDownPagedOperationCompleted);
            }
            this.InvokeAsync("TerminologyBrowserGoDownPaged", new object[] {
                        terminologyName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.TerminologyBrowserGoDownPagedOperationCompleted, userState);
        }
        
        private void OnTerminologyBrowserGoDownPagedOperationCompleted(object arg) {
            if ((this.terminologyBrowserGoDownPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.terminologyBrowserGoDownPagedCompleted(this, new TerminologyBrowserGoDownPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TerminologyBrowserGoUp", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyBrowserGoUp(string terminologyName, string language, OTSNodeRef queryNodeId) {
            object[] results = this.Invoke("TerminologyBrowserGoUp", new object[] {
                        terminologyName,
                        language,
                        queryNodeId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void TerminologyBrowserGoUpAsync(string terminologyName, string language, OTSNodeRef queryNodeId) {
            this.TerminologyBrowserGoUpAsync(terminologyName, language, queryNodeId, null);
        }
        
        /// <remarks/>
        public void TerminologyBrowserGoUpAsync(string terminologyName, string language, OTSNodeRef queryNodeId, object userState) {
            if ((this.TerminologyBrowserGoUpOperationCompleted == null)) {
                this.TerminologyBrowserGoUpOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyBrowserGoUpOperationCompleted);
            }
            this.InvokeAsync("TerminologyBrowserGoUp", new object[] {
                        terminologyName,
                        language,
                        queryNodeId}, this.TerminologyBrowserGoUpOperationCompleted, userState);
        }
        
        private void OnTerminologyBrowserGoUpOperationCompleted(object arg) {
            if ((this.terminologyBrowserGoUpCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.terminologyBrowserGoUpCompleted(this, new TerminologyBrowserGoUpCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TerminologyBrowserGoUpPaged", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyBrowserGoUpPaged(string terminologyName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, out int totalRows) {
            object[] results = this.Invoke("TerminologyBrowserGoUpPaged", new object[] {
                        terminologyName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter});
            totalRows = ((int)(results[1]));
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void TerminologyBrowserGoUpPagedAsync(string terminologyName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter) {
            this.TerminologyBrowserGoUpPagedAsync(terminologyName, language, queryNodeId, firstRowNum, numRows, termFilter, null);
        }
        
        /// <remarks/>
        public void TerminologyBrowserGoUpPagedAsync(string terminologyName, string language, OTSNodeRef queryNodeId, int firstRowNum, int numRows, byte termFilter, object userState) {
            if ((this.TerminologyBrowserGoUpPagedOperationCompleted == null)) {
                this.TerminologyBrowserGoUpPagedOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyBrowserGoUpPagedOperationCompleted);
            }
            this.InvokeAsync("TerminologyBrowserGoUpPaged", new object[] {
                        terminologyName,
                        language,
                        queryNodeId,
                        firstRowNum,
                        numRows,
                        termFilter}, this.TerminologyBrowserGoUpPagedOperationCompleted, userState);
        }
        
        private void OnTerminologyBrowserGoUpPagedOperationCompleted(object arg) {
            if ((this.terminologyBrowserGoUpPagedCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.terminologyBrowserGoUpPagedCompleted(this, new TerminologyBrowserGoUpPagedCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://alneno.biz/TerminologyRelationshipGoDown", RequestNamespace="http://alneno.biz/", ResponseNamespace="http://alneno.biz/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet TerminologyRelationshipGoDown(string terminologyName, string language, OTSNodeRef queryNodeId, string relationshipId) {
            object[] results = this.Invoke("TerminologyRelationshipGoDown", new object[] {
                        terminologyName,
                        language,
                        queryNodeId,
                        relationshipId});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public void TerminologyRelationshipGoDownAsync(string terminologyName, string language, OTSNodeRef queryNodeId, string relationshipId) {
            this.TerminologyRelationshipGoDownAsync(terminologyName, language, queryNodeId, relationshipId, null);
        }
        
        /// <remarks/>
        public void TerminologyRelationshipGoDownAsync(string terminologyName, string language, OTSNodeRef queryNodeId, string relationshipId, object userState) {
            if ((this.TerminologyRelationshipGoDownOperationCompleted == null)) {
                this.TerminologyRelationshipGoDownOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTerminologyRelationshipGoDownOperationCompleted);
            }
            this.InvokeAsync("TerminologyRelationshipGoDown", new object[] {
                        terminologyName,
                        language,
                        queryNodeId,
                        relationshipId}, this.TerminologyRelationshipGoDownOperationCompleted, userState);
        }
        
        private void OnTerminologyRelationshipGoDownOperationCompleted(object arg) {
            if ((this.terminologyRelationshipGoDownCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.terminologyRelationshipGoDownCompleted(this, new TerminologyRelationshipGoDownCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
