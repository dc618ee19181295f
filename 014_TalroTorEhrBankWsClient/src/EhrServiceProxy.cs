namespace TalroTor.EhrBank.WsClient {
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.ComponentModel;
    using TalroTor.OpenEhrV1.Common.Generic;
    using TalroTor.OpenEhrV1.Support.Identification;
    using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
    using TalroTor.OpenEhrV1.Ehr;
    using TalroTor.OpenEhrV1.Extract.Common.XmlSerializable;
    using TalroTor.OpenEhrV1.Composition;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="EhrServiceSoap", Namespace="http://ehrbank.example/TalroTor/EhrBank/EhrService")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(XmlSerializableOriginalVersion))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GenericId))]
    class EhrServiceProxy : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback CloseSessionOperationCompleted;
        
        private System.Threading.SendOrPostCallback CloseTransactionOperationCompleted;
        
        private System.Threading.SendOrPostCallback CommitContributionOperationCompleted;
        
        private System.Threading.SendOrPostCallback CreateEhrOperationCompleted;
        
        private System.Threading.SendOrPostCallback FindEhrIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSubjectIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetSystemIdOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasTransactionOperationCompleted;
        
        private System.Threading.SendOrPostCallback OpenSessionOperationCompleted;
        
        private System.Threading.SendOrPostCallback OpenTransactionOperationCompleted;
        
        private System.Threading.SendOrPostCallback ReleaseResultOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetreiveResultsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RunQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback SeekResultOperationCompleted;
        
        private System.Threading.SendOrPostCallback IsValidSessionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetOriginalContentOperationCompleted;
        
        private System.Threading.SendOrPostCallback HasOriginalContentOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetAllCompositionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCandidateCompositionsOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetCompositionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLatestCompositionOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLatestTrunkCompositionOperationCompleted;
        private System.Threading.SendOrPostCallback EhrStatusLatestTrunkVersionOperationCompleted;
        private System.Threading.SendOrPostCallback GetVersionedCompositionOperationCompleted;
        private System.Threading.SendOrPostCallback GetCompositionVersionOperationCompleted;
        private System.Threading.SendOrPostCallback RunAndRetrieveQueryOperationCompleted;

        public EhrServiceProxy(string url) {
            this.Url = url;
        }

        public event CloseSessionCompletedEventHandler CloseSessionCompleted;

        public event CloseTransactionCompletedEventHandler CloseTransactionCompleted;

        public event CommitContributionCompletedEventHandler CommitContributionCompleted;

        public event CreateEhrCompletedEventHandler CreateEhrCompleted;

        public event FindEhrIdCompletedEventHandler FindEhrIdCompleted;

        public event GetSubjectIdCompletedEventHandler GetSubjectIdCompleted;

        public event GetSystemIdCompletedEventHandler GetSystemIdCompleted;

        public event HasTransactionCompletedEventHandler HasTransactionCompleted;

        public event OpenSessionCompletedEventHandler OpenSessionCompleted;

        public event OpenTransactionCompletedEventHandler OpenTransactionCompleted;

        public event ReleaseResultCompletedEventHandler ReleaseResultCompleted;

        public event RetreiveResultsCompletedEventHandler RetreiveResultsCompleted;

        public event RunQueryCompletedEventHandler RunQueryCompleted;

        public event SeekResultCompletedEventHandler SeekResultCompleted;

        public event IsValidSessionCompletedEventHandler IsValidSessionCompleted;

        public event GetOriginalContentCompletedEventHandler GetOriginalContentCompleted;

        public event HasOriginalContentCompletedEventHandler HasOriginalContentCompleted;

        public event GetAllCompositionsCompletedEventHandler GetAllCompositionsCompleted;

        public event GetCandidateCompositionsCompletedEventHandler GetCandidateCompositionsCompleted;

        public event GetCompositionCompletedEventHandler GetCompositionCompleted;

        public event GetLatestCompositionCompletedEventHandler GetLatestCompositionCompleted;

        public event GetLatestTrunkCompositionCompletedEventHandler GetLatestTrunkCompositionCompleted;

        public event RunAndRetrieveQueryCompletedEventHandler RunAndRetrieveQueryCompleted;
        public event EhrStatusLatestTrunkVersionCompletedEventHandler EhrStatusLatestTrunkVersionCompleted;
        public event GetVersionedCompositionCompletedEventHandler GetVersionedCompositionCompleted;
        public event GetCompositionVersionCompletedEventHandler GetCompositionVersionCompleted;

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/CloseSessi" +
            "on", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CloseSession(string SessionId) {
            object[] results = this.Invoke("CloseSession", new object[] {
                        SessionId});
        }

        public System.IAsyncResult BeginCloseSession(string SessionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CloseSession", new object[] {
                        SessionId}, callback, asyncState);
        }

        public void EndCloseSession(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        public void CloseSessionAsync(string SessionId) {
            this.CloseSessionAsync(SessionId, null);
        }

        public void CloseSessionAsync(string SessionId, object userState) {
            if ((this.CloseSessionOperationCompleted == null)) {
                this.CloseSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCloseSessionOperationCompleted);
            }
            this.InvokeAsync("CloseSession", new object[] {
                        SessionId}, this.CloseSessionOperationCompleted, userState);
        }

        private void OnCloseSessionOperationCompleted(object arg) {
            if ((this.CloseSessionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CloseSessionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/CloseTransa" +
            "ction", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CloseTransaction(string SessionId, TalroTor.EhrBank.ActionType Action) {
            object[] results = this.Invoke("CloseTransaction", new object[] {
                        SessionId,
                        Action});
        }

        public System.IAsyncResult BeginCloseTransaction(string SessionId, TalroTor.EhrBank.ActionType Action, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CloseTransaction", new object[] {
                        SessionId,
                        Action}, callback, asyncState);
        }

        public void EndCloseTransaction(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        public void CloseTransactionAsync(string SessionId, TalroTor.EhrBank.ActionType Action) {
            this.CloseTransactionAsync(SessionId, Action, null);
        }

        public void CloseTransactionAsync(string SessionId, TalroTor.EhrBank.ActionType Action, object userState) {
            if ((this.CloseTransactionOperationCompleted == null)) {
                this.CloseTransactionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCloseTransactionOperationCompleted);
            }
            this.InvokeAsync("CloseTransaction", new object[] {
                        SessionId,
                        Action}, this.CloseTransactionOperationCompleted, userState);
        }

        private void OnCloseTransactionOperationCompleted(object arg) {
            if ((this.CloseTransactionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CloseTransactionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/CommitCont" +
            "ribution", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TalroTor.EhrBank.CommitStatus CommitContribution(string sessionId, HierObjectId ehrId, AuditDetails audit, XmlSerializableOriginalVersion[] versions) {
            object[] results = this.Invoke("CommitContribution", new object[] {
                        sessionId,
                        ehrId,
                        audit,
                        versions});
            return ((TalroTor.EhrBank.CommitStatus)(results[0]));
        }

        public System.IAsyncResult BeginCommitContribution(string sessionId, HierObjectId ehrId, AuditDetails audit, XmlSerializableVersion[] versions, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CommitContribution", new object[] {
                        sessionId,
                        ehrId,
                        audit,
                        ToOriginalVersions(versions)}, callback, asyncState);
        }

        public TalroTor.EhrBank.CommitStatus EndCommitContribution(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TalroTor.EhrBank.CommitStatus)(results[0]));
        }

        public void CommitContributionAsync(string sessionId, HierObjectId ehrId, AuditDetails audit, XmlSerializableVersion[] versions) {
            this.CommitContributionAsync(sessionId, ehrId, audit, versions, null);
        }

        public void CommitContributionAsync(string sessionId, HierObjectId ehrId, AuditDetails audit, XmlSerializableVersion[] versions, object userState) {
            if ((this.CommitContributionOperationCompleted == null)) {
                this.CommitContributionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCommitContributionOperationCompleted);
            }
            this.InvokeAsync("CommitContribution", new object[] {
                        sessionId,
                        ehrId,
                        audit,
                        ToOriginalVersions(versions)}, this.CommitContributionOperationCompleted, userState);
        }

        private static XmlSerializableOriginalVersion[] ToOriginalVersions(XmlSerializableVersion[] versions) {
            if ((versions == null)) {
                return null;
            }
            XmlSerializableOriginalVersion[] result = versions as XmlSerializableOriginalVersion[];
            if ((result == null)) {
                result = new XmlSerializableOriginalVersion[versions.Length];
                System.Array.Copy(versions, result, versions.Length);
            }
            return result;
        }

        private void OnCommitContributionOperationCompleted(object arg) {
            if ((this.CommitContributionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CommitContributionCompleted(this, new CommitContributionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/CreateEhr", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public HierObjectId CreateEhr(string sessionId, EhrStatus ehrStatus, AuditDetails auditDetails, PartyRef gatekeeper) {
            object[] results = this.Invoke("CreateEhr", new object[] {
                        sessionId,
                        ehrStatus,
                        auditDetails,
                        gatekeeper});
            return ((HierObjectId)(results[0]));
        }

        public System.IAsyncResult BeginCreateEhr(string sessionId, EhrStatus ehrStatus, AuditDetails auditDetails, PartyRef gatekeeper, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CreateEhr", new object[] {
                        sessionId,
                        ehrStatus,
                        auditDetails,
                        gatekeeper}, callback, asyncState);
        }

        public HierObjectId EndCreateEhr(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((HierObjectId)(results[0]));
        }

        public void CreateEhrAsync(string sessionId, EhrStatus ehrStatus, AuditDetails auditDetails, PartyRef gatekeeper) {
            this.CreateEhrAsync(sessionId, ehrStatus, auditDetails, gatekeeper, null);
        }

        public void CreateEhrAsync(string sessionId, EhrStatus ehrStatus, AuditDetails auditDetails, PartyRef gatekeeper, object userState) {
            if ((this.CreateEhrOperationCompleted == null)) {
                this.CreateEhrOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCreateEhrOperationCompleted);
            }
            this.InvokeAsync("CreateEhr", new object[] {
                        sessionId,
                        ehrStatus,
                        auditDetails,
                        gatekeeper}, this.CreateEhrOperationCompleted, userState);
        }

        private void OnCreateEhrOperationCompleted(object arg) {
            if ((this.CreateEhrCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CreateEhrCompleted(this, new CreateEhrCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/FindEhrId", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public HierObjectId FindEhrId(string sessionId, string subjectId, string subjectIdNamespace) {
            object[] results = this.Invoke("FindEhrId", new object[] {
                        sessionId,
                        subjectId,
                        subjectIdNamespace});
            return ((HierObjectId)(results[0]));
        }

        public System.IAsyncResult BeginFindEhrId(string sessionId, string subjectId, string subjectIdNamespace, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("FindEhrId", new object[] {
                        sessionId,
                        subjectId,
                        subjectIdNamespace}, callback, asyncState);
        }

        public HierObjectId EndFindEhrId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((HierObjectId)(results[0]));
        }

        public void FindEhrIdAsync(string sessionId, string subjectId, string subjectIdNamespace) {
            this.FindEhrIdAsync(sessionId, subjectId, subjectIdNamespace, null);
        }

        public void FindEhrIdAsync(string sessionId, string subjectId, string subjectIdNamespace, object userState) {
            if ((this.FindEhrIdOperationCompleted == null)) {
                this.FindEhrIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFindEhrIdOperationCompleted);
            }
            this.InvokeAsync("FindEhrId", new object[] {
                        sessionId,
                        subjectId,
                        subjectIdNamespace}, this.FindEhrIdOperationCompleted, userState);
        }

        private void OnFindEhrIdOperationCompleted(object arg) {
            if ((this.FindEhrIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FindEhrIdCompleted(this, new FindEhrIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/GetSubjectId" +
            "", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSubjectId(string sessionId, HierObjectId ehrId, string subjectIdNamespace) {
            object[] results = this.Invoke("GetSubjectId", new object[] {
                        sessionId,
                        ehrId,
                        subjectIdNamespace});
            return ((string)(results[0]));
        }

        public System.IAsyncResult BeginGetSubjectId(string sessionId, HierObjectId ehrId, string subjectIdNamespace, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSubjectId", new object[] {
                        sessionId,
                        ehrId,
                        subjectIdNamespace}, callback, asyncState);
        }

        public string EndGetSubjectId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        public void GetSubjectIdAsync(string sessionId, HierObjectId ehrId, string subjectIdNamespace) {
            this.GetSubjectIdAsync(sessionId, ehrId, subjectIdNamespace, null);
        }

        public void GetSubjectIdAsync(string sessionId, HierObjectId ehrId, string subjectIdNamespace, object userState) {
            if ((this.GetSubjectIdOperationCompleted == null)) {
                this.GetSubjectIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSubjectIdOperationCompleted);
            }
            this.InvokeAsync("GetSubjectId", new object[] {
                        sessionId,
                        ehrId,
                        subjectIdNamespace}, this.GetSubjectIdOperationCompleted, userState);
        }

        private void OnGetSubjectIdOperationCompleted(object arg) {
            if ((this.GetSubjectIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSubjectIdCompleted(this, new GetSubjectIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/GetSystemId" +
            "", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetSystemId() {
            object[] results = this.Invoke("GetSystemId", new object[0]);
            return ((string)(results[0]));
        }

        public System.IAsyncResult BeginGetSystemId(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSystemId", new object[0], callback, asyncState);
        }

        public string EndGetSystemId(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        public void GetSystemIdAsync() {
            this.GetSystemIdAsync(null);
        }

        public void GetSystemIdAsync(object userState) {
            if ((this.GetSystemIdOperationCompleted == null)) {
                this.GetSystemIdOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetSystemIdOperationCompleted);
            }
            this.InvokeAsync("GetSystemId", new object[0], this.GetSystemIdOperationCompleted, userState);
        }

        private void OnGetSystemIdOperationCompleted(object arg) {
            if ((this.GetSystemIdCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetSystemIdCompleted(this, new GetSystemIdCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/HasTransactio" +
            "n", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasTransaction(string SessionId) {
            object[] results = this.Invoke("HasTransaction", new object[] {
                        SessionId});
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginHasTransaction(string SessionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HasTransaction", new object[] {
                        SessionId}, callback, asyncState);
        }

        public bool EndHasTransaction(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        public void HasTransactionAsync(string SessionId) {
            this.HasTransactionAsync(SessionId, null);
        }

        public void HasTransactionAsync(string SessionId, object userState) {
            if ((this.HasTransactionOperationCompleted == null)) {
                this.HasTransactionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasTransactionOperationCompleted);
            }
            this.InvokeAsync("HasTransaction", new object[] {
                        SessionId}, this.HasTransactionOperationCompleted, userState);
        }

        private void OnHasTransactionOperationCompleted(object arg) {
            if ((this.HasTransactionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasTransactionCompleted(this, new HasTransactionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/OpenSession" +
            "", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string OpenSession(string UserId, string Credentials) {
            object[] results = this.Invoke("OpenSession", new object[] {
                        UserId,
                        Credentials});
            return ((string)(results[0]));
        }

        public System.IAsyncResult BeginOpenSession(string UserId, string Credentials, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("OpenSession", new object[] {
                        UserId,
                        Credentials}, callback, asyncState);
        }

        public string EndOpenSession(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        public void OpenSessionAsync(string UserId, string Credentials) {
            this.OpenSessionAsync(UserId, Credentials, null);
        }

        public void OpenSessionAsync(string UserId, string Credentials, object userState) {
            if ((this.OpenSessionOperationCompleted == null)) {
                this.OpenSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOpenSessionOperationCompleted);
            }
            this.InvokeAsync("OpenSession", new object[] {
                        UserId,
                        Credentials}, this.OpenSessionOperationCompleted, userState);
        }

        private void OnOpenSessionOperationCompleted(object arg) {
            if ((this.OpenSessionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.OpenSessionCompleted(this, new OpenSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/OpenTransac" +
            "tion", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void OpenTransaction(string SessionId) {
            object[] results = this.Invoke("OpenTransaction", new object[] {
                        SessionId});
        }

        public System.IAsyncResult BeginOpenTransaction(string SessionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("OpenTransaction", new object[] {
                        SessionId}, callback, asyncState);
        }

        public void EndOpenTransaction(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        public void OpenTransactionAsync(string SessionId) {
            this.OpenTransactionAsync(SessionId, null);
        }

        public void OpenTransactionAsync(string SessionId, object userState) {
            if ((this.OpenTransactionOperationCompleted == null)) {
                this.OpenTransactionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnOpenTransactionOperationCompleted);
            }
            this.InvokeAsync("OpenTransaction", new object[] {
                        SessionId}, this.OpenTransactionOperationCompleted, userState);
        }

        private void OnOpenTransactionOperationCompleted(object arg) {
            if ((this.OpenTransactionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.OpenTransactionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/ReleaseResul" +
            "t", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ReleaseResult(string sessionId, string queryId) {
            object[] results = this.Invoke("ReleaseResult", new object[] {
                        sessionId,
                        queryId});
        }

        public System.IAsyncResult BeginReleaseResult(string sessionId, string queryId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ReleaseResult", new object[] {
                        sessionId,
                        queryId}, callback, asyncState);
        }

        public void EndReleaseResult(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        public void ReleaseResultAsync(string sessionId, string queryId) {
            this.ReleaseResultAsync(sessionId, queryId, null);
        }

        public void ReleaseResultAsync(string sessionId, string queryId, object userState) {
            if ((this.ReleaseResultOperationCompleted == null)) {
                this.ReleaseResultOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReleaseResultOperationCompleted);
            }
            this.InvokeAsync("ReleaseResult", new object[] {
                        sessionId,
                        queryId}, this.ReleaseResultOperationCompleted, userState);
        }

        private void OnReleaseResultOperationCompleted(object arg) {
            if ((this.ReleaseResultCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ReleaseResultCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/RetreiveRes" +
            "ults", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TalroTor.EhrBank.ResultSet RetreiveResults(string sessionId, string queryId, int maxResults) {
            object[] results = this.Invoke("RetreiveResults", new object[] {
                        sessionId,
                        queryId,
                        maxResults});
            return ((TalroTor.EhrBank.ResultSet)(results[0]));
        }

        public System.IAsyncResult BeginRetreiveResults(string sessionId, string queryId, int maxResults, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RetreiveResults", new object[] {
                        sessionId,
                        queryId,
                        maxResults}, callback, asyncState);
        }

        public TalroTor.EhrBank.ResultSet EndRetreiveResults(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TalroTor.EhrBank.ResultSet)(results[0]));
        }

        public void RetreiveResultsAsync(string sessionId, string queryId, int maxResults) {
            this.RetreiveResultsAsync(sessionId, queryId, maxResults, null);
        }

        public void RetreiveResultsAsync(string sessionId, string queryId, int maxResults, object userState) {
            if ((this.RetreiveResultsOperationCompleted == null)) {
                this.RetreiveResultsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRetreiveResultsOperationCompleted);
            }
            this.InvokeAsync("RetreiveResults", new object[] {
                        sessionId,
                        queryId,
                        maxResults}, this.RetreiveResultsOperationCompleted, userState);
        }

        private void OnRetreiveResultsOperationCompleted(object arg) {
            if ((this.RetreiveResultsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RetreiveResultsCompleted(this, new RetreiveResultsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/RunQuery", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int RunQuery(string SessionId, string queryId, string QueryStatement) {
            object[] results = this.Invoke("RunQuery", new object[] {
                        SessionId,
                        queryId,
                        QueryStatement});
            return ((int)(results[0]));
        }

        public System.IAsyncResult BeginRunQuery(string SessionId, string queryId, string QueryStatement, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RunQuery", new object[] {
                        SessionId,
                        queryId,
                        QueryStatement}, callback, asyncState);
        }

        public int EndRunQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }

        public void RunQueryAsync(string SessionId, string queryId, string QueryStatement) {
            this.RunQueryAsync(SessionId, queryId, QueryStatement, null);
        }

        public void RunQueryAsync(string SessionId, string queryId, string QueryStatement, object userState) {
            if ((this.RunQueryOperationCompleted == null)) {
                this.RunQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRunQueryOperationCompleted);
            }
            this.InvokeAsync("RunQuery", new object[] {
                        SessionId,
                        queryId,
                        QueryStatement}, this.RunQueryOperationCompleted, userState);
        }

        private void OnRunQueryOperationCompleted(object arg) {
            if ((this.RunQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RunQueryCompleted(this, new RunQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/SeekResult", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void SeekResult(string SessionId, int Offset, TalroTor.EhrBank.OffsetPoint FromWhere) {
            object[] results = this.Invoke("SeekResult", new object[] {
                        SessionId,
                        Offset,
                        FromWhere});
        }

        public System.IAsyncResult BeginSeekResult(string SessionId, int Offset, TalroTor.EhrBank.OffsetPoint FromWhere, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SeekResult", new object[] {
                        SessionId,
                        Offset,
                        FromWhere}, callback, asyncState);
        }

        public void EndSeekResult(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }

        public void SeekResultAsync(string SessionId, int Offset, TalroTor.EhrBank.OffsetPoint FromWhere) {
            this.SeekResultAsync(SessionId, Offset, FromWhere, null);
        }

        public void SeekResultAsync(string SessionId, int Offset, TalroTor.EhrBank.OffsetPoint FromWhere, object userState) {
            if ((this.SeekResultOperationCompleted == null)) {
                this.SeekResultOperationCompleted = new System.Threading.SendOrPostCallback(this.OnSeekResultOperationCompleted);
            }
            this.InvokeAsync("SeekResult", new object[] {
                        SessionId,
                        Offset,
                        FromWhere}, this.SeekResultOperationCompleted, userState);
        }

        private void OnSeekResultOperationCompleted(object arg) {
            if ((this.SeekResultCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.SeekResultCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/IsValidSessio" +
            "n", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsValidSession(string sessionId) {
            object[] results = this.Invoke("IsValidSession", new object[] {
                        sessionId});
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginIsValidSession(string sessionId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsValidSession", new object[] {
                        sessionId}, callback, asyncState);
        }

        public bool EndIsValidSession(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        public void IsValidSessionAsync(string sessionId) {
            this.IsValidSessionAsync(sessionId, null);
        }

        public void IsValidSessionAsync(string sessionId, object userState) {
            if ((this.IsValidSessionOperationCompleted == null)) {
                this.IsValidSessionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnIsValidSessionOperationCompleted);
            }
            this.InvokeAsync("IsValidSession", new object[] {
                        sessionId}, this.IsValidSessionOperationCompleted, userState);
        }

        private void OnIsValidSessionOperationCompleted(object arg) {
            if ((this.IsValidSessionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.IsValidSessionCompleted(this, new IsValidSessionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/GetOriginal" +
            "Content", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DvEncapsulated GetOriginalContent(string sessionId, ObjectVersionId compositionUid) {
            object[] results = this.Invoke("GetOriginalContent", new object[] {
                        sessionId,
                        compositionUid});
            return ((DvEncapsulated)(results[0]));
        }

        public System.IAsyncResult BeginGetOriginalContent(string sessionId, ObjectVersionId compositionUid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetOriginalContent", new object[] {
                        sessionId,
                        compositionUid}, callback, asyncState);
        }

        public DvEncapsulated EndGetOriginalContent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((DvEncapsulated)(results[0]));
        }

        public void GetOriginalContentAsync(string sessionId, ObjectVersionId compositionUid) {
            this.GetOriginalContentAsync(sessionId, compositionUid, null);
        }

        public void GetOriginalContentAsync(string sessionId, ObjectVersionId compositionUid, object userState) {
            if ((this.GetOriginalContentOperationCompleted == null)) {
                this.GetOriginalContentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetOriginalContentOperationCompleted);
            }
            this.InvokeAsync("GetOriginalContent", new object[] {
                        sessionId,
                        compositionUid}, this.GetOriginalContentOperationCompleted, userState);
        }

        private void OnGetOriginalContentOperationCompleted(object arg) {
            if ((this.GetOriginalContentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetOriginalContentCompleted(this, new GetOriginalContentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/HasOriginalC" +
            "ontent", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool HasOriginalContent(string sessionId, ObjectVersionId compositionUid) {
            object[] results = this.Invoke("HasOriginalContent", new object[] {
                        sessionId,
                        compositionUid});
            return ((bool)(results[0]));
        }

        public System.IAsyncResult BeginHasOriginalContent(string sessionId, ObjectVersionId compositionUid, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("HasOriginalContent", new object[] {
                        sessionId,
                        compositionUid}, callback, asyncState);
        }

        public bool EndHasOriginalContent(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        public void HasOriginalContentAsync(string sessionId, ObjectVersionId compositionUid) {
            this.HasOriginalContentAsync(sessionId, compositionUid, null);
        }

        public void HasOriginalContentAsync(string sessionId, ObjectVersionId compositionUid, object userState) {
            if ((this.HasOriginalContentOperationCompleted == null)) {
                this.HasOriginalContentOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHasOriginalContentOperationCompleted);
            }
            this.InvokeAsync("HasOriginalContent", new object[] {
                        sessionId,
                        compositionUid}, this.HasOriginalContentOperationCompleted, userState);
        }

        private void OnHasOriginalContentOperationCompleted(object arg) {
            if ((this.HasOriginalContentCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HasOriginalContentCompleted(this, new HasOriginalContentCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/GetAllCompos" +
            "itions", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public XmlSerializableVersion[] GetAllCompositions(string sessionId, HierObjectId uid, bool includeOriginalContent) {
            object[] results = this.Invoke("GetAllCompositions", new object[] {
                        sessionId,
                        uid,
                        includeOriginalContent});
            return ((XmlSerializableVersion[])(results[0]));
        }

        public System.IAsyncResult BeginGetAllCompositions(string sessionId, HierObjectId uid, bool includeOriginalContent, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAllCompositions", new object[] {
                        sessionId,
                        uid,
                        includeOriginalContent}, callback, asyncState);
        }

        public XmlSerializableVersion[] EndGetAllCompositions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((XmlSerializableVersion[])(results[0]));
        }

        public void GetAllCompositionsAsync(string sessionId, HierObjectId uid, bool includeOriginalContent) {
            this.GetAllCompositionsAsync(sessionId, uid, includeOriginalContent, null);
        }

        public void GetAllCompositionsAsync(string sessionId, HierObjectId uid, bool includeOriginalContent, object userState) {
            if ((this.GetAllCompositionsOperationCompleted == null)) {
                this.GetAllCompositionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetAllCompositionsOperationCompleted);
            }
            this.InvokeAsync("GetAllCompositions", new object[] {
                        sessionId,
                        uid,
                        includeOriginalContent}, this.GetAllCompositionsOperationCompleted, userState);
        }

        private void OnGetAllCompositionsOperationCompleted(object arg) {
            if ((this.GetAllCompositionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetAllCompositionsCompleted(this, new GetAllCompositionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/GetCandidat" +
            "eCompositions", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TalroTor.EhrBank.ResultSet GetCandidateCompositions(string sessionId, HierObjectId ehrId, string[] compositionPaths, ArchetypeId compositionArchetypeId, string compositionCriteria) {
            object[] results = this.Invoke("GetCandidateCompositions", new object[] {
                        sessionId,
                        ehrId,
                        compositionPaths,
                        compositionArchetypeId,
                        compositionCriteria});
            return ((TalroTor.EhrBank.ResultSet)(results[0]));
        }

        public System.IAsyncResult BeginGetCandidateCompositions(string sessionId, HierObjectId ehrId, string[] compositionPaths, ArchetypeId compositionArchetypeId, string compositionCriteria, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCandidateCompositions", new object[] {
                        sessionId,
                        ehrId,
                        compositionPaths,
                        compositionArchetypeId,
                        compositionCriteria}, callback, asyncState);
        }

        public TalroTor.EhrBank.ResultSet EndGetCandidateCompositions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TalroTor.EhrBank.ResultSet)(results[0]));
        }

        public void GetCandidateCompositionsAsync(string sessionId, HierObjectId ehrId, string[] compositionPaths, ArchetypeId compositionArchetypeId, string compositionCriteria) {
            this.GetCandidateCompositionsAsync(sessionId, ehrId, compositionPaths, compositionArchetypeId, compositionCriteria, null);
        }

        public void GetCandidateCompositionsAsync(string sessionId, HierObjectId ehrId, string[] compositionPaths, ArchetypeId compositionArchetypeId, string compositionCriteria, object userState) {
            if ((this.GetCandidateCompositionsOperationCompleted == null)) {
                this.GetCandidateCompositionsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCandidateCompositionsOperationCompleted);
            }
            this.InvokeAsync("GetCandidateCompositions", new object[] {
                        sessionId,
                        ehrId,
                        compositionPaths,
                        compositionArchetypeId,
                        compositionCriteria}, this.GetCandidateCompositionsOperationCompleted, userState);
        }

        private void OnGetCandidateCompositionsOperationCompleted(object arg) {
            if ((this.GetCandidateCompositionsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCandidateCompositionsCompleted(this, new GetCandidateCompositionsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/GetComposit" +
            "ion", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("version", Namespace="http://schemas.openehr.org/v1")]
        public XmlSerializableVersion GetComposition(string sessionId, ObjectVersionId compositionUid, bool includeOriginalContent) {
            object[] results = this.Invoke("GetComposition", new object[] {
                        sessionId,
                        compositionUid,
                        includeOriginalContent});
            return ((XmlSerializableVersion)(results[0]));
        }

        public System.IAsyncResult BeginGetComposition(string sessionId, ObjectVersionId compositionUid, bool includeOriginalContent, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetComposition", new object[] {
                        sessionId,
                        compositionUid,
                        includeOriginalContent}, callback, asyncState);
        }

        public XmlSerializableVersion EndGetComposition(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((XmlSerializableVersion)(results[0]));
        }

        public void GetCompositionAsync(string sessionId, ObjectVersionId compositionUid, bool includeOriginalContent) {
            this.GetCompositionAsync(sessionId, compositionUid, includeOriginalContent, null);
        }

        public void GetCompositionAsync(string sessionId, ObjectVersionId compositionUid, bool includeOriginalContent, object userState) {
            if ((this.GetCompositionOperationCompleted == null)) {
                this.GetCompositionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCompositionOperationCompleted);
            }
            this.InvokeAsync("GetComposition", new object[] {
                        sessionId,
                        compositionUid,
                        includeOriginalContent}, this.GetCompositionOperationCompleted, userState);
        }

        private void OnGetCompositionOperationCompleted(object arg) {
            if ((this.GetCompositionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCompositionCompleted(this, new GetCompositionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/GetLatestC" +
            "omposition", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("version", Namespace="http://schemas.openehr.org/v1")]
        public XmlSerializableVersion GetLatestComposition(string sessionId, HierObjectId uid, bool includeOriginalContent) {
            object[] results = this.Invoke("GetLatestComposition", new object[] {
                        sessionId,
                        uid,
                        includeOriginalContent});
            return ((XmlSerializableVersion)(results[0]));
        }

        public System.IAsyncResult BeginGetLatestComposition(string sessionId, HierObjectId uid, bool includeOriginalContent, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLatestComposition", new object[] {
                        sessionId,
                        uid,
                        includeOriginalContent}, callback, asyncState);
        }

        public XmlSerializableVersion EndGetLatestComposition(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((XmlSerializableVersion)(results[0]));
        }

        public void GetLatestCompositionAsync(string sessionId, HierObjectId uid, bool includeOriginalContent) {
            this.GetLatestCompositionAsync(sessionId, uid, includeOriginalContent, null);
        }

        public void GetLatestCompositionAsync(string sessionId, HierObjectId uid, bool includeOriginalContent, object userState) {
            if ((this.GetLatestCompositionOperationCompleted == null)) {
                this.GetLatestCompositionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLatestCompositionOperationCompleted);
            }
            this.InvokeAsync("GetLatestComposition", new object[] {
                        sessionId,
                        uid,
                        includeOriginalContent}, this.GetLatestCompositionOperationCompleted, userState);
        }

        private void OnGetLatestCompositionOperationCompleted(object arg) {
            if ((this.GetLatestCompositionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLatestCompositionCompleted(this, new GetLatestCompositionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/GetLatestT" +
            "runkComposition", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("version", Namespace="http://schemas.openehr.org/v1")]
        public XmlSerializableVersion GetLatestTrunkComposition(string sessionId, HierObjectId uid, bool includeOriginalContent) {
            object[] results = this.Invoke("GetLatestTrunkComposition", new object[] {
                        sessionId,
                        uid,
                        includeOriginalContent});
            return ((XmlSerializableVersion)(results[0]));
        }

        public System.IAsyncResult BeginGetLatestTrunkComposition(string sessionId, HierObjectId uid, bool includeOriginalContent, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLatestTrunkComposition", new object[] {
                        sessionId,
                        uid,
                        includeOriginalContent}, callback, asyncState);
        }

        public XmlSerializableVersion EndGetLatestTrunkComposition(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((XmlSerializableVersion)(results[0]));
        }

        public void GetLatestTrunkCompositionAsync(string sessionId, HierObjectId uid, bool includeOriginalContent) {
            this.GetLatestTrunkCompositionAsync(sessionId, uid, includeOriginalContent, null);
        }

        public void GetLatestTrunkCompositionAsync(string sessionId, HierObjectId uid, bool includeOriginalContent, object userState) {
            if ((this.GetLatestTrunkCompositionOperationCompleted == null)) {
                this.GetLatestTrunkCompositionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLatestTrunkCompositionOperationCompleted);
            }
            this.InvokeAsync("GetLatestTrunkComposition", new object[] {
                        sessionId,
                        uid,
                        includeOriginalContent}, this.GetLatestTrunkCompositionOperationCompleted, userState);
        }

        private void OnGetLatestTrunkCompositionOperationCompleted(object arg) {
            if ((this.GetLatestTrunkCompositionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLatestTrunkCompositionCompleted(this, new GetLatestTrunkCompositionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/EhrStatusLa" +
            "testTrunkVersion", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("version", Namespace="http://schemas.openehr.org/v1")]
        public XmlSerializableVersion EhrStatusLatestTrunkVersion(string sessionId, HierObjectId ehrId) {
            object[] results = this.Invoke("EhrStatusLatestTrunkVersion", new object[] {
                        sessionId,
                        ehrId});
            return ((XmlSerializableVersion)(results[0]));
        }

        public System.IAsyncResult BeginEhrStatusLatestTrunkVersion(string sessionId, HierObjectId ehrId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EhrStatusLatestTrunkVersion", new object[] {
                        sessionId,
                        ehrId}, callback, asyncState);
        }

        public XmlSerializableVersion EndEhrStatusLatestTrunkVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((XmlSerializableVersion)(results[0]));
        }

        public void EhrStatusLatestTrunkVersionAsync(string sessionId, HierObjectId ehrId) {
            this.EhrStatusLatestTrunkVersionAsync(sessionId, ehrId, null);
        }

        public void EhrStatusLatestTrunkVersionAsync(string sessionId, HierObjectId ehrId, object userState) {
            if ((this.EhrStatusLatestTrunkVersionOperationCompleted == null)) {
                this.EhrStatusLatestTrunkVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnEhrStatusLatestTrunkVersionOperationCompleted);
            }
            this.InvokeAsync("EhrStatusLatestTrunkVersion", new object[] {
                        sessionId,
                        ehrId}, this.EhrStatusLatestTrunkVersionOperationCompleted, userState);
        }

        private void OnEhrStatusLatestTrunkVersionOperationCompleted(object arg) {
            if ((this.EhrStatusLatestTrunkVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.EhrStatusLatestTrunkVersionCompleted(this, new EhrStatusLatestTrunkVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/GetVersioned" +
            "Composition", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("versioned_object", Namespace="http://schemas.openehr.org/v1")]
        public XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition> GetVersionedComposition(string sessionId, HierObjectId compositionId, string versionTime, bool includeOriginalContent) {
            object[] results = this.Invoke("GetVersionedComposition", new object[] {
                        sessionId,
                        compositionId,
                        versionTime,
                        includeOriginalContent});
            return ((XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition>)(results[0]));
        }

        public System.IAsyncResult BeginGetVersionedComposition(string sessionId, HierObjectId compositionId, string versionTime, bool includeOriginalContent, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetVersionedComposition", new object[] {
                        sessionId,
                        compositionId,
                        versionTime,
                        includeOriginalContent}, callback, asyncState);
        }

        public XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition> EndGetVersionedComposition(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition>)(results[0]));
        }

        public void GetVersionedCompositionAsync(string sessionId, HierObjectId compositionId, string versionTime, bool includeOriginalContent) {
            this.GetVersionedCompositionAsync(sessionId, compositionId, versionTime, includeOriginalContent, null);
        }

        public void GetVersionedCompositionAsync(string sessionId, HierObjectId compositionId, string versionTime, bool includeOriginalContent, object userState) {
            if ((this.GetVersionedCompositionOperationCompleted == null)) {
                this.GetVersionedCompositionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetVersionedCompositionOperationCompleted);
            }
            this.InvokeAsync("GetVersionedComposition", new object[] {
                        sessionId,
                        compositionId,
                        versionTime,
                        includeOriginalContent}, this.GetVersionedCompositionOperationCompleted, userState);
        }

        private void OnGetVersionedCompositionOperationCompleted(object arg) {
            if ((this.GetVersionedCompositionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetVersionedCompositionCompleted(this, new GetVersionedCompositionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/GetComposit" +
            "ionVersion", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("versioned_object", Namespace="http://schemas.openehr.org/v1")]
        public XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition> GetCompositionVersion(string sessionId, ObjectVersionId versionUid, bool includeOriginalContent) {
            object[] results = this.Invoke("GetCompositionVersion", new object[] {
                        sessionId,
                        versionUid,
                        includeOriginalContent});
            return ((XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition>)(results[0]));
        }

        public System.IAsyncResult BeginGetCompositionVersion(string sessionId, ObjectVersionId versionUid, bool includeOriginalContent, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCompositionVersion", new object[] {
                        sessionId,
                        versionUid,
                        includeOriginalContent}, callback, asyncState);
        }

        public XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition> EndGetCompositionVersion(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition>)(results[0]));
        }

        public void GetCompositionVersionAsync(string sessionId, ObjectVersionId versionUid, bool includeOriginalContent) {
            this.GetCompositionVersionAsync(sessionId, versionUid, includeOriginalContent, null);
        }

        public void GetCompositionVersionAsync(string sessionId, ObjectVersionId versionUid, bool includeOriginalContent, object userState) {
            if ((this.GetCompositionVersionOperationCompleted == null)) {
                this.GetCompositionVersionOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetCompositionVersionOperationCompleted);
            }
            this.InvokeAsync("GetCompositionVersion", new object[] {
                        sessionId,
                        versionUid,
                        includeOriginalContent}, this.GetCompositionVersionOperationCompleted, userState);
        }

        private void OnGetCompositionVersionOperationCompleted(object arg) {
            if ((this.GetCompositionVersionCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetCompositionVersionCompleted(this, new GetCompositionVersionCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://ehrbank.example/TalroTor/EhrBank/EhrService/RunAndRetrieve" +
            "Query", RequestNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", ResponseNamespace="http://ehrbank.example/TalroTor/EhrBank/EhrService", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public TalroTor.EhrBank.ResultSet RunAndRetrieveQuery(string sessionId, string queryStatement) {
            object[] results = this.Invoke("RunAndRetrieveQuery", new object[] {
                        sessionId,
                        queryStatement});
            return ((TalroTor.EhrBank.ResultSet)(results[0]));
        }

        public System.IAsyncResult BeginRunAndRetrieveQuery(string sessionId, string queryStatement, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("RunAndRetrieveQuery", new object[] {
                        sessionId,
                        queryStatement}, callback, asyncState);
        }

        public TalroTor.EhrBank.ResultSet EndRunAndRetrieveQuery(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((TalroTor.EhrBank.ResultSet)(results[0]));
        }

        public void RunAndRetrieveQueryAsync(string sessionId, string queryStatement) {
            this.RunAndRetrieveQueryAsync(sessionId, queryStatement, null);
        }

        public void RunAndRetrieveQueryAsync(string sessionId, string queryStatement, object userState) {
            if ((this.RunAndRetrieveQueryOperationCompleted == null)) {
                this.RunAndRetrieveQueryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRunAndRetrieveQueryOperationCompleted);
            }
            this.InvokeAsync("RunAndRetrieveQuery", new object[] {
                        sessionId,
                        queryStatement}, this.RunAndRetrieveQueryOperationCompleted, userState);
        }

        private void OnRunAndRetrieveQueryOperationCompleted(object arg) {
            if ((this.RunAndRetrieveQueryCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RunAndRetrieveQueryCompleted(this, new RunAndRetrieveQueryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }

        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}
