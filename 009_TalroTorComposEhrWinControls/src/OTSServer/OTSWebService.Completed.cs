namespace TalroTor.ComposEhr.WinControls.OTSServer {
    
    
    public partial class OTSWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback CancelRegistrationOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDefaultTerminologyProvidersOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetTerminologiesOperationCompleted;
        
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
        
        private System.Threading.SendOrPostCallback TextSearchOperationCompleted;
        
        private System.Threading.SendOrPostCallback TextSearchPagedOperationCompleted;
        
        private System.Threading.SendOrPostCallback TextSearchResultSubsetPagedOperationCompleted;
        
        private System.ComponentModel.AsyncCompletedEventHandler j;
        
        private System.ComponentModel.AsyncCompletedEventHandler k;
        
        private System.ComponentModel.AsyncCompletedEventHandler l;
        
        private OpenQueryCompletedEventHandler n;
        
        private OpenQueryPagedCompletedEventHandler o;
        
        private TermSearchCompletedEventHandler p;
        
        private TextSearchCompletedEventHandler q;
        
        private TextSearchPagedCompletedEventHandler r;
        
        private TerminologyBrowserGoDownCompletedEventHandler s;
        
        private TerminologyBrowserGoDownPagedCompletedEventHandler t;
        
        private TerminologyBrowserGoUpCompletedEventHandler u;
        
        private TerminologyBrowserGoUpPagedCompletedEventHandler v;
        
        private TerminologyRelationshipGoDownCompletedEventHandler w;
        
        private TerminologyRelationshipGoDownPagedCompletedEventHandler x;
        
        private TerminologyRelationshipGoUpCompletedEventHandler y;
        
        private TerminologyRelationshipGoUpPagedCompletedEventHandler z;
        
        private TerminologyBrowserOpenCompletedEventHandler aa;
        
        private TerminologyBrowserOpenPagedCompletedEventHandler ab;
        
        private TerminologyGetTraversalDirectionCompletedEventHandler ac;
        
        private TerminologyGetRelationshipsCompletedEventHandler ad;
        
        private TerminologyGetConceptRegExpMaskCompletedEventHandler ae;
        
        private TerminologyGetPropertiesCompletedEventHandler af;
        
        private TerminologyGetLanguagesCompletedEventHandler ag;
        
        private TerminologyGetTerminologyProvidersCompletedEventHandler ah;
        
        private TerminologyProviderGetTermsForConceptCompletedEventHandler ai;
        
        private TerminologyProviderGetRelationshipsCompletedEventHandler aj;
        
        private TerminologyProviderGetPropertiesCompletedEventHandler ak;
        
        private TerminologyBrowserTextSearchCompletedEventHandler al;
        
        private TerminologyBrowserTextSearchPagedCompletedEventHandler am;
        
        private TerminologyBrowserGetConceptDetailsCompletedEventHandler an;
        
        private QueryGoDownCompletedEventHandler ao;
        
        private QueryGoDownPagedCompletedEventHandler ap;
        
        private QueryGoUpCompletedEventHandler aq;
        
        private QueryGoUpPagedCompletedEventHandler ar;
        
        private TerminologyGetConceptForTermCompletedEventHandler at;
        
        private QueryGetTermsForConceptCompletedEventHandler au;
        
        private ResultSubsetGetTermsForConceptCompletedEventHandler av;
        
        private TerminologyGetTermsForConceptCompletedEventHandler aw;
        
        private TerminologyGetPreferredTermsCompletedEventHandler ax;
        
        private QueryGetAllTermsCompletedEventHandler ay;
        
        private QueryGetAllConceptsCompletedEventHandler az;
        
        private QueryGetTreeCompletedEventHandler ba;
        
        private QueryExportLatestResultSubsetCompletedEventHandler bb;
        
        private QueryImportLatestResultSubsetCompletedEventHandler bc;
        
        private QueryGetVersionsCompletedEventHandler bd;
        
        private QueryGetSourceCompletedEventHandler be;
        
        private QueryContainsTermCompletedEventHandler bf;
        
        private TerminologyIsTermDescendantOfTermCompletedEventHandler bg;
        
        private TerminologyIsTermDescendantOfConceptCompletedEventHandler bh;
        
        private QueryIsRegisteredCompletedEventHandler bi;
        
        private UnRegisterQueryCompletedEventHandler bj;
        
        private UnRegisterAllQueriesCompletedEventHandler bk;
        
        private UnRegisterQueryVersionCompletedEventHandler bl;
        
        private UnRegisterResultSubsetCompletedEventHandler bm;
        
        private GetRegisteredQueriesCompletedEventHandler bn;
        
        private RegisterQueryVersionCompletedEventHandler bo;
        
        private RegisterQueryVersionSourceCompletedEventHandler bp;
        
        private CancelEvaluationCompletedEventHandler bq;
        
        private ResultSubsetGoDownPagedCompletedEventHandler br;
        
        private ResultSubsetGoUpPagedCompletedEventHandler bs;
        
        private ResultSubsetTextSearchPagedCompletedEventHandler bt;
        
        private ResultSubsetOpenPagedCompletedEventHandler bu;
        
        private ResultSubsetTermSearchCompletedEventHandler bv;
        
        private TextSearchResultSubsetPagedCompletedEventHandler bw;
        
        private GetAllTerminologyProvidersCompletedEventHandler cx;
        
        private GetDefaultTerminologyProviderNameCompletedEventHandler cy;
        
        private dummyQueryNavigationNodeCompletedEventHandler cz;
        
        private IsAvailableCompletedEventHandler da;
                /// <remarks/>
        public event System.ComponentModel.AsyncCompletedEventHandler CancelRegistrationCompleted {
            add { this.l += value; }
            remove { this.l -= value; }
        }
        
        /// <remarks/>
        public event OpenQueryCompletedEventHandler OpenQueryCompleted {
            add { this.n += value; }
            remove { this.n -= value; }
        }
        
        /// <remarks/>
        public event OpenQueryPagedCompletedEventHandler OpenQueryPagedCompleted {
            add { this.o += value; }
            remove { this.o -= value; }
        }
        
        /// <remarks/>
        public event System.ComponentModel.AsyncCompletedEventHandler RegisterQueryCompleted {
            add { this.j += value; }
            remove { this.j -= value; }
        }
        
        /// <remarks/>
        public event System.ComponentModel.AsyncCompletedEventHandler RegisterQuerySourceCompleted {
            add { this.k += value; }
            remove { this.k -= value; }
        }
        
        /// <remarks/>
        public event TermSearchCompletedEventHandler TermSearchCompleted {
            add { this.p += value; }
            remove { this.p -= value; }
        }
        
        /// <remarks/>
        public event TerminologyBrowserGoDownCompletedEventHandler TerminologyBrowserGoDownCompleted {
            add { this.s += value; }
            remove { this.s -= value; }
        }
        
        /// <remarks/>
        public event TerminologyBrowserGoDownPagedCompletedEventHandler TerminologyBrowserGoDownPagedCompleted {
            add { this.t += value; }
            remove { this.t -= value; }
        }
        
        /// <remarks/>
        public event TerminologyBrowserGoUpCompletedEventHandler TerminologyBrowserGoUpCompleted {
            add { this.u += value; }
            remove { this.u -= value; }
        }
        
        /// <remarks/>
        public event TerminologyBrowserGoUpPagedCompletedEventHandler TerminologyBrowserGoUpPagedCompleted {
            add { this.v += value; }
            remove { this.v -= value; }
        }
        
        /// <remarks/>
        public event TerminologyRelationshipGoDownCompletedEventHandler TerminologyRelationshipGoDownCompleted {
            add { this.w += value; }
            remove { this.w -= value; }
        }
        
        /// <remarks/>
        public event TextSearchCompletedEventHandler TextSearchCompleted {
            add { this.q += value; }
            remove { this.q -= value; }
        }
        
        /// <remarks/>
        public event TextSearchPagedCompletedEventHandler TextSearchPagedCompleted {
            add { this.r += value; }
            remove { this.r -= value; }
        }
        
        /// <remarks/>
        public void GetDefaultTerminologyProvidersAsync(object userState) {
            if ((this.GetDefaultTerminologyProvidersOperationCompleted == null)) {
                this.GetDefaultTerminologyProvidersOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDefaultTerminologyProvidersOperationCompleted);
            }
            this.InvokeAsync("GetDefaultTerminologyProviders", new object[0], this.GetDefaultTerminologyProvidersOperationCompleted, userState);
        }
        
        private void OnGetDefaultTerminologyProvidersOperationCompleted(object arg) {
            if ((this.GetDefaultTerminologyProvidersCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDefaultTerminologyProvidersCompleted(this, new GetDefaultTerminologyProvidersCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        private void OnQueryImportLatestResultSubsetOperationCompleted(object arg) {
            if ((this.bc != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.bc(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}
