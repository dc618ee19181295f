namespace TalroTor.ComposEhr.WinControls.OTSServer {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    public partial class OTSWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public event TerminologyProviderGoDownCompletedEventHandler TerminologyProviderGoDownCompleted;
        
        /// <remarks/>
        public event TerminologyProviderGoDownPagedCompletedEventHandler TerminologyProviderGoDownPagedCompleted;
        
        /// <remarks/>
        public event TerminologyProviderGoUpCompletedEventHandler TerminologyProviderGoUpCompleted;
        
        /// <remarks/>
        public event TerminologyProviderGoUpPagedCompletedEventHandler TerminologyProviderGoUpPagedCompleted;
        
        /// <remarks/>
        public event TerminologyProviderRelationshipGoDownCompletedEventHandler TerminologyProviderRelationshipGoDownCompleted;
        
        /// <remarks/>
        public event TerminologyProviderRelationshipGoDownPagedCompletedEventHandler TerminologyProviderRelationshipGoDownPagedCompleted;
        
        /// <remarks/>
        public event TerminologyProviderRelationshipGoUpCompletedEventHandler TerminologyProviderRelationshipGoUpCompleted;
        
        /// <remarks/>
        public event TerminologyProviderRelationshipGoUpPagedCompletedEventHandler TerminologyProviderRelationshipGoUpPagedCompleted;
        
        /// <remarks/>
        public event TerminologyProviderOpenCompletedEventHandler TerminologyProviderOpenCompleted;
        
        /// <remarks/>
        public event TerminologyProviderOpenPagedCompletedEventHandler TerminologyProviderOpenPagedCompleted;
        
        /// <remarks/>
        public event TerminologyProviderGetConceptDetailsCompletedEventHandler TerminologyProviderGetConceptDetailsCompleted;
        
        /// <remarks/>
        public event TerminologyProviderGetLanguagesCompletedEventHandler TerminologyProviderGetLanguagesCompleted;
        
        /// <remarks/>
        public event TerminologyProviderTextSearchCompletedEventHandler TerminologyProviderTextSearchCompleted;
        
        /// <remarks/>
        public event TerminologyProviderTextSearchPagedCompletedEventHandler TerminologyProviderTextSearchPagedCompleted;
        
        /// <remarks/>
        public event QueryVersionSetLockedStatusCompletedEventHandler QueryVersionSetLockedStatusCompleted;
        
        /// <remarks/>
        public event QueryVersionGetDefaultBindingsCompletedEventHandler QueryVersionGetDefaultBindingsCompleted;
        
        /// <remarks/>
        public event QueryVersionEvaluateCompletedEventHandler QueryVersionEvaluateCompleted;
        
        /// <remarks/>
        public event QueryVersionGoDownPagedCompletedEventHandler QueryVersionGoDownPagedCompleted;
        
        /// <remarks/>
        public event QueryVersionGoUpPagedCompletedEventHandler QueryVersionGoUpPagedCompleted;
        
        /// <remarks/>
        public event QueryVersionOpenPagedCompletedEventHandler QueryVersionOpenPagedCompleted;
        
        /// <remarks/>
        public event QueryVersionTextSearchPagedCompletedEventHandler QueryVersionTextSearchPagedCompleted;
        
        /// <remarks/>
        public event QueryVersionTermSearchCompletedEventHandler QueryVersionTermSearchCompleted;
        
        /// <remarks/>
        public event QueryVersionGetSourceCompletedEventHandler QueryVersionGetSourceCompleted;
        
        /// <remarks/>
        public event GetTerminologiesCompletedEventHandler GetTerminologiesCompleted;
        
        /// <remarks/>
        public event GetDefaultTerminologyProvidersCompletedEventHandler GetDefaultTerminologyProvidersCompleted;
    }
}
