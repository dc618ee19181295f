/*
 * Declares the completion callbacks and their argument types for the asynchronous forms of the EHR
 * web service operations. Each operation that returns a value gets an AsyncCompletedEventArgs
 * subclass that keeps the raw object array from the completed call. Its Result property first
 * calls RaiseExceptionIfNecessary, which throws if the call failed or was cancelled, and only then
 * casts element 0 to the operation's return type. Operations without a return value use plain
 * AsyncCompletedEventArgs, so their handlers must check Error and Cancelled themselves.
 */
namespace TalroTor.EhrBank.WsClient {
    using TalroTor.OpenEhrV1.Support.Identification;
    using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
    using TalroTor.OpenEhrV1.Extract.Common.XmlSerializable;
    
    
    /// <summary>
    /// Closing a session returns nothing, so the handler sees only the error, the cancel flag and
    /// the user state of the base arguments.
    /// </summary>
    public delegate void CloseSessionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <summary>
    /// A transaction close yields no value, so a handler must test Error before treating the call
    /// as done.
    /// </summary>
    public delegate void CloseTransactionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <summary>
    /// Called when a contribution commit finishes. EhrServiceClient.CommitContribution uses the
    /// synchronous form after wrapping each version.
    /// </summary>
    public delegate void CommitContributionCompletedEventHandler(object sender, CommitContributionCompletedEventArgs e);

    public partial class CommitContributionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// The call's return values as delivered, with the CommitStatus in element 0. The array
        /// reference is stored as given, not copied.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal, so only code in this assembly can build these arguments. The exception, cancel
        /// flag and userState go straight to the base class.
        /// </summary>
        internal CommitContributionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TalroTor.EhrBank.CommitStatus Result {
            get {
                // On a failed call this throws TargetInvocationException wrapping the error, and
                // on a cancelled call InvalidOperationException. The cast below therefore runs
                // only after success.
                this.RaiseExceptionIfNecessary();
                return ((TalroTor.EhrBank.CommitStatus)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is a HierObjectId, the same type EhrServiceClient.CreateEhr returns from the
    /// synchronous operation.
    /// </summary>
    public delegate void CreateEhrCompletedEventHandler(object sender, CreateEhrCompletedEventArgs e);

    public partial class CreateEhrCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CreateEhrCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public HierObjectId Result {
            get {
                this.RaiseExceptionIfNecessary();
                // A reference cast: a null element 0 comes back as null instead of throwing.
                return ((HierObjectId)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// The synchronous FindEhrId backs both FindEhr and FindEHRs. FindEHRs turns a null id into an
    /// empty list.
    /// </summary>
    public delegate void FindEhrIdCompletedEventHandler(object sender, FindEhrIdCompletedEventArgs e);

    public partial class FindEhrIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal FindEhrIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public HierObjectId Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((HierObjectId)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is the subject id as a string, matching what EhrServiceClient.GetSubjectId returns
    /// for an EHR id and namespace.
    /// </summary>
    public delegate void GetSubjectIdCompletedEventHandler(object sender, GetSubjectIdCompletedEventArgs e);

    public partial class GetSubjectIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetSubjectIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is the system id string that EhrServiceClient.GetSystemId returns synchronously.
    /// </summary>
    public delegate void GetSystemIdCompletedEventHandler(object sender, GetSystemIdCompletedEventArgs e);

    public partial class GetSystemIdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetSystemIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is a bool taken from element 0.
    /// </summary>
    public delegate void HasTransactionCompletedEventHandler(object sender, HasTransactionCompletedEventArgs e);

    public partial class HasTransactionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal HasTransactionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Unboxing to bool: a null element 0 throws NullReferenceException instead of
                // giving false.
                return ((bool)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is the session id string. It is the value that every later call of EhrServiceClient
    /// takes as sessionId.
    /// </summary>
    public delegate void OpenSessionCompletedEventHandler(object sender, OpenSessionCompletedEventArgs e);

    public partial class OpenSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal OpenSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Opening a transaction yields no value; the handler sees only the base arguments.
    /// </summary>
    public delegate void OpenTransactionCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <summary>
    /// No value comes back. EhrServiceClient.ReleaseResults uses the synchronous form of this
    /// operation.
    /// </summary>
    public delegate void ReleaseResultCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <summary>
    /// Result is a ResultSet, one page of a query started with RunQuery.
    /// </summary>
    public delegate void RetreiveResultsCompletedEventHandler(object sender, RetreiveResultsCompletedEventArgs e);

    public partial class RetreiveResultsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RetreiveResultsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// The same ResultSet type whose TotalResults HasResults reads after a zero-row retrieval.
        /// </summary>
        public TalroTor.EhrBank.ResultSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TalroTor.EhrBank.ResultSet)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is an int unboxed from element 0.
    /// </summary>
    public delegate void RunQueryCompletedEventHandler(object sender, RunQueryCompletedEventArgs e);

    public partial class RunQueryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RunQueryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public int Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Unboxing to int: a null element 0 throws NullReferenceException rather than
                // giving 0.
                return ((int)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Seeking within results yields no value; only the base arguments are passed.
    /// </summary>
    public delegate void SeekResultCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);

    /// <summary>
    /// Result is a bool. EhrServiceClient.IsOpenSession relies on the synchronous IsValidSession
    /// operation.
    /// </summary>
    public delegate void IsValidSessionCompletedEventHandler(object sender, IsValidSessionCompletedEventArgs e);

    public partial class IsValidSessionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal IsValidSessionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is the DvEncapsulated content that EhrServiceClient.GetOriginalContent returns for a
    /// version uid.
    /// </summary>
    public delegate void GetOriginalContentCompletedEventHandler(object sender, GetOriginalContentCompletedEventArgs e);

    public partial class GetOriginalContentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetOriginalContentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public DvEncapsulated Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DvEncapsulated)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is a bool; like every unboxing here, it throws if element 0 is null.
    /// </summary>
    public delegate void HasOriginalContentCompletedEventHandler(object sender, HasOriginalContentCompletedEventArgs e);

    public partial class HasOriginalContentCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal HasOriginalContentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is the whole XmlSerializableVersion array, cast in one step from element 0.
    /// </summary>
    public delegate void GetAllCompositionsCompletedEventHandler(object sender, GetAllCompositionsCompletedEventArgs e);

    public partial class GetAllCompositionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetAllCompositionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public XmlSerializableVersion[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((XmlSerializableVersion[])(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is a ResultSet. In the synchronous path EhrServiceClient joins the criteria with
    /// "and" before the call.
    /// </summary>
    public delegate void GetCandidateCompositionsCompletedEventHandler(object sender, GetCandidateCompositionsCompletedEventArgs e);

    public partial class GetCandidateCompositionsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetCandidateCompositionsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TalroTor.EhrBank.ResultSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TalroTor.EhrBank.ResultSet)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is a single XmlSerializableVersion, cast from element 0.
    /// </summary>
    public delegate void GetCompositionCompletedEventHandler(object sender, GetCompositionCompletedEventArgs e);

    public partial class GetCompositionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetCompositionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public XmlSerializableVersion Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((XmlSerializableVersion)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is a single XmlSerializableVersion, reached through RaiseExceptionIfNecessary like
    /// the rest.
    /// </summary>
    public delegate void GetLatestCompositionCompletedEventHandler(object sender, GetLatestCompositionCompletedEventArgs e);

    public partial class GetLatestCompositionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetLatestCompositionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public XmlSerializableVersion Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((XmlSerializableVersion)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is a single XmlSerializableVersion, again read from element 0 after the error and
    /// cancel checks.
    /// </summary>
    public delegate void GetLatestTrunkCompositionCompletedEventHandler(object sender, GetLatestTrunkCompositionCompletedEventArgs e);

    public partial class GetLatestTrunkCompositionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetLatestTrunkCompositionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public XmlSerializableVersion Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((XmlSerializableVersion)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is a ResultSet; the synchronous form serves both RunAndRetrieveQuery and
    /// ExcecuteQuery.
    /// </summary>
    public delegate void RunAndRetrieveQueryCompletedEventHandler(object sender, RunAndRetrieveQueryCompletedEventArgs e);

    public partial class RunAndRetrieveQueryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal RunAndRetrieveQueryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public TalroTor.EhrBank.ResultSet Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((TalroTor.EhrBank.ResultSet)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is an XmlSerializableVersion. The synchronous form feeds GetEhr and GetEhrStatus,
    /// which read its Version.
    /// </summary>
    public delegate void EhrStatusLatestTrunkVersionCompletedEventHandler(object sender, EhrStatusLatestTrunkVersionCompletedEventArgs e);

    public partial class EhrStatusLatestTrunkVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal EhrStatusLatestTrunkVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public XmlSerializableVersion Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((XmlSerializableVersion)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is a serializable versioned composition. The synchronous form backs GetComposition by
    /// object id and GetCompositions.
    /// </summary>
    public delegate void GetVersionedCompositionCompletedEventHandler(object sender, GetVersionedCompositionCompletedEventArgs e);

    public partial class GetVersionedCompositionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetVersionedCompositionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition> Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition>)(this.results[0]));
            }
        }
    }

    /// <summary>
    /// Result is a serializable versioned composition. The synchronous form backs GetComposition by
    /// version uid.
    /// </summary>
    public delegate void GetCompositionVersionCompletedEventHandler(object sender, GetCompositionVersionCompletedEventArgs e);

    public partial class GetCompositionVersionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetCompositionVersionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition> Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((XmlSerializableXVersionedObject<TalroTor.OpenEhrV1.Composition.Composition>)(this.results[0]));
            }
        }
    }

}
