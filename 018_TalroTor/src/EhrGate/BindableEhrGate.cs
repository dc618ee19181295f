using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

using DesignByContract;

using TalroTor.Common;
using TalroTor.EhrExtract;
using TalroTor.EhrBank.VirtualEhrApi;
using TalroTor.EhrGateApi.Security;
using TalroTor.OpenEhrV1.DataTypes.Uri;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.EhrGateApi;
using TalroTor.EhrGateApi.EhrContext;
using TalroTor.EhrGate;
using TalroTor.EhrGate.ExtractManager;
using TalroTor.EhrGate.Query;
using TalroTor.EhrGate.ResultSet;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.Logging;
using TalroTor.OpenEhrV1.Composition;

namespace TalroTor.EhrGate
{
	/// <summary>
	/// Bindable EHR Gate to allow form based development
	/// </summary>
	[Serializable()]
	public class BindableEhrGate : MarshalByValueComponent, IListSource, IEhrGate
	{
		/// <summary>
		/// The configSource field initializer has already run by the time this body executes, so
		/// the context view receives the instance's own configuration source.
		/// </summary>
		public BindableEhrGate()
		{                       
			// Creates the designer container before the context view so that Dispose finds both.
			InitializeComponent();
			contextView = new EhrContextView(configSource, true);
		}

		public BindableEhrGate(IContainer container)
		{
			// Registering with the container lets the container dispose this component along with
			// the rest of the form.
			container.Add(this);

			InitializeComponent();
			contextView = new EhrContextView(configSource, true);
		}

		/// <summary>
		/// This constructor is for code that already holds gate data. It copies only the settings,
		/// so no designer container and no context view are created here.
		/// </summary>
		internal BindableEhrGate(BindableEhrGateData ehrGateData)
		{
			// Every field of ehrGateData is read straight away, so it must be non-null.
			Check.Require(ehrGateData != null, "ehrGateData must not be null");

			// Once this field is set, the VirtualEhrSettings getter returns it and never reads the
			// default client provider from configuration.
			virtualEhrSettings = new VirtualEhrData();
			virtualEhrSettings.ArchetypeRepository = ehrGateData.ArchetypeRepository;
			virtualEhrSettings.EhrServer = ehrGateData.EhrServer;
			virtualEhrSettings.TemplateRepository = ehrGateData.TemplateRepository;
			virtualEhrSettings.TerminologyPath = ehrGateData.TerminologyPath;
		}
    
		/// <summary>
		/// The context view is released whatever the value of disposing. Setting it to null makes a
		/// second Dispose call skip it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(contextView != null)
			{
				contextView.Dispose();
				contextView = null;
			}

			if(components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Implementation - Data

		// store authentication state
		[NonSerialized()]
		private TalroTor.EhrGateApi.Security.Authentication authentication;

		// store session ticket
		private string sessionTicket = null;

		/// <summary>
		/// Session ticket identifies current session at any given time
		/// </summary>
		/// <param name="value">session ticket to be used as current one</param>
		/// <remarks>
		/// Session ticket can be set to null to indicate current session has been closed
		/// </remarks>
		public string SessionTicket
		{
			get { return sessionTicket; }
			set
			{
				// A null or empty value means "close". It is only allowed while a ticket is held,
				// and it detaches the view from its session.
				if(string.IsNullOrEmpty(value))
				{
					Check.Require(!string.IsNullOrEmpty(this.sessionTicket),
						"current session ticket must not be null or empty");

					this.sessionTicket = null;
					this.contextView.SetSession(null);
				}
				else
				{
					// Switching directly from one ticket to another is not allowed. The current
					// ticket must first be cleared with null.
					Check.Require(this.sessionTicket == null,
						"current session must not be open");
					Check.Require(SessionManager.Instance.IsValidTicket(value),
						"session ticket must be valid");

					// The field has to be assigned before the lookup, because the session is
					// fetched by this same ticket.
					this.sessionTicket = value;
					Session session = SessionManager.Instance[this.sessionTicket];
					this.contextView.SetSession(session);
				}
			}
		}
    
		/// <summary>
		/// Current session corresponds to current session ticket
		/// </summary>
		private Session CurrentSession
		{
			// Every call looks the session up again in the SessionManager singleton, so nothing
			// here holds on to a Session object.
			get { return SessionManager.Instance[this.sessionTicket]; }
		}
    
		/// <summary>
		/// Does this EHR gate component have an open 'physical' EhrBank session?
		/// </summary>
		/// <returns>True if the underlying EhrBank session is open</returns>
		public bool HasEhrBankSession()
		{
			// A ticket must be held. The call then asks the looked-up session whether its
			// underlying connection is open.
			Check.Require(!string.IsNullOrEmpty(this.sessionTicket),
				"current session ticket must not be null or empty");
            
			return this.CurrentSession.IsOpenSession();
		}
        
		/// <summary>
		/// Current EHR context which corresponds to current EHR of the current session
		/// </summary>
		private EhrContext CurrentEhrContext
		{
			// This is null when the session has no current EHR. Callers that dereference it
			// without checking need a current EHR.
			get { return this.CurrentSession.CurrentEhr; }
		}

		// EHR Gate settings holder
		private static volatile object ehrGateSettingsLock = new object();
		/// <summary>
		/// This is shared by every gate instance in the process and loaded at most once from
		/// configuration.
		/// </summary>
		private static EhrGateSettings ehrGateSettings = null;
        
		/// <summary>
		/// Read EHR Gate settings from configuration
		/// </summary>
		private static void LoadEhrGateSettings()
		{
			// This fast path skips the lock once the settings are loaded.
			if(ehrGateSettings != null) return;

			lock(ehrGateSettingsLock)
			{
				// This second check inside the lock stops two threads that both passed the first
				// check from loading twice.
				if(ehrGateSettings != null) return;

				IConfigurationSource configSource = ConfigurationSourceFactory.Create();
				ehrGateSettings = configSource.GetSection("ehrGateConfiguration") as EhrGateSettings;
				// When the section is missing, the field stays null and an exception is thrown.
				// The next access therefore tries the load again.
				if(ehrGateSettings == null)
				{
					throw new ApplicationException(
						"Configuration section 'ehrGateConfiguration' not found");
				}
			}
		}

		/// <summary>
		/// EHR Gate settings
		/// </summary>
		private EhrGateSettings EhrGateSettings
		{
			get
			{
				// This loads on first use, so configuration is read only when a member first needs
				// the gate settings.
				if(ehrGateSettings == null)
				{
					LoadEhrGateSettings();
				}

				return ehrGateSettings;
			}
		}

		// EHR Bank settings
		private VirtualEhrData virtualEhrSettings = null;

		/// <summary>
		/// Get underlying Virtual EHR settings
		/// </summary>
		private VirtualEhrData VirtualEhrSettings
		{
			get
			{
				if(virtualEhrSettings == null)
				{
					// The settings come from the client provider named by DefaultEhrClient in the
					// gate configuration. The result is cached per instance.
					string providerKey = EhrGateSettings.DefaultEhrClient;
					virtualEhrSettings = EhrGateSettings.EhrClientProviders.Get(providerKey);
				}

				return virtualEhrSettings;
			}
		}

  		/// <summary>Required designer variable.</summary>
		private System.ComponentModel.IContainer components = null;

		// holder object for EHR context views
		private EhrContextView contextView = null;

		// config source for EHR contexts
		IConfigurationSource configSource = ConfigurationSourceFactory.Create();

		// context view manager for bindable data grid view list source
		[NonSerialized()]
		private EhrContextViewManager ehrContextManager = null;

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region Implementation - IEhrGate

		/// <summary>
		/// The explicit interface implementation always returns null. This component exposes no
		/// gate data through it.
		/// </summary>
		EhrGateData IEhrGate.Configuration
		{
			get { return null; }
		}

		/// <summary>
		/// Authenticate a user with the attached EhrGate implementation
		/// </summary>
		/// <param name="userId">user identity to authenticate</param>
		/// <param name="password">user password</param>
		/// <returns>authentication token that is accepted by EHRGate</returns>
		public string AuthenticateUser(string userId, string password)
		{
			// The authentication object is created on the first call and reused afterwards. The
			// provider is taken from the gate settings.
			if(this.authentication == null)
			{
				this.authentication = new TalroTor.EhrGateApi.Security.Authentication(EhrGateSettings.AuthenticationProvider);
			}

			// Returns the token to pass to OpenSession. The reason for any failure is kept in the
			// authentication object.
			return authentication.AuthenticateUser(userId, password);
		}

		/// <summary>
		/// Get message returned by AuthenticateUser
		/// </summary>
		/// <returns>message string to be used for debugging purposes only</returns>
		public string AuthenticationMessage()
		{
			// AuthenticateUser must have been called at least once on this instance, because that
			// call creates the object read here.
			Check.Require(authentication != null, "authentication must not be null");

			return this.authentication.AuthenticationFailReason;
		}

		/// <summary>
		/// Open EHR Gate API session
		/// </summary>
		/// <param name="userId">User identity</param>
		/// <param name="authenticationToken">Authentication token associated with the user</param>
		/// <returns>session ticket for the opened session</returns>
		/// <remarks>
		/// Upon successful completion of this operation the session ticket becomes current session ticket.
		/// If there exists another session already then operation fails with an exception.
		/// </remarks>
		public string OpenSession(string userId, string authenticationToken)
		{
			// The context view is created only by the public constructors, so this requires one of
			// those to have been used.
			Check.Require(this.contextView != null, "contextView must not be null");

			// Each component holds only one session at a time. CloseSession must clear the ticket
			// before another session can open.
			if(sessionTicket != null)
			{
				throw new InvalidOperationException("Can not open session without closing current open session");
			}

			// The ticket is stored before SetSession runs, because CurrentSession resolves the
			// session from this field.
			sessionTicket = Session.OpenSession(VirtualEhrSettings, userId, authenticationToken, true);
			contextView.SetSession(CurrentSession);

			return sessionTicket;
		}

		/// <summary>
		/// Reopen an existing session with the same ticket
		/// </summary>
		/// <param name="userId">User identity</param>
		/// <param name="authenticationToken">Authentication token</param>
		public void ReopenSession(string userId, string authenticationToken)
		{
			// The ticket is checked with the session manager, so a ticket that has been closed or
			// timed out fails here rather than inside the session.
			Check.Require(!string.IsNullOrEmpty(this.sessionTicket),
				"current session ticket must not be null or empty");
			Check.Require(SessionManager.Instance.IsValidTicket(this.sessionTicket),
				"Session ticket is not valid, has been closed or timed-out");

			this.CurrentSession.ReopenSession(userId, authenticationToken);
		}

		/// <summary>
		/// Reopen an existing session with the same ticket
		/// </summary>
		public void ReopenSession()
		{
			// This overload does no ticket checks. It relies on CurrentSession resolving a live
			// session.
			this.CurrentSession.ReopenSession();
		}

		/// <summary>
		/// Update (i.e. save) the current version of the current EHR
		/// </summary>
		public void UpdateEhr()
		{
			// With no current EHR this does nothing, rather than failing.
			if(CurrentEhrContext != null)
			{
				CurrentEhrContext.Update();
			}
		}
                
		/// <summary>
		/// Close EHR Gate API session
		/// </summary>
		public void CloseSession()
		{
			// Both checks together mean the session must still be known to the manager before it
			// can be closed.
			Check.Require(!string.IsNullOrEmpty(this.sessionTicket),
				"current session ticket must not be null or empty");
			Check.Require(SessionManager.Instance.IsValidTicket(this.sessionTicket),
				"Session ticket is not valid, has been closed or timed-out");

			EhrContext session = SessionManager.Instance[this.sessionTicket].CurrentEhr;
			// If an EHR is current, it must be the one the view is bound to. This keeps the view
			// and the session consistent while closing.
			Check.Require(session == null || this.contextView.Context == session);

			// The order is close, clear the ticket, then detach the view. After this call
			// SessionTicket is null and OpenSession is allowed again.
			this.CurrentSession.CloseSession();
			this.sessionTicket = null;
			this.contextView.SetSession(null);
		}
        
		public bool IsEhrGateSession(string sessionTicket)
		{
			// This only queries the session manager. It does not change the ticket held by this
			// component.
			Check.Require(!string.IsNullOrEmpty(sessionTicket),
				"session ticket must not be null or empty");

			return SessionManager.Instance.IsValidTicket(sessionTicket);
		}

		public string GetSubjectId(HierObjectId ehrId, string subjectIdNamespace)
		{
			if(sessionTicket == null)
			{
				throw new InvalidOperationException("No open session exists");
			}

			Check.Require(ehrId != null, "The EHR ID must not be null");
			Check.Require(! string.IsNullOrEmpty(subjectIdNamespace),
				"subject ID namespace must not be null or empty");

			// A new RecordManager is built on the current session for each call. It keeps no state
			// between calls.
			RecordManager recMgr = new RecordManager(this.CurrentSession);
			return recMgr.GetSubjectId(ehrId.Value, subjectIdNamespace);
		}

		/// <summary>
		/// Create EHR
		/// </summary>
		/// <param name="ehrStatus">Current EHR status of the EHR to be created</param>
		/// <param name="auditDetails">EHR audit details</param>
		/// <param name="gatekeeper">Party Ref to EHR Gatekeeping facility</param>
		/// <returns>EHR ID of the newly created EHR</returns>
		private HierObjectId CreateEhr(EhrStatus ehrStatus, AuditDetails auditDetails, PartyRef gatekeeper)
		{
			Check.Require(ehrStatus != null, "ehrStatus must not be null");
			Check.Require(auditDetails != null, "auditDetails must not be null");

			// The public overloads reach this method, so the open-session check is repeated here
			// for callers inside the class.
			if(sessionTicket == null)
			{
				throw new InvalidOperationException("No open session exists");
			}

			RecordManager recMgr = new RecordManager(this.CurrentSession);
			HierObjectId ehrId = recMgr.CreateEhr(ehrStatus, auditDetails, gatekeeper);
			return ehrId;
		}

		/// <summary>Create EHR for a specified Subject ID in a specified namespace</summary>
		/// <param name="subjectId">Subject ID to associate with EHR</param>
		/// <param name="subjectNamespace">Namespace for the subject ID</param>
		/// <param name="committer">The Party proxy to be included as auditted committer</param>
		/// <returns>EHR ID of the newly created EHR</returns>
		public HierObjectId CreateEhr(ObjectId subjectId, string subjectNamespace, PartyProxy committer)
		{
			Check.Require(subjectId != null, "subjectId must not be null");
			Check.Require(!string.IsNullOrEmpty(subjectNamespace),
				"subjectNamespace must not be null or empty");
			Check.Require(committer != null, "committer must not be null");

			// The subject ID and namespace are placed in the EHR status. No gatekeeper is
			// supplied, so null is passed.
			EhrStatus ehrStatus = new EhrStatus(subjectId, subjectNamespace);
			return CreateEhr(ehrStatus, committer, null);
		}    

		/// <summary>
		/// Create EHR with undetermined Subject ID (i.e. a potentially anonymous EHR).
		/// </summary>
		/// <param name="committer">The Party proxy to be included as auditted committer</param>
		/// <returns>EHR ID of the newly created EHR</returns>
		public HierObjectId CreateEhr(PartyProxy committer)
		{
			Check.Require(committer != null, "committer must not be null");

			// This EHR status has no subject, so the EHR can later be found only by its EHR ID.
			EhrStatus ehrStatus = new EhrStatus();
			return CreateEhr(ehrStatus, committer, null);
		}    

		/// <summary>
		/// Create EHR
		/// </summary>
		/// <param name="ehrStatus">Current EHR status of the EHR to be created</param>
		/// <param name="committer">The Party proxy to be included as auditted committer</param>
		/// <param name="gatekeeper">Party Ref to EHR Gatekeeping facility</param>
		/// <returns>EHR ID of the newly created EHR</returns>
		public HierObjectId CreateEhr(EhrStatus ehrStatus, PartyProxy committer, PartyRef gatekeeper)
		{
			Check.Require(ehrStatus != null, "ehrStatus must not be null");
			Check.Require(committer != null, "committer must not be null");

			if(sessionTicket == null)
			{
				throw new InvalidOperationException("No open session exists");
			}

			// The audit change type is the openEHR term for creation, code 249, in the "openehr"
			// terminology.
			DvCodedText changeType = new DvCodedText("creation", "249", "openehr");
			AuditDetails auditDetails = new AuditDetails(changeType, committer);
			return CreateEhr(ehrStatus, auditDetails, gatekeeper);
		}

		/// <summary>
		/// Find EHR with the specified subject ID and subject namespace
		/// </summary>
		/// <param name="subjectId">subject ID to find the EHR with</param>
		/// <param name="subjectIdNamespace">subject ID namespace</param>
		/// <returns>EHR ID found with matching subject ID and namespace</returns>
		public HierObjectId FindEhr(string subjectId, string subjectIdNamespace)
		{
			if(sessionTicket == null)
			{
				throw new InvalidOperationException("No open session exists");
			}

			RecordManager recMgr = new RecordManager(this.CurrentSession);
			// The server's EHR UID string is wrapped as-is into a HierObjectId.
			string ehrUidValue = recMgr.FindEhr(subjectId, subjectIdNamespace);
			return new HierObjectId(ehrUidValue);
		}

		#region Operations on the current open EHR

		/// <summary>
		/// Open an EHR
		/// </summary>
		/// <param name="ehrId">Identifiying an EHR that is to be opened for use</param>
		/// <remarks>
		/// The semnatics of using the open ehr are restricted to single threaded
		/// applications as the there is only one 'current EHR' concept.
		/// </remarks>
		public void OpenEhr(HierObjectId ehrId)
		{
			// The session opens the EHR with this instance's configuration source, and that EHR
			// becomes the session's current EHR.
			this.CurrentSession.OpenEhr(configSource, ehrId);
			EhrContext ehrContext = CurrentEhrContext;
		}

		/// <summary>List of EHR contexts for currently open EHR sessions</summary>
		/// <returns>List of EhrIdValue strings idnetifying open EHR contexts</returns>
		public ICollection<string> EhrContexts()
		{
			return this.CurrentSession.EhrContexts;
		}

		/// <summary>
		/// Determine if the specified EHR ID has been opened
		/// </summary>
		/// <param name="ehrId">EHR ID to check to see if it is currently open</param>
		/// <returns>True if the EHR ID correspond to an EHR context that is open</returns>
		public bool IsOpenEhr(HierObjectId ehrId)
		{
			// ehrId must be non-null, because its Value is read directly.
			return CurrentSession.HasEhrContext(ehrId.Value);
		}

		/// <summary>
		/// Make the specified EHR OID the "current EHR" for further processing
		/// </summary>
		/// <param name="ehrId">EHR ID to use as the 'current EHR'</param>
		public void UseEhr(HierObjectId ehrId)
		{
			EhrContext ehrContext = this.CurrentEhrContext;
			// Before switching EHRs, any current EHR context must be the one bound to the view.
			Check.Require(ehrContext == null || this.contextView.Context == ehrContext,
				"CurrentEhrContext must match ContextView context");

			CurrentSession.UseEhr(ehrId.Value);
		}

		/// <summary>
		/// Close an EHR
		/// </summary>
		/// <param name="ehrId">EHR ID to close (must match 'CurrentEhr' property)</param>
		public void CloseEhr(HierObjectId ehrId)
		{
			EhrContext ehrContext = this.CurrentEhrContext;
			// An EHR must be current, and it must be the one the view shows, before any EHR can be
			// closed.
			Check.Require(ehrContext != null, "CurrentEhrContext must not be null");
			Check.Require(this.contextView.Context == ehrContext,
				"CurrentEhrContext must match ContextView context");

			CurrentSession.CloseEhr(ehrId.Value);
		}

		/// <summary>
		/// OID of the 'current EHR' if there is a current EHR context open
		/// </summary>
		[Browsable(false)]
		public HierObjectId CurrentEhr
		{
			get
			{
				// A new HierObjectId is built on each read, so compare it by value rather than by
				// reference.
				if(this.CurrentEhrContext != null)
				{
					return new HierObjectId(this.CurrentEhrContext.EhrIdValue);
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>Is there an EHR opened and made into 'current EHR'?</summary>
		/// <returns>True if there is a 'current EHR' that is open</returns>
		public bool HasCurrentEhr()
		{
			return CurrentEhr != null;
		}

		/// <summary>Does the current system have an open contribution?</summary>
		/// <returns>True if there is an open contribution for the 'current EHR'</returns>
		public bool HasContribution()
		{
			// Contribution state belongs to the current EHR context, so an EHR must be open.
			Check.Require(HasCurrentEhr(), "An EHR must be open");
			return this.CurrentEhrContext.HasContribution;
		}

		/// <summary>
		/// List of compositions in the current open contribution
		/// </summary>
		/// <returns>Composition IDs of all compositions committed in the current open contribution</returns>
		TalroTor.OpenEhrV1.Support.Assumed.List<HierObjectId> IEhrGate.ContributionCompositions
		{
			get
			{
				Check.Require(HasCurrentEhr(), "An EHR must be open");
				return this.CurrentEhrContext.ContributionCompositions;
			}
		}

		/// <summary>
		/// Create a query object to be used to store the query and its results
		/// </summary>
		/// <param name="queryId">query ID to create to use</param>
		public void CreateQuery(string queryId)
		{
			// There is no current-EHR check here. CurrentEhrContext must be non-null.
			this.CurrentEhrContext.CreateQuery(queryId);
		}

		/// <summary>
		/// Does the EHR contain a query with the specified ID?
		/// </summary>
		/// <param name="queryId">query ID to check if it matches any existing query</param>
		/// <returns>True if EHR context contains a query with the specified ID</returns>
		public bool HasQuery(string queryId)
		{
			Check.Require(HasCurrentEhr(), "An EHR must be open");
			return this.CurrentEhrContext.HasQuery(queryId);
		}

		/// <summary>
		/// Set query statement for the named query
		/// </summary>
		/// <param name="queryId">query ID of the query that should be set to execute the given statement</param>
		/// <param name="statement">statement to set as the query statement</param>
		public void SetQueryStatement(string queryId, string statement)
		{
			// Both the query ID and the statement must be non-empty before they reach the EHR
			// context.
			Check.Require(!string.IsNullOrEmpty(queryId),
				"The query ID must not be null or empty in SetQueryStatement function");
			Check.Require(!string.IsNullOrEmpty(statement),
				"The query statement must not be null or empty in SetQueryStatement function");

			this.CurrentEhrContext.SetQueryStatement(queryId, statement);
		}

		/// <summary>
		/// Set a query parameter
		/// </summary>
		/// <param name="queryId">query ID of the query that should have parameter set</param>
		/// <param name="name">parameter name</param>
		/// <param name="value">paramter value</param>
		public void SetQueryParameter(string queryId, string name, string value)
		{
			this.CurrentEhrContext.SetQueryParameter(queryId, name, value);
		}

		/// <summary>
		/// Set maximum number of results to retrieve for the query
		/// </summary>
		/// <param name="queryId">query ID of the query that should have maximum results set</param>
		/// <param name="n">maximum number of results to return</param>
		public void SetQueryMaximumResults(string queryId, int n)
		{
			this.CurrentEhrContext.SetQueryMaximumResults(queryId, n);
		}

		/// <summary>
		/// Execute the query as stored for the EHR context
		/// </summary>
		/// <param name="queryId">query ID to execute for the current open EHR</param>
		/// <returns>result of query execution - this will usually be a count of results on the server</returns>
		public int ExecuteQuery(string queryId)
		{
			// With a current EHR the query runs inside that EHR's context. Without one, the query
			// must be registered with the query manager and it runs through the session.
			using(OceanTracer tracer = new OceanTracer("EhrGate.ExecuteQuery"))
			{
				if(this.HasCurrentEhr())
				{
					return this.CurrentEhrContext.ExecuteQuery(queryId);
				}
				else
				{
					return this.CurrentSession.ExecuteRegisteredQuery(queryId);
				}
			}
		}

		/// <summary>
		/// Execute the query as stored for the EHR context
		/// </summary>
		/// <param name="queryId">query ID to execute for the current open EHR</param>
		public void RunQuery(string queryId)
		{
			// This is the same dispatch as ExecuteQuery(string), but the result count is
			// discarded.
			using(OceanTracer tracer = new OceanTracer("EhrGate.ExecuteQuery"))
			{

				if(this.HasCurrentEhr())
				{
					this.CurrentEhrContext.ExecuteQuery(queryId);
				}
				else
				{
					this.CurrentSession.ExecuteRegisteredQuery(queryId);
				}
			}

		}

		/// <summary>
		/// Execute custom query statement for the current EHR context
		/// </summary>
		/// <param name="queryId">unique query ID to use for saving the results of execution</param>
		/// <param name="queryStatement">Custom query statement to execute</param>
		/// <remarks>
		/// Executes a query not bound to a current ehr
		/// </remarks>
		public void RunQuery(string queryId, string queryStatement)
		{
			Check.Require(!string.IsNullOrEmpty(queryId), "queryId must not be null or empty.");
			Check.Require(!string.IsNullOrEmpty(queryStatement), "queryStatement must not be null or empty.");
			// This runs through the session with a null third argument, so it works even when no
			// EHR is current.
			this.CurrentSession.RunQuery(queryId, queryStatement, null);
		}

		/// <summary>
		/// Stores the query in the 'static' query manager
		/// </summary>
		/// <param name="queryId">Query id to be stored</param>
		/// <param name="queryStatement">Query statement to be stored</param>
		public void RegisterQuery(string queryId, string queryStatement)
		{
			Check.Require(!string.IsNullOrEmpty(queryId),
				"Query ID must not be null or empty when registering a query");
			Check.Require(!string.IsNullOrEmpty(queryStatement),
				"Query statement must not be null or empty when registering a query");

			// The query is stored in the process-wide QueryManager singleton, so every gate
			// instance and session can see it.
			QueryManager.Instance.RegisterQuery(queryId, queryStatement);
		}

		public bool HasRegisteredQuery(string queryId)
		{
			Check.Require(!string.IsNullOrEmpty(queryId),
				"Query ID must not be null or empty when registering a query");
            
			return QueryManager.Instance.HasQuery(queryId);
		}

		/// <summary>
		/// start a new contribution to the current open EHR
		/// </summary>
		/// <returns>The uid of the contribution</returns>
		public string CreateContribution()
		{
			// A contribution belongs to the current EHR, so an EHR must be open.
			Check.Require(this.HasCurrentEhr(), "Must have current EHR");
			string contribution_uid = this.CurrentEhrContext.CreateContribution();
			return contribution_uid;
		}

		/// <summary>
		/// Commit the contribution to the current open EHR
		/// </summary>
		/// <param name="committer">audit trail committer</param>
		/// <param name="comment">comment for audit details (optional - may be both null and empty</param>
		/// <param name="changeType">codified term as to what kind of change is this</param>
		public void CommitContribution(TalroTor.OpenEhrV1.Common.Generic.PartyProxy committer, string comment, DvCodedText changeType)
		{
			using(OceanTracer tracer = new OceanTracer("CommitContribution"))
			{
				// The comment may be null or empty, as the parameter documentation says.
				this.CurrentEhrContext.CommitContribution(committer, comment, changeType);
			}
		}

		/// <summary>
		/// Rollback the current contribution
		/// </summary>
		public void RollbackContribution()
		{
			this.CurrentEhrContext.RollbackContribution();
		}

		/// <summary>
		/// Create composition
		/// </summary>
		/// <param name="templateId">template against which composition is to be created</param>
		/// <returns>New instance of builder object containing the composition created.</returns>
		public ICompositionBuilder CreateComposition(string templateId)
		{
			// The builder comes from the current EHR context, so edits go through that context's
			// open state.
			ICompositionBuilder builder = this.CurrentEhrContext.CreateComposition(templateId);

			return builder;
		}
        
		/// <summary>
		/// Create composition and populate the builder with data from the supplied composition
		/// </summary>
		/// <param name="templateId">template against which composition is to be created</param>
		/// <param name="composition">composition object from which the builder will be populated</param>
		/// <returns>New instance of builder object containing the composition created and populated</returns>
		public ICompositionBuilder CreateComposition(string templateId, Composition composition)
		{
			using(OceanTracer tracer = new OceanTracer("CreateComposition"))
			{
				ICompositionBuilder builder = this.CurrentEhrContext.CreateComposition(templateId, composition);

				return builder;
			}
		}

		/// <summary>
		/// Create composition
		/// </summary>
		/// <param name="composition">composition object from which the composition is to be created</param>
		/// <returns>New instance of builder object containing the composition created and populated</returns>
		ICompositionBuilder IEhrGate.CreateComposition(Composition composition)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Modify composition
		/// </summary>
		/// <param name="precedingVersionUid">Version Uid of the composition to be modified.</param>
		/// <param name="composition">object from which composition is to be modified.</param>
		/// <returns>New instance of object containing the composition which is open for modification.</returns>
		ICompositionBuilder IEhrGate.ModifyComposition(ObjectVersionId precedingVersionUid, Composition composition)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Modify composition
		/// </summary>
		/// <param name="compositionId">The composition to be modified.</param>
		/// <param name="templateId">template against which composition is to be modified.</param>
		/// <returns>New instance of builder object containing the composition created.</returns>
		public ICompositionBuilder ModifyComposition(HierObjectId compositionId, string templateId)
		{
			// Calls the three-argument overload with populateComposition set to true, so the
			// builder is filled from the stored composition.
			return this.ModifyComposition(compositionId, templateId, true);
		}

		public ICompositionBuilder ModifyComposition(HierObjectId compositionId, string templateId, bool populateComposition)
		{
			Check.Require(compositionId != null, "compositionId must not be null");

			ICompositionBuilder builder = this.CurrentEhrContext.ModifyComposition(compositionId,
				templateId, populateComposition);

			return builder;
		}

		/// <summary>
		/// Modify composition
		/// </summary>
		/// <param name="precedingVersionUid">Version Uid of the composition to be modified.</param>
		/// <param name="templateId">template against which composition is to be modified.</param>
		/// <param name="composition">object from which composition is to be modified.</param>
		/// <returns>New instance of builder object containing the composition created.</returns>
		public ICompositionBuilder ModifyComposition(ObjectVersionId precedingVersionUid, string templateId,
		                                             Composition composition)
		{
			Check.Require(precedingVersionUid != null, "precedingVersionUid must not be null");

			ICompositionBuilder builder = this.CurrentEhrContext.ModifyComposition(precedingVersionUid,
				templateId, composition);

			return builder;
		}

		public ICompositionBuilder ModifyComposition(HierObjectId compositionId)
		{
			Check.Require(compositionId != null, "compositionId must not be null");

			ICompositionBuilder builder = this.CurrentEhrContext.ModifyComposition(compositionId);

			return builder;
		}

		public void DeleteComposition(HierObjectId compositionId)
		{
			Check.Require(compositionId != null, "compositionId must not be null");

			this.CurrentEhrContext.DeleteComposition(compositionId);
		}

		public void RevertComposition(HierObjectId objectId)
		{
			Check.Require(objectId != null, "versionUid must not be null");

			this.CurrentEhrContext.RevertComposition(objectId);
		}
        
		/// <summary>
		/// EHR context compositions - all compositions that are part of the current EHR context
		/// </summary>
		[Browsable(false)]
		public ContextCompositionDictionary ContextCompositions
		{
			get
			{
				// Compositions are read through the context view, not the EHR context, so they
				// reflect what the view is bound to.
				ContextCompositionDictionary compositions = this.contextView.ContextCompositions;
				return compositions;
			}
		}

		[Browsable(false)]
		public VersionedCompositionList VersionedCompositions
		{
			get { return this.CurrentEhrContext.VersionedCompositions; }
		}

		/// <summary>
		/// Get version container of the composition specified by the composition ID
		/// </summary>
		/// <param name="compositionId">Composition HOID whose versioned container is to be retrieved</param>
		/// <returns>versioned composition container</returns>
		public VersionedComposition GetVersionedComposition(HierObjectId compositionId)
		{
			// This indexes VersionedCompositions by the HierObjectId itself.
			return this.VersionedCompositions[compositionId];
		}

		/// <summary>
		/// Execute a cross composition query on the current EHR
		/// </summary>
		/// <param name="queryId">Query ID of the existing (already registered) query</param>
		/// <returns>Array of compoisition UIDs as strings</returns>
		public string[] QueryCompositions(string queryId)
		{
			// The query ID must not already name a result set in the view. The composition IDs are
			// returned without being stored as a result set.
			Check.Require(! this.contextView.ResultSets.Contains(queryId),
				"EHR context must not contain result set for query ID: " + queryId);

			List<string> compositionIds = this.CurrentEhrContext.ExecuteAndRetrieveVersionResultSet(queryId);
			
			return compositionIds.ToArray();
		}

		/// <summary>
		/// Composition for a given OID if such composition is in the EHR Contex
		/// </summary>
		/// <param name="versionUid">Composition version UID value as string</param>
		/// <returns>Composition identified by the specified version UID</returns>
		public IComposition GetComposition(ObjectVersionId versionUid)
		{
			using(OceanTracer tracer = new OceanTracer("EhrGate.RetrieveComposition"))
			{
				IVersion version
					= this.CurrentEhrContext.RetrieveAndAddCompositionVersion(versionUid.Value);

				IComposition composition = version.Data as IComposition;

				return composition;
			}
		}

		public IComposition GetComposition(HierObjectId compositionId)
		{
			// This only finds compositions already loaded into the context, keyed by the ID string
			// value.
			IComposition composition = this.ContextCompositions[compositionId.Value];

			return composition;
		}
		
		public bool HasComposition(HierObjectId compositionId)
		{
			// Like GetComposition(HierObjectId), this checks only the compositions already loaded
			// into the context.
			return this.ContextCompositions.Contains(compositionId);
		}

		/// <summary>
		/// Get specific version of a composition.
		/// </summary>
		/// <param name="compositionId">Logical ID of the composition whose version to be retrived</param>
		/// <param name="versionTime">Time at which version should be retrieved</param>
		/// <returns>Composition</returns>
		public IComposition GetComposition(HierObjectId compositionId, string versionTime)
		{
			// versionTime selects the version that applied at that time.
			IVersion result = CurrentEhrContext.RetrieveCompositionVersion(compositionId, versionTime);
			IComposition composition = result.Data as IComposition;
			
			return composition;
		}

		/// <summary>
		/// Get collection of candidate compositions from the current ehr
		/// </summary>
		/// <param name="resultSetId">unique result set ID to use for saving the retrieved results</param>
		/// <param name="compositionPaths">paths that the candidate composition should contain</param>
		/// <param name="compositionArchetypeId">archetype ID that the composition should match</param>
		/// <param name="compositionCriteria">criteria for filtering candidate compositions</param>
		/// <returns>result set</returns>
		public IResultSet GetCandidateCompositions(string resultSetId, string[] compositionPaths,
			ArchetypeId compositionArchetypeId, string compositionCriteria)
		{
			// compositionPaths is copied into a list, so it must be non-null. An empty array gives
			// an empty path list.
			List<string> paths = new List<string>(compositionPaths);
			IResultSet candidateCompositionIds = CurrentEhrContext.GetCandidateCompositions(resultSetId,
				paths, compositionArchetypeId, compositionCriteria);

			return candidateCompositionIds;
		}

		/// <summary>
		/// Get collection of candidate compositions from the current ehr
		/// </summary>
		/// <param name="resultSetId">unique result set ID to use for saving the retrieved results</param>
		/// <param name="compositionPaths">paths that the candidate composition should contain</param>
		/// <param name="compositionArchetypeId">archetype ID that the composition should match</param>
		/// <param name="compositionCriteria">criterial for filtering candidate compositions</param>
		/// <returns>result set</returns>
		public IResultSet GetCandidateCompositions(string resultSetId, string[] compositionPaths,
			ArchetypeId compositionArchetypeId, string[] compositionCriteria)
		{
			List<string> paths = new List<string>(compositionPaths);
			IResultSet candidateCompositionIds = CurrentEhrContext.GetCandidateCompositions(resultSetId,
				paths, compositionArchetypeId, compositionCriteria);

			return candidateCompositionIds;
		}

		/// <summary>
		/// Execute a query directly against EhrBank without creating a query or EHR context
		/// </summary>
		/// <param name="resultSetId">unique result set ID to use for saving the retrived results</param>
		/// <param name="queryStatement">query statement value</param>
		/// <returns>result set</returns>
		public IResultSet ExecuteQuery(string resultSetId, string queryStatement)
		{
			// With a current EHR, a query named by resultSetId is reused or created. Its statement
			// is overwritten, and the results are appended rather than replaced.
			if(this.HasCurrentEhr())
			{
				if(! this.HasQuery(resultSetId))
				{
					this.CreateQuery(resultSetId);
				}

				this.SetQueryStatement(resultSetId, queryStatement);
				return this.ExecuteQuery(resultSetId, false);
			}
			else
			{
				// Without a current EHR, the statement is executed by the session and wrapped into
				// a result set named resultSetId. Nothing is stored in an EHR context.
				TalroTor.EhrBank.IResultSet resultSet = this.CurrentSession.ExecuteAndRetrieveQuery(queryStatement);
				IResultSet results = ResultsTableFactory.CreateResultSet(resultSetId, resultSet);
				return results;
			}
		}

		IResultSet IEhrGate.ExecuteQuery(string resultSetId, string queryStatement, string timeCommitted)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		///  Execute a query in a current EHR context
		/// </summary>
		/// <param name="queryId">unique query ID of the query being executed</param>
		/// <param name="replaceExisting">If true replace results, otherwise append</param>
		/// <param name="queryStatement">query statement value to be used for execution</param>
		/// <returns>result set</returns>
		/// <remarks>
		/// Creates a query with this queryId, sets its statement <c>queryStatement</c>
		/// and executes it producing a result-set contained in the EHR context.
		/// </remarks>
		public IResultSet ExecuteQuery(string queryId, bool replaceExisting, string queryStatement)
		{
			// The query is created on first use and then reused. Each call replaces its statement
			// before executing.
			Check.Require(this.HasCurrentEhr(), "Must have current EHR context");

			if(! this.HasQuery(queryId))
			{
				this.CreateQuery(queryId);
			}

			this.SetQueryStatement(queryId, queryStatement);
			IResultSet results = this.ExecuteQuery(queryId, replaceExisting);
			
			return results;
		}

		/// <summary>
		/// Execute query
		/// </summary>
		/// <param name="queryId">query ID of the query already registered with EHR context</param>
		/// <param name="replaceExisting">If true replace results, otherwise append</param>
		/// <returns>result set</returns>
		public IResultSet ExecuteQuery(string queryId, bool replaceExisting)
		{
			Check.Require(this.HasCurrentEhr(), "Must have current EHR context");

			// The query ID is also used as the result set ID, so each query has exactly one result
			// set in the context.
			IResultSet resultSet
				= this.CurrentEhrContext.ExecuteAndRetrieveResultSet(queryId, queryId, replaceExisting);

			return resultSet;
		}

		/// <summary>
		/// Retrieve results of the query from an underlying query set
		/// </summary>
		/// <param name="queryId">query ID of the registered query</param>
		/// <returns>result set</returns>
		/// <remarks>
		/// With a current EHR the results are saved in a result set named after the query ID,
		/// otherwise all of the results are retrieved from the session.
		/// </remarks>
		public IResultSet RetrieveResults(string queryId)
		{
			// With a current EHR, the results are appended to the result set named after the
			// query.
			if(this.HasCurrentEhr())
			{
				return this.RetrieveResults(queryId, queryId, false);
			}
			else
			{
				// A maximum of 0 retrieves all results, as the summary above states.
				TalroTor.EhrBank.IResultSet resultSet = this.CurrentSession.RetrieveResults(queryId, 0);
				IResultSet results = ResultsTableFactory.CreateResultSet(queryId, resultSet);
				return results;
			}
		}
		
		/// <summary>
		/// Retrieve results of the query from an underlying query set
		/// </summary>
		/// <param name="queryId">query ID of the registered query</param>
		/// <param name="maxToRetrieve">Maximum number of results to retrieve</param>
		/// <returns>result set</returns>
		public IResultSet RetrieveResults(string queryId, int maxToRetrieve)
		{
			TalroTor.EhrBank.IResultSet resultSet;
			
			// Results come from the EHR context when an EHR is current and from the session
			// otherwise. Either way they are wrapped under the query ID.
			if(this.HasCurrentEhr())
			{
				resultSet = this.CurrentEhrContext.RetrieveResults(queryId, maxToRetrieve);
			}
			else
			{
				resultSet = this.CurrentSession.RetrieveResults(queryId, maxToRetrieve);
			}

			IResultSet results = ResultsTableFactory.CreateResultSet(queryId, resultSet);
			return results;
		}

		/// <summary>
		/// Retrieve results of the query from an underlying query set
		/// </summary>
		/// <param name="queryId">query ID of the registered query</param>
		/// <param name="replaceExisting">If true replace results, otherwise append</param>
		/// <returns>result set</returns>
		public IResultSet RetrieveResults(string queryId, bool replaceExisting)
		{
			// The query ID doubles as the result set ID.
			return this.RetrieveResults(queryId, queryId, replaceExisting);
		}

		/// <summary>
		/// Retrieve results of the query from an underlying query set
		/// </summary>
		/// <param name="queryId">query ID of the registered query</param>
		/// <param name="resultSetId">unique result set ID to use for saving the results</param>
		/// <param name="replaceExisting">If true replace results, otherwise append</param>
		/// <returns>result set</returns>
		public IResultSet RetrieveResults(string queryId, string resultSetId, bool replaceExisting)
		{
			IResultSet resultSet
				= this.CurrentEhrContext.RetrieveAndSetResultSet(queryId, resultSetId, replaceExisting);

			return resultSet;
		}

		/// <summary>
		/// Ask EHR Bank if it has query results with the given query ID
		/// </summary>
		/// <param name="queryId">query ID to test existence of result set for</param>
		/// <returns>True if query results exist in EHR Bank for the specified query ID</returns>
		public bool HasQueryResults(string queryId)
		{
			// The session is asked whether the server holds results for this query ID. This does
			// not check the context's result sets.
			return this.CurrentSession.HasQueryResults(queryId);
		}

		/// <summary>
		/// Release query results from EHR Bank
		/// </summary>
		/// <param name="queryId">query ID whose results are to be released</param>
		/// <remarks>
		/// Can only release results if results exist.
		/// </remarks>
		public void ReleaseQueryResults(string queryId)
		{
			// Results must exist for this query ID, as the remarks state.
			this.CurrentSession.ReleaseQueryResults(queryId);
		}

		public IResultSet GetResults(string resultsId)
		{
			// These three members act on result sets stored in the current EHR context, not on
			// results held by the server.
			return this.CurrentEhrContext.ResultSets[resultsId];
		}

		public bool HasResults(string resultsId)
		{
			return this.CurrentEhrContext.ResultSets.Contains(resultsId);
		}

		public void RemoveResults(string resultsId)
		{
			this.CurrentEhrContext.ResultSets.Remove(resultsId);
		}
		
		#region Implementation of IListSource

		bool IListSource.ContainsListCollection
		{
			// Returning true tells data binding that the list holds lists, so grids bind to a
			// named member rather than to the manager itself.
			get { return true; }
		}

		IList IListSource.GetList()
		{
			// The manager is not serialized, so it is rebuilt on demand here around the current
			// context view.
			if(this.ehrContextManager == null)
			{
				this.ehrContextManager = new EhrContextViewManager(this.contextView);
			}

			return this.ehrContextManager;
		}

		#endregion

		/// <summary>
		/// Get Uri of an item within current EHR
		/// </summary>
		/// <param name="item">Locatable item to get Uri for</param>
		/// <returns>Uri to that item</returns>
		public DvEhrUri UriOfItem(Locatable item)
		{
			DvEhrUri uri = this.CurrentEhrContext.UriOfItem(item);
			return uri;
		}

		/// <summary>
		/// Get Uri of an item within current EHR
		/// </summary>
		/// <param name="versionTime">version time indicating which version uri is to be for</param>
		/// <param name="item">Locatable item to get Uri for</param>
		/// <returns>Uri to that item</returns>
		public DvEhrUri UriOfItem(Locatable item, string versionTime)
		{
			DvEhrUri uri = this.CurrentEhrContext.UriOfItem(item, versionTime);
			return uri;
		}

		/// <summary>
		/// Retrieve EHR Object Version Id Uri reference from the locatable item
		/// </summary>
		/// <param name="item">index/locatable item</param>
		/// <param name="versionSpecific">true to return versio -specific uri (current versions default)</param>
		/// <returns>Object reference Uri</returns>
		public ObjectRef ObjectRefOfItem(Locatable item, bool versionSpecific)
		{
			ObjectRef objectRef = this.CurrentEhrContext.ObjectRefOfItem(item, versionSpecific);

			return objectRef;
		}

		/// <summary>
		/// Send and extract of an EHR identified by its subject ID and namespace for all of the items
		/// specified by the list of identifiers
		/// </summary>
		/// <param name="subjectId">EHR Subject ID</param>
		/// <param name="subjectIdNamespace">Namespace of EHR Subject ID</param>
		/// <param name="uids">List of composition/directory uids to extract</param>
		/// <param name="versionTime">version time as of time string in openEHR time - current if null</param>
		/// <returns>Batch identifier for the extract sent</returns>
		public HierObjectId SendExtract(ObjectId subjectId, string subjectIdNamespace,  UidBasedId[] uids, string versionTime)
		{
			// The steps run in order: create the extract, add each UID, then send. Every step is
			// keyed by this component's session ticket.
			ExtractManager.ExtractManager manager = new ExtractManager.ExtractManager(EhrGateSettings);
			HierObjectId batchId = manager.CreateExtract(sessionTicket, subjectId, subjectIdNamespace);

			// uids must be non-null. An empty array sends an extract with no compositions.
			foreach(UidBasedId uid in uids)
			{
				// The same versionTime applies to every item. Null selects the current versions.
				manager.AddComposition(sessionTicket, uid, versionTime);
			}

			manager.SendExtract(sessionTicket);

			return batchId;
		}

		/// <summary>
		/// Retrieves original content of the composition stored as DvEncapsulated.
		/// </summary>
		/// <param name="versionUid">Version ID of the composition whose content should be retrieved.</param>
		/// <returns>Original content of the composition.</returns>
		public DvEncapsulated GetOriginalContent(ObjectVersionId versionUid)
		{
			SessionManager sessionManager = SessionManager.Instance;

			// The ticket is checked with the session manager before the context is used, so an
			// expired session fails with a message that includes the ticket.
			if(! sessionManager.IsValidTicket(this.sessionTicket))
			{
				throw new InvalidOperationException("Authentication ticket must be valid: " + this.sessionTicket);
			}

			DvEncapsulated encap = this.CurrentEhrContext.RetrieveOriginalContent(versionUid);
			
			return encap;
		}

		#endregion

		#endregion

		void IEhrGate.RunQuery(string queryId, string queryStatement, string timeCommitted)
		{
			throw new NotSupportedException();
		}
	}
}
