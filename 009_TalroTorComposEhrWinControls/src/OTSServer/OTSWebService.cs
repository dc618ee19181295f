namespace TalroTor.ComposEhr.WinControls.OTSServer
{
	public partial class OTSWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
		/// <remarks/>
		public event TerminologyRelationshipGoDownPagedCompletedEventHandler TerminologyRelationshipGoDownPagedCompleted {
			add { terminologyRelationshipGoDownPagedCompleted += value; }
			remove { terminologyRelationshipGoDownPagedCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyRelationshipGoUpCompletedEventHandler TerminologyRelationshipGoUpCompleted {
			add { terminologyRelationshipGoUpCompleted += value; }
			remove { terminologyRelationshipGoUpCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyRelationshipGoUpPagedCompletedEventHandler TerminologyRelationshipGoUpPagedCompleted {
			add { terminologyRelationshipGoUpPagedCompleted += value; }
			remove { terminologyRelationshipGoUpPagedCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyBrowserOpenCompletedEventHandler TerminologyBrowserOpenCompleted {
			add { terminologyBrowserOpenCompleted += value; }
			remove { terminologyBrowserOpenCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyBrowserOpenPagedCompletedEventHandler TerminologyBrowserOpenPagedCompleted {
			add { terminologyBrowserOpenPagedCompleted += value; }
			remove { terminologyBrowserOpenPagedCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyGetTraversalDirectionCompletedEventHandler TerminologyGetTraversalDirectionCompleted {
			add { terminologyGetTraversalDirectionCompleted += value; }
			remove { terminologyGetTraversalDirectionCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyGetRelationshipsCompletedEventHandler TerminologyGetRelationshipsCompleted {
			add { terminologyGetRelationshipsCompleted += value; }
			remove { terminologyGetRelationshipsCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyGetConceptRegExpMaskCompletedEventHandler TerminologyGetConceptRegExpMaskCompleted {
			add { terminologyGetConceptRegExpMaskCompleted += value; }
			remove { terminologyGetConceptRegExpMaskCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyGetPropertiesCompletedEventHandler TerminologyGetPropertiesCompleted {
			add { terminologyGetPropertiesCompleted += value; }
			remove { terminologyGetPropertiesCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyGetLanguagesCompletedEventHandler TerminologyGetLanguagesCompleted {
			add { terminologyGetLanguagesCompleted += value; }
			remove { terminologyGetLanguagesCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyGetTerminologyProvidersCompletedEventHandler TerminologyGetTerminologyProvidersCompleted {
			add { terminologyGetTerminologyProvidersCompleted += value; }
			remove { terminologyGetTerminologyProvidersCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyProviderGetTermsForConceptCompletedEventHandler TerminologyProviderGetTermsForConceptCompleted {
			add { terminologyProviderGetTermsForConceptCompleted += value; }
			remove { terminologyProviderGetTermsForConceptCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyProviderGetRelationshipsCompletedEventHandler TerminologyProviderGetRelationshipsCompleted {
			add { terminologyProviderGetRelationshipsCompleted += value; }
			remove { terminologyProviderGetRelationshipsCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyProviderGetPropertiesCompletedEventHandler TerminologyProviderGetPropertiesCompleted {
			add { terminologyProviderGetPropertiesCompleted += value; }
			remove { terminologyProviderGetPropertiesCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyBrowserTextSearchCompletedEventHandler TerminologyBrowserTextSearchCompleted {
			add { terminologyBrowserTextSearchCompleted += value; }
			remove { terminologyBrowserTextSearchCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyBrowserTextSearchPagedCompletedEventHandler TerminologyBrowserTextSearchPagedCompleted {
			add { terminologyBrowserTextSearchPagedCompleted += value; }
			remove { terminologyBrowserTextSearchPagedCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyBrowserGetConceptDetailsCompletedEventHandler TerminologyBrowserGetConceptDetailsCompleted {
			add { terminologyBrowserGetConceptDetailsCompleted += value; }
			remove { terminologyBrowserGetConceptDetailsCompleted -= value; }
		}

		/// <remarks/>
		public event QueryGoDownCompletedEventHandler QueryGoDownCompleted {
			add { queryGoDownCompleted += value; }
			remove { queryGoDownCompleted -= value; }
		}

		/// <remarks/>
		public event QueryGoDownPagedCompletedEventHandler QueryGoDownPagedCompleted {
			add { queryGoDownPagedCompleted += value; }
			remove { queryGoDownPagedCompleted -= value; }
		}

		/// <remarks/>
		public event QueryGoUpCompletedEventHandler QueryGoUpCompleted {
			add { queryGoUpCompleted += value; }
			remove { queryGoUpCompleted -= value; }
		}

		/// <remarks/>
		public event QueryGoUpPagedCompletedEventHandler QueryGoUpPagedCompleted {
			add { queryGoUpPagedCompleted += value; }
			remove { queryGoUpPagedCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyGetConceptForTermCompletedEventHandler TerminologyGetConceptForTermCompleted {
			add { terminologyGetConceptForTermCompleted += value; }
			remove { terminologyGetConceptForTermCompleted -= value; }
		}

		/// <remarks/>
		public event QueryGetTermsForConceptCompletedEventHandler QueryGetTermsForConceptCompleted {
			add { queryGetTermsForConceptCompleted += value; }
			remove { queryGetTermsForConceptCompleted -= value; }
		}

		/// <remarks/>
		public event ResultSubsetGetTermsForConceptCompletedEventHandler ResultSubsetGetTermsForConceptCompleted {
			add { resultSubsetGetTermsForConceptCompleted += value; }
			remove { resultSubsetGetTermsForConceptCompleted -= value; }
		}

		/// <remarks/>
		public event TerminologyGetTermsForConceptCompletedEventHandler TerminologyGetTermsForConceptCompleted {
			add { terminologyGetTermsForConceptCompleted += value; }
			remove { terminologyGetTermsForConceptCompleted -= value; }
		}
	}
}
