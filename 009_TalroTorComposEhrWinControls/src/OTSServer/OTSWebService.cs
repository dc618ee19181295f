namespace TalroTor.ComposEhr.WinControls.OTSServer
{
	public partial class OTSWebService : System.Web.Services.Protocols.SoapHttpClientProtocol {
		/// <remarks/>
		public event TerminologyRelationshipGoDownPagedCompletedEventHandler TerminologyRelationshipGoDownPagedCompleted {
			add { x += value; }
			remove { x -= value; }
		}

		/// <remarks/>
		public event TerminologyRelationshipGoUpCompletedEventHandler TerminologyRelationshipGoUpCompleted {
			add { y += value; }
			remove { y -= value; }
		}

		/// <remarks/>
		public event TerminologyRelationshipGoUpPagedCompletedEventHandler TerminologyRelationshipGoUpPagedCompleted {
			add { z += value; }
			remove { z -= value; }
		}

		/// <remarks/>
		public event TerminologyBrowserOpenCompletedEventHandler TerminologyBrowserOpenCompleted {
			add { aa += value; }
			remove { aa -= value; }
		}

		/// <remarks/>
		public event TerminologyBrowserOpenPagedCompletedEventHandler TerminologyBrowserOpenPagedCompleted {
			add { ab += value; }
			remove { ab -= value; }
		}

		/// <remarks/>
		public event TerminologyGetTraversalDirectionCompletedEventHandler TerminologyGetTraversalDirectionCompleted {
			add { ac += value; }
			remove { ac -= value; }
		}

		/// <remarks/>
		public event TerminologyGetRelationshipsCompletedEventHandler TerminologyGetRelationshipsCompleted {
			add { ad += value; }
			remove { ad -= value; }
		}

		/// <remarks/>
		public event TerminologyGetConceptRegExpMaskCompletedEventHandler TerminologyGetConceptRegExpMaskCompleted {
			add { ae += value; }
			remove { ae -= value; }
		}

		/// <remarks/>
		public event TerminologyGetPropertiesCompletedEventHandler TerminologyGetPropertiesCompleted {
			add { af += value; }
			remove { af -= value; }
		}

		/// <remarks/>
		public event TerminologyGetLanguagesCompletedEventHandler TerminologyGetLanguagesCompleted {
			add { ag += value; }
			remove { ag -= value; }
		}

		/// <remarks/>
		public event TerminologyGetTerminologyProvidersCompletedEventHandler TerminologyGetTerminologyProvidersCompleted {
			add { ah += value; }
			remove { ah -= value; }
		}

		/// <remarks/>
		public event TerminologyProviderGetTermsForConceptCompletedEventHandler TerminologyProviderGetTermsForConceptCompleted {
			add { ai += value; }
			remove { ai -= value; }
		}

		/// <remarks/>
		public event TerminologyProviderGetRelationshipsCompletedEventHandler TerminologyProviderGetRelationshipsCompleted {
			add { aj += value; }
			remove { aj -= value; }
		}

		/// <remarks/>
		public event TerminologyProviderGetPropertiesCompletedEventHandler TerminologyProviderGetPropertiesCompleted {
			add { ak += value; }
			remove { ak -= value; }
		}

		/// <remarks/>
		public event TerminologyBrowserTextSearchCompletedEventHandler TerminologyBrowserTextSearchCompleted {
			add { al += value; }
			remove { al -= value; }
		}

		/// <remarks/>
		public event TerminologyBrowserTextSearchPagedCompletedEventHandler TerminologyBrowserTextSearchPagedCompleted {
			add { am += value; }
			remove { am -= value; }
		}

		/// <remarks/>
		public event TerminologyBrowserGetConceptDetailsCompletedEventHandler TerminologyBrowserGetConceptDetailsCompleted {
			add { an += value; }
			remove { an -= value; }
		}

		/// <remarks/>
		public event QueryGoDownCompletedEventHandler QueryGoDownCompleted {
			add { ao += value; }
			remove { ao -= value; }
		}

		/// <remarks/>
		public event QueryGoDownPagedCompletedEventHandler QueryGoDownPagedCompleted {
			add { ap += value; }
			remove { ap -= value; }
		}

		/// <remarks/>
		public event QueryGoUpCompletedEventHandler QueryGoUpCompleted {
			add { aq += value; }
			remove { aq -= value; }
		}

		/// <remarks/>
		public event QueryGoUpPagedCompletedEventHandler QueryGoUpPagedCompleted {
			add { ar += value; }
			remove { ar -= value; }
		}

		/// <remarks/>
		public event TerminologyGetConceptForTermCompletedEventHandler TerminologyGetConceptForTermCompleted {
			add { at += value; }
			remove { at -= value; }
		}

		/// <remarks/>
		public event QueryGetTermsForConceptCompletedEventHandler QueryGetTermsForConceptCompleted {
			add { au += value; }
			remove { au -= value; }
		}

		/// <remarks/>
		public event ResultSubsetGetTermsForConceptCompletedEventHandler ResultSubsetGetTermsForConceptCompleted {
			add { av += value; }
			remove { av -= value; }
		}

		/// <remarks/>
		public event TerminologyGetTermsForConceptCompletedEventHandler TerminologyGetTermsForConceptCompleted {
			add { aw += value; }
			remove { aw -= value; }
		}
	}
}
