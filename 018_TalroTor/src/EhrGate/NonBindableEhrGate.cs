using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.EhrExtract;
using TalroTor.EhrGate.ArchetypedBuilder;
using TalroTor.EhrGate.Query;
using TalroTor.EhrGate.Resultset;
using TalroTor.EhrGateApi;
using TalroTor.EhrGateApi.Security;
using TalroTor.Logging;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.DataTypes.Uri;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Support.Assumed;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using DesignByContract;
using Lanrafen.KnowledgeRepositoryClient;
using Lanrafen.KnowledgeRepositoryClient.EhrMetaData;
using TalroTor.EhrGate.ResultSet;
using TalroTor.EhrBank;
using TalroTor.EhrBank.VirtualEhrApi;
using IResultSet = TalroTor.EhrGateApi.IResultSet;

namespace TalroTor.EhrGate
{
	/// <summary>
	/// The public interface to the Ehr API.
	/// </summary>
	[Serializable]
	[ConfigurationElementType(typeof(EhrGateData))]
	public class NonBindableEhrGate: IEhrGate2
	{
		#region Session

		string sessionTicket = null;

		/// <summary>
		/// A ticket identifying the Ehr session
		/// </summary>
		/// <value>A non-null, non-empty ticket valid for a session</value>
		public string SessionTicket
		{
		    get { return sessionTicket; }
		    set
		    {
		        // Null or empty detaches this client from its session without closing the session
		        // itself, so the ticket can later be set again to reattach.
		        if (string.IsNullOrEmpty(value))
		        {
		            sessionTicket = null; // used to clear the client from an open ehr session
		            return;
		        }
                
		        // A non-empty value is accepted only if the session manager still knows it, so a
		        // client can only attach to a live session; an unknown or expired ticket throws
		        // and leaves the current ticket unchanged.
		        if (SessionManager.Instance.IsValidTicket(value))
		        {
		            sessionTicket = value;
		        }
		        else
		        {
		            throw new ApplicationException("session ticket must be an existing EhrGate session ticket: " +
		                                           SessionManager.Instance.SessionCount);
		        }
		    }
		}

		private Session CurrentSession
		{
			// Every session-based member resolves the session afresh through this ticket, so
			// clearing or changing the ticket immediately redirects all later calls.
			get { return SessionManager.Instance[sessionTicket]; }
		}

		/// <summary>
		/// Determines whether the session associated with the EHR delegate has an open EhrBank.IOpenEhrServer session
		/// </summary>
		/// <returns>true if the session associate with the EHR Delegate has a valid, connected EHR bank session</returns>
		/// <requires>!String.IsNullOrEmpty(sessionTicket)</requires>
		public bool HasEhrBankSession()
		{
			Check.Require(!String.IsNullOrEmpty(sessionTicket), "current session ticket must not be null or empty");

			// The precondition above runs first, so with no ticket the call fails before the
			// session manager is queried.
			return CurrentSession.IsOpenSession();
		}

		private EhrGateApi.EhrContext.EhrContext CurrentEhrContext
		{
			get { return CurrentSession.CurrentEhr; }
		}

		/// <summary>
		/// Update the current EHR in the EHR Bank
		/// </summary>
		public void UpdateEhr()
		{
			// With no current EHR this does nothing rather than failing.
			if ( CurrentEhrContext != null )
			{
				CurrentEhrContext.Update();
			}		
		}
		#endregion

		#region Security

		static IConfigurationSource defaultConfigSource;

		static volatile object defaultConfigSourceLock = new object();

		/// <summary>
		/// Loads the default configuration source. See <see cref="ConfigurationSourceFactory.Create"/>
		/// for instructions on how the configuration source is created.
		/// </summary>
		/// <returns>
		/// The new <see cref="IConfigurationSource"/> instance, set up with configuration data loaded
		/// from the currently configured source.
		/// </returns>
		/// <returns>
		/// Always returns the same instance of <see cref="IConfigurationSource"/> for multiple calls
		/// to LoadDefaultConfigurationSource.
		/// </returns>
		static IConfigurationSource DefaultConfigurationSource
		{
			get
			{
				// Double-checked creation: the outer test avoids taking the lock once the source
				// exists, and the inner test stops two threads that both passed the outer test
				// from each creating a source.
				if ( defaultConfigSource ==  null )
				{
					lock ( defaultConfigSourceLock )
					{
						if ( defaultConfigSource == null )
						{ 
							// Only one source is ever created per process, so every
							// default-configured gate shares it.
							defaultConfigSource = ConfigurationSourceFactory.Create(); 
						}
					}
				}
				return defaultConfigSource;
			}
		}

		static EhrGateSettings ehrGateSettings;

		static volatile object ehrGateSettingsLock = new object();

		private static EhrGateSettings LoadEhrGateSettings()
		{
			// Same double-checked pattern as the configuration source, so the settings section is
			// read and cast only once per process.
			if ( ehrGateSettings == null )
			{
				lock ( ehrGateSettingsLock )
				{
					if ( ehrGateSettings == null )
					{ 
						ehrGateSettings = DefaultConfigurationSource.GetSection("ehrGateConfiguration") as EhrGateSettings;
						// A missing section and a section of another type both end up null after
						// the cast, and both are reported as not found; the static field then
						// stays null so the next call retries.
						if ( ehrGateSettings == null )
						{
							throw new ApplicationException("Configuration section 'ehrGateConfiguration' not found");
						}
					}
				}
			}
			return ehrGateSettings;
		}

		IConfigurationSource localConfigSource;

		/// <summary>
		/// The configuration source being used by EHR Gate
		/// </summary>
		/// <value>Users can use this to set up their own configurations when needed</value>
		public IConfigurationSource ConfigurationSource
		{
			// A source passed to the constructor overrides the shared default for this instance
			// only.
			get { return localConfigSource ?? DefaultConfigurationSource; }
		}

		EhrGateSettings ehrGateLocalSettings;

		private EhrGateSettings EhrGateSettings
		{
			get
			{
				// Settings are cached per instance; with no local source they come from the shared
				// static cache, otherwise from the local source alone, so the two never mix.
				if ( ehrGateLocalSettings == null )
				{
					if ( localConfigSource == null )
					{
                        // locks itself    
						ehrGateLocalSettings = LoadEhrGateSettings();
					}
					else
					{ 
						// This per-instance read takes no lock, so concurrent first calls on one
						// instance may each read the section; the last assignment wins.
						ehrGateLocalSettings = localConfigSource.GetSection("ehrGateConfiguration") as EhrGateSettings;
						if ( ehrGateLocalSettings == null )
						{
							throw new ApplicationException("Configuration section 'ehrGateConfiguration' not found");
						}
					}
				}
				return ehrGateLocalSettings;
			}
		}

        private EhrGateData ehrGateData;

		/// <summary>
		/// Returns the specific Ehr Gate data based upon the current setup
		/// </summary>
		public EhrGateData EhrGateData
		{
			get
			{
				// Resolution is lazy and cached per instance: first the provider named by the
				// default client is looked up in the gate providers, and only if absent is a
				// virtual client entry converted. After one success the configuration is not read
				// again.
				if ( ehrGateData == null )
				{
					string client = EhrGateSettings.DefaultEhrClient;
					ehrGateData = EhrGateSettings.EhrGateProviders.Get(client);
					if ( ehrGateData == null )
					{
						VirtualEhrData vehg = EhrGateSettings.EhrClientProviders.Get(client);
						// Neither provider list holds the default client, so the gate cannot be
						// configured at all.
						if ( vehg == null )
						{
							throw new ApplicationException("No ehrGateProviders data in Configuration section 'ehrGateConfiguration'");
						}
						ehrGateData = EhrGateData.Create(vehg);
					}
				}
				return ehrGateData;
			}
		}

        EhrGateData IEhrGate.Configuration
        {
            get { return EhrGateData; }
        }
        #region Constructors

        /// <summary>
		/// Creates a new default instance of the Ehr Delgate
		/// </summary>
		public NonBindableEhrGate()
		{}

		/// <summary>
		/// Creates a new instance of the Ehr Delgate that will use the configuration source dataSource
		/// </summary>
		/// <param name="configSource">the configuration data source that contains EHR Gate data</param>
		public NonBindableEhrGate(IConfigurationSource configSource)
		{
			localConfigSource = configSource;
		}

		// Used for testing
		internal NonBindableEhrGate(IConfigurationSource configurationSource,  EhrGateData ehrGateData):
			this(configurationSource)
		{
			Check.Require(ehrGateData != null, "ehrGateData must not be null");
			// Supplying the data here skips the configuration lookup in the property above
			// entirely.
			this.ehrGateData = ehrGateData;
		}
		#endregion

		/// <summary>
		/// The authentication helper is not serialized, so after deserialization it is rebuilt on
		/// the next sign-in and the fail reason from before is lost.
		/// </summary>
		[NonSerialized]
		EhrGateApi.Security.Authentication authentication;

		/// <summary>
		/// Authenticate the user
		/// </summary>
		/// <param name="userId">a User ID</param>
		/// <param name="password">the password</param>
		/// <returns>authentication ticket or null if fail</returns>
		public string AuthenticateUser(string userId, string password)
		{
			// Created on first sign-in and then reused, so the fail reason below reflects the most
			// recent attempt.
			if ( authentication == null )
			{ 
				authentication =  new EhrGateApi.Security.Authentication(EhrGateSettings.AuthenticationProvider);
			}
			return authentication.AuthenticateUser(userId, password);
		}

		/// <summary>
		/// Gets the authentication informational message
		/// </summary>
		/// <returns>the authentication message</returns>
		public string AuthenticationMessage()
		{
			// Only meaningful after a sign-in attempt, because the helper does not exist before
			// one.
			Check.Require(authentication != null, "authentication must not be null");
			return authentication.AuthenticationFailReason;
		}

		/// <summary>
		/// Open an Ehr session
		/// </summary>
		/// <param name="userId">A User ID</param>
		/// <param name="authenticationToken">Authenticated ticket</param>
		/// <returns>a session id that identifies this session for requests to Ehr Delgate</returns>
		/// <ensures>result.Length > 0</ensures>
		public string OpenSession(String userId, string authenticationToken )
		{
			using ( new OceanTracer("NonBindableEhrGate.OpenSession") )
			{
				// One gate holds at most one session; the current one must be closed or the ticket
				// cleared first.
				if ( sessionTicket != null )
				{
					throw new InvalidOperationException("Can not open session without closing current open session");
				}
				// The ticket is stored before being returned, so this gate is already attached to
				// the new session when the caller receives it.
				sessionTicket = Session.OpenSession(EhrGateData, userId, authenticationToken, false);
				return sessionTicket;
			}
		}

		/// <summary>
		/// Reopen a session that may have been open before the client disconnected.
		/// </summary>
		/// <requires>currentSession ticket is non-empty</requires>
		/// <param name="userId">A User ID</param>
		/// <param name="authenticationToken">Authentication token</param>
		public void ReopenSession(String userId, string authenticationToken )
		{
			Check.Require(!string.IsNullOrEmpty(sessionTicket), "current session ticket must not be null or empty");
			// The ticket may still be held here after the session manager has dropped it, so it is
			// checked against the manager before reopening.
			Check.Require(SessionManager.Instance.IsValidTicket(sessionTicket), "Session ticket is not valid, has been closed or timed-out");
			CurrentSession.ReopenSession(userId, authenticationToken);
		}

		/// <summary>
		/// Reopen a session that may have been open before the client disconnected.
		/// This method assumes that the userId and authToken were used to create the original session
		/// </summary>
		/// <requires>currentSession ticket is non-empty</requires>
		public void ReopenSession()
		{
			CurrentSession.ReopenSession();
		}

		/// <summary>
		/// Closes an Ehr session
		/// </summary>
		/// <requires>currentSession ticket is non-empty</requires>
		/// <ensures>!HasSessionTicket()</ensures>
		public void CloseSession()
		{
			Check.Require(!string.IsNullOrEmpty(sessionTicket), "current session ticket must not be null or empty");
			// If the session has already timed out or been closed elsewhere, it is not closed
			// again, but the local ticket is still cleared.
			if ( IsEhrGateSession(sessionTicket) )
			{
				CurrentSession.CloseSession();
			}
			// Cleared on both paths, so after this call a new session can always be opened.
			sessionTicket = null;
		}

		/// <summary>
		/// Determines whether the sessionToken ticket is one created by EHR Gate
		/// </summary>
		/// <requires>sessionToken is not empty</requires>
		/// <param name="sessionTicket">A session ticket</param>
		/// <returns>true if the ticket is that of an EhrGate session context session otherwise false</returns>
		public bool IsEhrGateSession(string sessionTicket)
		{
			Check.Require(!String.IsNullOrEmpty(sessionTicket), "session ticket must not be null or empty");

			return SessionManager.Instance.IsValidTicket(sessionTicket);
		}
	    #endregion

		#region EHR Bank session

		/// <summary>
		/// Gets the identifier for the security domain of person or system with which the Ehr is associated.
		/// </summary>
		/// <param name="ehrId">the identifier for the EHR whose subject identifier is to be returned</param>
		/// <param name="subjectIdNamespace">the namespace for the identifer</param>
		/// <requires>There is an open session</requires>
		/// <requires>ehrId != null</requires>
		/// <requires>!String.IsNullOrEmpty(subjectIdNamespace)</requires>
		/// <returns>result !=  "" if subjectIdNamespace is recognized as the service with which the subject was
		/// first authenticated, i.e. the security domain; otherwise "".</returns>
		/// <ensures>Subject of Ehr != null or subjectIdNamespace is not different from service that
		/// authenitcated the subject</ensures>
		/// <ensures>Subject of Ehr == null implies not (openEhr.Equals(subjectIdNamespace) or unknokwn namesapce)</ensures>
		public string GetSubjectId(HierObjectId ehrId, string subjectIdNamespace)
		{
			// Without a ticket the session lookup would fail with a less clear error, so this is
			// checked before the arguments.
			if ( sessionTicket == null )
			{
				throw new InvalidOperationException("No open session exists");
			}			

			Check.Require(ehrId != null, "The EHR ID must not be null");
			Check.Require(!String.IsNullOrEmpty(subjectIdNamespace), "subject ID namespace must not be null or empty");

			RecordManager dbMgr = new RecordManager(CurrentSession);
			return dbMgr.GetSubjectId(ehrId.Value, subjectIdNamespace);
		}

		private HierObjectId CreateEhr(EhrStatus ehrStatus, AuditDetails auditDetails, PartyRef gatekeeper)
		{
			Check.Require(ehrStatus != null, "ehrStatus must not be null");
			Check.Require(auditDetails != null, "auditDetails must not be null");

			if ( sessionTicket == null )
			{
				throw new InvalidOperationException("No open session exists");
			}
			RecordManager dbMgr = new RecordManager(CurrentSession);
			HierObjectId ehrId = dbMgr.CreateEhr(ehrStatus,	auditDetails, gatekeeper);
			return ehrId;
		}

		/// <summary>
		/// Create a new EHR for the security domain's subject (person or system)
		/// containing an empty set of compositions
		/// </summary>
		/// <requires>There is an open session</requires>
		/// <requires>ehrStatus != null</requires>
		/// <requires>committer != null</requires>
		/// <returns>a unique identifier for the new EHR</returns>
		/// <ensures>result != null</ensures>
		public HierObjectId CreateEhr(ObjectId subjectId, string subjectNamespace, PartyProxy committer)
		{
			Check.Require(subjectId != null, "subjectId must not be null");
			Check.Require(!String.IsNullOrEmpty(subjectNamespace), "subjectNamespace must not be null or empty");
			Check.Require(committer != null, "committer must not be null");

			// Example: subject "1234" in namespace "hospital" gives a status naming that subject;
			// the EHR is created with creation audit details built from the committer.
			EhrStatus ehrStatus = new EhrStatus(subjectId, subjectNamespace);
			return CreateEhr(ehrStatus, committer, null);
		}

		/// <summary>
		/// Create a new EHR without setting any named subject
		/// containing an empty set of compositions
		/// </summary>
		/// <requires>There is an open session</requires>
		/// <requires>ehrStatus != null</requires>
		/// <requires>committer != null</requires>
		/// <returns>a unique identifier for the new EHR</returns>
		/// <ensures>result != null</ensures>
		public HierObjectId CreateEhr(PartyProxy committer)
		{
			Check.Require(committer != null, "committer must not be null");

			EhrStatus ehrStatus = new EhrStatus();
			return CreateEhr(ehrStatus, committer, null);
		}

		/// <summary>
		/// Create a new EHR for the security domain's subject (person or system)
		/// containing an empty set of compositions
		/// </summary>
		/// <requires>There is an open session</requires>
		/// <requires>ehrStatus != null</requires>
		/// <requires>committer != null</requires>
		/// <returns>a unique identifier for the new EHR</returns>
		/// <ensures>result != null</ensures>
		public HierObjectId CreateEhr(EhrStatus ehrStatus, PartyProxy committer, PartyRef gatekeeper)
		{
			Check.Require(ehrStatus != null, "ehrStatus must not be null");
			Check.Require(committer != null, "committer must not be null");

			if ( sessionTicket == null )
			{
				throw new InvalidOperationException("No open session exists");
			}
			// Every EHR created through this gate is recorded with the openEHR "creation" change
			// type and no other.
			DvCodedText changeType = new DvCodedText("creation","249", "openehr");
			AuditDetails creationDetails = new AuditDetails(changeType, committer);
			// The private overload rechecks the session, so this is the last point before the
			// record manager is called.
			return CreateEhr(ehrStatus, creationDetails, gatekeeper);
		}

		/// <summary>
		/// Find the EHR for the subject. This is the first EHR with the specified subject ID.
		/// (The convention is that if there is more than one EHR with the same subject ID,  subjectIDNamespace must
		/// be specified to disminguish them. )
		/// </summary>
		/// <requires>There is an open session</requires>
		/// <param name="subjectId">The identifier for the person or system represented by the EHR</param>
		/// <param name="subjectIdNamespace">the namespace for the identifer</param>
		/// <returns>the first EHR identified by subjectId possibly constrained by id name space - may be null</returns>
		public HierObjectId FindEhr(string subjectId, string subjectIdNamespace)
		{
			if ( sessionTicket == null )
			{
				throw new InvalidOperationException("No open session exists");
			}
			RecordManager dbMgr = new RecordManager(CurrentSession);
			string ehrId = dbMgr.FindEhr(subjectId, subjectIdNamespace);
			// A missing EHR is returned as null, not as an exception.
			if ( ehrId != null )
			{
				return new HierObjectId(ehrId);
			}
			return null;
		}

		/// <summary>
		/// Find the EHRs corresponding to the subject.
		/// </summary>
		/// <requires>There is an open session</requires>
		/// <requires>subject != null</requires>
		/// <param name="subject"></param>
		/// <returns>a list of EHR identifiers that reference an EHR for that subject</returns>
		/// <ensures>result != null</ensures>
		/// <ensures>forall o in result, o != null</ensures>
		public IList<HierObjectId> FindEHRs(PartyRef subject)
		{
			Check.Require(subject != null, "subject must not be null");
			if ( sessionTicket == null )
			{
				throw new InvalidOperationException("No open session exists");
			}
			RecordManager dbMgr = new RecordManager(CurrentSession);
			IList<HierObjectId> ehrIds = dbMgr.FindEHRs(subject);
			return ehrIds;
		}


		/// <summary>
		/// Deletes the Ehr identified by the ehrId
		/// </summary>
		/// <requires>ehrId != null</requires>
		/// <requires>committer != null</requires>
		public void DeleteEhr(HierObjectId ehrId, PartyProxy committer)
		{
			Check.Require(committer != null, "committer must not be null");
			Check.Require(ehrId != null, "ehrId must not be null");

			RecordManager dbMgr = new RecordManager(CurrentSession);
			// The EHR is deleted in the store first; the local context is closed only afterwards
			// and only if this session had it open, so deleting an unopened EHR leaves the session
			// untouched.
			dbMgr.DeleteEhr(ConfigurationSource, ehrId,  committer);
			if ( CurrentSession.HasEhrContext(ehrId.Value) )
			{ 
				CloseEhr(ehrId);
			}
		}

		/// <summary>
		/// Open an EHR for access by the user, and use it as the current EHR until CloseEhr is called
		/// </summary>
		/// <param name="ehrId">the identifier of an EHR</param>
		public void OpenEhr(HierObjectId ehrId)
		{
			// The opened EHR becomes the current one for all later content, query and directory
			// calls.
			CurrentSession.OpenEhr(ConfigurationSource, ehrId);
			EhrGateApi.EhrContext.EhrContext ehrContext = CurrentEhrContext;
		}

		/// <summary>
		/// Determines whether the specified ehrId has been opened during this session
		/// </summary>
		/// <param name="ehrId">The identifier of an EHR</param>
		/// <returns>True if the EHR has already been opened for this session</returns>
		public bool IsOpenEhr(HierObjectId ehrId)
		{
			return CurrentSession.HasEhrContext(ehrId.Value);
		}

		/// <summary>
		/// Use the EHR corresponding to the ehrId for further queries
		/// </summary>
		/// <param name="ehrId">the identifier of an EHR</param>
		/// <requires>ehrId != null</requires>
		/// <requires>The EHR is registered as open with the session</requires>
		public void UseEhr(HierObjectId ehrId)
		{
			Check.Require(ehrId != null, "ehrId must not be null");

			// Switches the current EHR among those already opened in this session; it does not
			// open one.
			CurrentSession.UseEhr(ehrId.Value);
		}

		/// <summary>
		/// Close the specified EHR
		/// </summary>
		/// <param name="ehrId">the EHR identifier</param>
		/// <requires>ehrId != null</requires>
		/// <requires>The EHR has been opened by call to OpenEhr during the session</requires>
		/// <requires>The EHR is not currently being accessed by some other session</requires>
		public void CloseEhr(HierObjectId ehrId)
		{
			EhrGateApi.EhrContext.EhrContext ehrContext = CurrentEhrContext;
			CurrentSession.CloseEhr(ehrId.Value);
		}

		/// <summary>
		/// Gets the identifier of the current Ehr
		/// </summary>
		/// <value>Null if no current EHR</value>
		public HierObjectId CurrentEhr
		{
			get
			{
				if (CurrentEhrContext != null)
				{
					// A new identifier object is built on each read, so callers cannot change the
					// context through it.
					return new HierObjectId(CurrentEhrContext.EhrIdValue);
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the current subject of the current EHR
		/// </summary>
		/// <value>Returns null if no EhrStatus with Subject is current</value>
		public PartySelf CurrentSubject
		{
			get
			{
				PartySelf subject = null;

				if (CurrentEhrContext != null )
				{
					// Only the latest version of the status is consulted, so a subject set in an
					// earlier version but removed later yields null.
					EhrStatus ehrStatus = CurrentEhrContext.EhrStatus.LatestVersion().Data;
					if ( ehrStatus.Subject != null )
					{
						subject = ehrStatus.Subject;
					}
				}
				return subject;
			}
		}

		/// <summary>
		/// Determines whether there is a current EHR
		/// </summary>
		public bool HasCurrentEhr()
		{
			return CurrentEhr != null;
		}

		/// <summary>
		/// Determines whether there is a contribution opened with Ehr context
		/// </summary>
		/// <requires>currentEhr != null</requires>
		public bool HasContribution()
		{
			Check.Require(HasCurrentEhr(),"An EHR must be open");

			return CurrentEhrContext.HasContribution;
		}

		/// <summary>
		/// Gets the identifiers of the compositions created in the current contribution
		/// </summary>
		/// <requires>currentEhrId != null</requires>
		public TalroTor.OpenEhrV1.Support.Assumed.List<HierObjectId> ContributionCompositions
		{
			get
			{ 
				Check.Require(HasCurrentEhr(),"An EHR must be open");

				return CurrentEhrContext.ContributionCompositions;
			}
		}

		#endregion

		#region Queries

		/// <summary>
		/// Create an ad hoc query
		/// </summary>
		/// <requires>queryId not already in use</requires>
		/// <param name="queryId"></param>
		public void CreateQuery(string queryId)
		{
			CurrentEhrContext.CreateQuery(queryId);
		}

		/// <summary>
		/// Test if query with queryId exists
		/// </summary>
		/// <param name="queryId"></param>
		/// <requires>current EhrId is not null</requires>
		/// <returns></returns>
		public bool HasQuery(string queryId)
		{
			Check.Require(HasCurrentEhr(),"An EHR must be open");
			return CurrentEhrContext.HasQuery(queryId);
		}

		/// <summary>
		/// Create a query options containing AQL/SQL query statement
		/// </summary>
		/// <requires>queryId is not already in use</requires>
		/// <param name="queryId"></param>
		/// <param name="statement"></param>
		public void SetQueryStatement(string queryId, string statement)
		{
			Check.Require(!String.IsNullOrEmpty(queryId), "The query ID must not be null or empty in SetQueryStatement function");
			Check.Require(!String.IsNullOrEmpty(statement), "The query statement must not be null or empty in SetQueryStatement function");
			CurrentEhrContext.SetQueryStatement(queryId, statement);
		}

		/// <summary>
		/// Create a query option containing a parameter value
		/// </summary>
		public void SetQueryParameter(string queryId, string name, string value)
		{
			CurrentEhrContext.SetQueryParameter(queryId, name, value);
		}

		/// <summary>
		/// Set the maximum number of results for the query. If not set internal defaults will be used.
		/// </summary>
		public void SetQueryMaximumResults(string queryId, int n)
		{
			CurrentEhrContext.SetQueryMaximumResults(queryId, n);
		}

		/// <summary>
		/// Returns the number of rows for results
		/// </summary>
		/// <param name="queryId">the ID of the query</param>
		/// <requires>queryId is not already in use</requires>
		/// <returns>the number of results</returns>
		[Obsolete("Use RunQuery")]
		public int ExecuteQuery(string queryId)
		{
			using ( new OceanTracer("EhrGate.ExecuteQuery") )
			{
				// With a current EHR the query runs in its context; otherwise it runs as a
				// registered query at session level.
				if ( HasCurrentEhr() )
				{
					return CurrentEhrContext.ExecuteQuery(queryId);
				}
				return CurrentSession.ExecuteRegisteredQuery(queryId);
			}
		}

		/// <summary>
		/// Execute the query
		/// </summary>
		/// <param name="queryId">the ID of the query</param>
		/// <requires>currentEhr is not null and authenticated, that is, ehrId == current authenticated ehr</requires>
		/// <ensures>Server has executed the query asynchronously</ensures>
		public void RunQuery(string queryId)
		{
			if ( HasCurrentEhr() )
			{
				CurrentEhrContext.ExecuteQuery(queryId);
			}
			else
			{
				CurrentSession.ExecuteRegisteredQuery(queryId);
			}
		}

		void IEhrGate.RunQuery(string queryId, string queryStatement, string timeCommitted)
		{
            Check.Require(!String.IsNullOrEmpty(queryId), "queryId must not be null or empty.");
            Check.Require(!String.IsNullOrEmpty(queryStatement), "queryStatement must not be null or empty.");
            // The time may be empty, one of the two literal version keywords, or an ISO 8601
            // date-time; anything else fails before the session is used.
            Check.Require(String.IsNullOrEmpty(timeCommitted) || timeCommitted == "latest_trunk_version" || timeCommitted == "latest_version" ||
				Iso8601DateTime.ValidIso8601DateTime(timeCommitted), string.Format(timeCommitted + " timeCommitted value must be a valid ISO date time, or {0}, or {1}",
				"latest_version", "latest_trunk_version"));

			// Runs at session level, so no current EHR is needed.
			CurrentSession.RunQuery(queryId, queryStatement, timeCommitted);
		}

		/// <summary>
		/// Executes a stored query
		/// </summary>
		/// <param name="queryId">the stored query id to run</param>
		/// <param name="queryStatement">the query statement that will be run asynchronously</param>
		public void RunQuery(string queryId, string queryStatement)
		{
            Check.Require(!String.IsNullOrEmpty(queryId), "queryId must not be null or empty.");
            Check.Require(!String.IsNullOrEmpty(queryStatement), "queryStatement must not be null or empty.");

			CurrentSession.RunQuery(queryId, queryStatement, null);
		}

		/// <summary>
		/// Registers a named query into EHR Gate configuration file
		/// </summary>
		/// <param name="queryId">the unique name for the query</param>
		/// <param name="queryStatement">the query statement</param>
		public void RegisterQuery(string queryId, string queryStatement)
		{
			Check.Require(!String.IsNullOrEmpty(queryId), "Query ID must not be null or empty when registering a query");
			Check.Require(!String.IsNullOrEmpty(queryStatement), "Query statement must not be null or empty when registering a query");

			// Registration goes to the shared query manager, so the query is visible to every gate
			// in the process, not just this session.
			QueryManager.Instance.RegisterQuery(queryId, queryStatement);
		}

		/// <summary>
		/// Determine if this ehrGate contains the specified registered query
		/// </summary>
		/// <param name="queryId">The name of the stored query</param>
		/// <returns>True if this ehrGate contains the query</returns>
		public bool HasRegisteredQuery(string queryId)
		{
			Check.Require(!String.IsNullOrEmpty(queryId), "Query ID must not be null or empty when registering a query");

			return QueryManager.Instance.HasQuery(queryId);
		}
		#endregion

		#region Ehr Content

		#region Edit, commit and roll back

		/// <summary>
		/// Create an Ehr Contribution  
		/// </summary>
		/// <requires>Has current Ehr</requires>
		/// <returns>The open contribution ID</returns>
		public string CreateContribution()
		{
			Check.Require(HasCurrentEhr(), "Must have current EHR");
			
			string cid = CurrentEhrContext.CreateContribution();

			return cid;
		}

		/// <summary>
		/// Commit the current contribution
		/// </summary>
		/// <requires>Has current Ehr</requires>
		/// <requires>committer != null</requires>
		/// <requires>OpenEhrFactory.IsAuditChangeTypeAllowable(adminType)</requires>
		public void CommitContribution(PartyProxy committer, string comment, AuditChangeType changeType)
		{
			// The change type enum is converted to its coded text form and the commit then follows
			// the coded text overload.
			CommitContribution(committer, comment, TalroTor.OpenEhrV1.OpenEhrFactory.Instance.DvCodedText(changeType));
		}

		/// <summary>
		/// Commit the current contribution
		/// </summary>
		/// <requires>Has current Ehr</requires>
		/// <requires>committer != null</requires>
		/// <requires>OpenEhrFactory.IsAuditChangeTypeAllowable(adminType)</requires>
		public void CommitContribution(PartyProxy committer, string comment, DvCodedText changeType)
		{
			using (new OceanTracer("CommitContribution"))
			{
				CurrentEhrContext.CommitContribution(committer, comment, changeType);
			}
		}

		/// <summary>
		/// Roll back the current contribution
		/// </summary>
		/// <requires>openContribution != null</requires>
		public void RollbackContribution()
		{
			CurrentEhrContext.RollbackContribution();
		}

		#endregion
	
		#region Compositions

		/// <summary>
		/// Create a new Composition and insert it in the EHR
		/// </summary>
		/// <requires>templateId not null or empty</requires>
		/// <param name="templateId">
		/// The unique Operational Template ID for this composition
		/// </param>
		public ICompositionBuilder CreateComposition(string templateId)
		{
			ICompositionBuilder builder = CurrentEhrContext.CreateComposition(templateId);
			return builder;
		}

		/// <summary>
		/// Create a new Compostion and initialize it with the composition supplied, then insert it in the
		/// EHR
		/// </summary>
		public ICompositionBuilder CreateComposition(string templateId, Composition composition)
		{
			using (new OceanTracer("CreateComposition"))
			{
				ICompositionBuilder builder = CurrentEhrContext.CreateComposition(templateId, composition);
				return builder;
			}
		}

		/// <summary>
		/// Create a new Composition using the archetype_id and language from the supplied composition
		/// </summary>
		/// <param name="composition"></param>
		/// <returns></returns>
		public ICompositionBuilder CreateComposition(Composition composition)
		{
			ICompositionBuilder builder = CurrentEhrContext.CreateComposition(composition);
			return builder;
		}

		/// <summary>
		/// Modify an existing composition
		/// </summary>
		/// <requires>compositionId != null</requires>
		/// <param name="compositionId">uid identifying the composition</param>
		/// <param name="templateId">optional template context</param>
		public ICompositionBuilder ModifyComposition(HierObjectId compositionId, string templateId)
		{
			// Populating with the most recent composition is the default for this overload.
			return ModifyComposition(compositionId, templateId, true);
		}

		/// <summary>
		/// Modify an existing composition. 
		/// NB: Assumes that the version id of the supplied UID is that of the most recent version which is
		/// verified.
		/// </summary>
		/// <requires>precedingVersionUid != null</requires>
		/// <requires>Version id of supplied UID is that of most recent version</requires>
		/// <param name="precedingVersionUid">uid identifying the composition</param>
		/// <param name="templateId">optional template context</param>
		/// <param name="composition">to replace, if replaceComposition == true</param>
		public ICompositionBuilder ModifyComposition(ObjectVersionId precedingVersionUid, 
			string templateId, Composition composition)
		{
			Check.Require(precedingVersionUid != null, "compositionId must not be null or empty");

			ICompositionBuilder builder = CurrentEhrContext.ModifyComposition(precedingVersionUid, templateId, composition);
			return builder;
		}

		/// <summary>
		/// Modify an existing composition. 
		/// NB: Assumes that the version id of the supplied UID is that of the most recent version which is
		/// verified.
		/// </summary>
		/// <requires>precedingVersionUid != null</requires>
		/// <requires>Version id of supplied UID is that of most recent version</requires>
		/// <param name="precedingVersionUid">uid identifying the composition</param>
		/// <param name="composition">to replace, if replaceComposition == true</param>
		public ICompositionBuilder ModifyComposition(ObjectVersionId precedingVersionUid, Composition composition)
		{
			ICompositionBuilder builder = CurrentEhrContext.ModifyComposition(precedingVersionUid, composition);
			return builder;
		}

		/// <summary>
		/// Modify an existing composition
		/// </summary>
		/// <requires>compositionId != null</requires>
		/// <param name="compositionId">uid identifying the composition</param>
		/// <param name="templateId">optional template context</param>
		/// <param name="populateComposition">Flag whether composition should be populated with most current composition</param>
		public ICompositionBuilder ModifyComposition(HierObjectId compositionId, string templateId, bool populateComposition)
		{
			Check.Require(compositionId != null, "compositionId must not be null or empty");

			ICompositionBuilder builder = CurrentEhrContext.ModifyComposition(compositionId, templateId, populateComposition);
			return builder;
		}

		/// <summary>
		/// Modify an existing composition
		/// </summary>
		/// <requires>compositionId != null</requires>
		/// <param name="compositionId">uid identifying the composition</param>
		public ICompositionBuilder ModifyComposition(HierObjectId compositionId)
		{
			Check.Require(compositionId != null, "compositionId must not be null");

			ICompositionBuilder builder = CurrentEhrContext.ModifyComposition(compositionId);
			return builder;
		}

		/// <summary>
		/// Expire and delete a composition
		/// </summary>
		/// <requires>compositionId != null</requires>
		/// <requires>compositionUid id of existing composition</requires>
		public void DeleteComposition(HierObjectId compositionId)
		{
			Check.Require(compositionId != null, "compositionId must not be null");

			CurrentEhrContext.DeleteComposition(compositionId);
		}

		/// <summary>
		/// Revert to a previous version of a composition
		/// </summary>
		/// <requires>objectId is a different version of a composition than the current one</requires>
		public void RevertComposition(HierObjectId objectId)
		{
			Check.Require(objectId != null, "versionUid must not be null");

			CurrentEhrContext.RevertComposition(objectId);
		}

		private VersionedCompositionList VersionedCompositions
		{
			get
			{
				Check.Require(HasCurrentEhr(),"Must have current EHR context");

				return CurrentEhrContext.VersionedCompositions;
			}
		}

		/// <summary>
		/// Gets the named versioned composition
		/// </summary>
		/// <param name="compositionId">the name of the versioned composition</param>
		/// <returns></returns>
		public VersionedComposition GetVersionedComposition(HierObjectId compositionId)
		{
			return VersionedCompositions[compositionId];
		}

		/// <summary>
		/// Executes the query and returns the version identifiers of the resulting compositions
		/// </summary>
		/// <param name="queryId">the ID of the query</param>
		/// <returns>the composition version identifiers</returns>
        public string[] QueryCompositions(string queryId)
        {
            // This fails if results for the query ID already exist, so the caller must remove
            // earlier results before running it again.
            Check.Require(!CurrentEhrContext.ResultSets.Contains(queryId), "EHR context must not contain result set for query ID: " + queryId);
            
            System.Collections.Generic.List<string> results = CurrentEhrContext.ExecuteAndRetrieveVersionResultSet(queryId);

            return results.ToArray();
        }

        /// <summary>
        /// Retrieve an Ehr Composition and add it to the EHR context
		/// </summary>
		/// <param name="versionUid">A composition Uid</param>
		/// <returns>the composition if it exists, otherwise null</returns>
		public IComposition GetComposition(ObjectVersionId versionUid)
		{
			using (new OceanTracer("EhrGate.RetrieveComposition"))
			{
				IVersion version = CurrentEhrContext.RetrieveAndAddCompositionVersion(versionUid.Value);
				IComposition composition = version.Data as IComposition;
				return composition;
			}
		}

		/// <summary>
		/// Test if a composition with id compositionId exists
		/// </summary>
		/// <param name="compositionId">the ID of the composition</param>
		/// <returns>True if the composition has been retrieved in this context</returns>
		public bool HasComposition(HierObjectId compositionId)
        {
            return VersionedCompositions.Contains(compositionId);
        }

        /// <summary>
        /// Gets the current version for a named versioned composition
        /// </summary>
		/// <requires>session exists</requires>
		/// <requires>EhrId corresponds to an identifier of an EHR for the EHR context managed by Session</requires>
		/// <param name="compositionId">the ID of the composition</param>
		/// <returns>the current version</returns>
        public IComposition GetComposition(HierObjectId compositionId)
        {
			// If the composition has not been retrieved in this context, its latest version is
			// fetched first so the lookup below can find it.
			if (!HasComposition(compositionId)) 
			{
				CurrentEhrContext.RetrieveComposition(compositionId, "latest_version");
			}
			VersionedComposition vnamedComposition = VersionedCompositions[compositionId];
			return vnamedComposition.LatestVersion().Data;
		}

		/// <summary>
		/// Retrieve a named versioned Composition at a particular time
		/// </summary>
		/// <param name="compositionId">the name of the versioned Composition</param>
		/// <param name="versionTime">the version time</param>
		/// <returns></returns>
 		public IComposition GetComposition(HierObjectId compositionId, 
			string versionTime)
		{
			TalroTor.OpenEhrV1.Extract.Common.XVersionedObject<Composition> vobj 
				= CurrentEhrContext.RetrieveComposition(compositionId, versionTime);

			Composition composition;
			// When the extract holds more than one version the last one is taken, otherwise the
			// only one.
			if (vobj.ExtractVersionCount > 1)
			{
				composition = vobj.Versions.Last.Data;
			}
			else
			{
				composition = vobj.Versions.First.Data;
			}
			return composition;
		}

		/// <summary>
		/// Create a view of the specified composition, processed using XSLT
		/// </summary>
		/// <param name="versionUid">the uid of the composition</param>
		/// <param name="selectItems">a comma-separated list of selected items to appear in the result set</param>
		/// <param name="mappings">the XSLT translating openEHR paths into readable named column names</param>
		/// <returns>Table containing columns: composition, followed by column for each SELECT item, optionally
		/// translated using an XSLT mappings script</returns>
		public IResultSet GetCompositionView(ObjectVersionId versionUid, string selectItems,
			string mappings)
		{
			Check.Require(!String.IsNullOrEmpty(selectItems), "selectItems must not be null or empty");

			TalroTor.OpenEhrV1.Extract.Common.XVersionedObject<Composition> vobj 
				= CurrentEhrContext.RetrieveComposition(versionUid);

			// Only the first version in the extract is used for the view.
			TalroTor.OpenEhrV1.Common.ChangeControl.OriginalVersion<Composition> version = vobj.Versions[0];

			Composition composition = version.Data;
			ResultsTable table = new ResultsTable();
			// The table has one column and one row holding the whole composition; the view's
			// select items are then resolved against it.
			table.Columns.Add("composition");
			table.Rows.Add(composition);

			// Empty items are dropped, so "a,,b," yields the two items "a" and "b".
			string[] selectArray = selectItems.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);

			ResultsTableView view = new ResultsTableView(ConfigurationSource, table, "compositions", selectArray, null, new string[]{mappings});

			return view;
		}

		/// <summary>
		/// Gets the composition context
		/// </summary>
		/// <param name="items">A collection of lists encapsulated in ObjectRef</param>
		/// <returns>A list of composition instances</returns>
		/// <requires>An Ehr is current</requires>
		/// <requires>items != null</requires>
		public Composition[] GetCompositions(IEnumerable<ObjectRef> items)
		{
			Check.Require(HasCurrentEhr(),"Must have current EHR");

			return CurrentEhrContext.GetCompositions(items);
		}

		/// <summary>
		/// Gets the instance of a result set containing the conext of candidate compositions using
		/// the SELECTED paths
		/// </summary>
		/// <param name="compositionPaths">the simple list of compositionPaths</param>
		/// <param name="compositionArchetypeId">the archetype that the retrieved compositions must match</param>
		/// <param name="compositionCriteria">optional WHERE predicate, "" if not used</param>
		/// <returns>the candidate composition set, identified as resultSetId</returns>
		public IResultSet GetCandidateCompositions(string resultSetId, string[] compositionPaths, ArchetypeId compositionArchetypeId,
			string compositionCriteria)
		{
			System.Collections.Generic.List<string> paths = new System.Collections.Generic.List<string>(compositionPaths);
			return CurrentEhrContext.GetCandidateCompositions(resultSetId, paths, compositionArchetypeId, compositionCriteria);
		}

		/// <summary>
		/// Gets the instance of a result set containing the conext of candidate compositions using
		/// the SELECTED paths
		/// </summary>
		/// <param name="compositionPaths">the simple list of compositionPaths</param>
		/// <param name="compositionArchetypeId">the archetype that the retrieved compositions must match</param>
		/// <param name="compositionCriteria">optional WHERE predicate, "" if not used</param>
		/// <returns>the candidate composition set, identified as resultSetId</returns>
		public IResultSet GetCandidateCompositions(string resultSetId, string[] compositionPaths, ArchetypeId compositionArchetypeId,
			string[] compositionCriteria)
		{
			System.Collections.Generic.List<string> paths = new System.Collections.Generic.List<string>(compositionPaths);
			return CurrentEhrContext.GetCandidateCompositions(resultSetId, paths, compositionArchetypeId, compositionCriteria);
		}
		#endregion

		#region Query

		/// <summary>
		/// Execute query of compositions without returning results
		/// </summary>
		/// <param name="resultSetId">the ID to identify the results set</param>
		/// <param name="queryStatement">an AQL/SQL query statement that returns a composition_list</param>
		/// <requires>!String.IsNullOrEmpty(queryStatement)</requires>
		/// <requires>CurrentSession != null</requires>
		public IResultSet ExecuteQuery(string resultSetId, string queryStatement)
		{
			// The null time is cast to string so that the private three-string overload is chosen.
			return ExecuteQuery(resultSetId, queryStatement, (string)null);
		}

		IResultSet IEhrGate.ExecuteQuery(string resultSetId, string queryStatement, string timeCommitted)
		{
			// Same time rule as the query run above: empty, "latest_version",
			// "latest_trunk_version" or an ISO 8601 date-time.
			Check.Require(String.IsNullOrEmpty(timeCommitted) || timeCommitted == "latest_trunk_version" || timeCommitted == "latest_version" ||
				Iso8601DateTime.ValidIso8601DateTime(timeCommitted), string.Format("timeCommitted value must be a valid ISO date time, or {0}, or {1}",
				"latest_version", "latest_trunk_version"));

			return ExecuteQuery(resultSetId, queryStatement, timeCommitted);
		}

		private IResultSet ExecuteQuery(string resultSetId, string queryStatement, string timeCommitted)
		{
			Check.Require(!String.IsNullOrEmpty(queryStatement), "queryStatement must not be null or empty");
			TalroTor.EhrBank.IResultSet resultSet = CurrentSession.ExecuteAndRetrieveQuery(queryStatement, timeCommitted);
			IResultSet results = ResultsTableFactory.CreateResultSet(resultSetId, resultSet);
			return results;
		}

		/// <summary>
		/// Execute an ad hoc query
		/// </summary>
		public IResultSet ExecuteQuery(string queryId, bool replaceExisting, string queryStatement)
		{
			Check.Require(HasCurrentEhr(), "Must have current EHR context");

			// An existing query with this ID keeps its parameters and only has its statement
			// replaced.
			if (!HasQuery(queryId))
			{
				CreateQuery(queryId);
			}
			SetQueryStatement(queryId, queryStatement);

			return ExecuteQuery(queryId, replaceExisting);
		}

		/// <summary>
		/// Execute a canned query
		/// </summary>
		public IResultSet ExecuteQuery(string queryId, bool replaceExisting)
		{
			Check.Require(HasCurrentEhr(), "Must have current EHR context");

			// The query ID also names the stored result set.
			IResultSet r = CurrentEhrContext.ExecuteAndRetrieveResultSet(queryId, queryId, replaceExisting);
			return r;
		}

		/// <summary>
		/// Execute a canned query and retrieve a view of its results
		/// </summary>
		public IResultSet ExecuteQuery(string queryId, string[] itemPaths, string[] mappings, bool replaceExisting)
		{
			Check.Require(HasCurrentEhr(), "Must have current EHR context");

			IResultSet r = CurrentEhrContext.ExecuteAndRetrieveView(queryId, queryId, itemPaths, mappings, replaceExisting);
			return r;
		}

        /// <summary>
        /// Execute a query using the session context and retrieve results.
        /// </summary>
        /// <param name="queryStatement">The statement to be executed</param>
		/// <param name="queryId">The name to use for the results table</param>
		/// <param name="itemPaths">Only paths from an AQL select statement are used, if supplied.</param>
		/// <param name="mappings">XSLT used to map columns to names.</param>
        /// <returns>A results view of the internal query results</returns>
        public IResultSet ExecuteQuery(string queryId, string queryStatement, string[] itemPaths, string[] mappings)
        {
            TalroTor.EhrBank.IResultSet resultSet = CurrentSession.ExecuteAndRetrieveQuery(queryStatement);
            IResultSet results = ResultsTableFactory.CreateResultSet(queryId, resultSet);
            ResultsTableView view = new ResultsTableView(ConfigurationSource, results, queryId, itemPaths, mappings);
            return view;
        }

		#endregion

		#region Query results retrieval


		/// <summary>
		/// Retrieve maxToRetrieve results from query queryId
		/// </summary>
		/// <param name="queryId">the query from which maxToRetrieve </param>
		/// <param name="maxToRetrieve">the number of results to retrieve</param>
		/// <returns>the results</returns>
		public IResultSet RetrieveResults(string queryId, int maxToRetrieve)
		{
			TalroTor.EhrBank.IResultSet resultSet;
			// Results come from the current EHR context when there is one, otherwise from the
			// session-level query of the same ID.
			if ( HasCurrentEhr() )
			{
				resultSet = CurrentEhrContext.RetrieveResults(queryId, maxToRetrieve);
			}
			else
			{
				resultSet = CurrentSession.RetrieveResults(queryId, maxToRetrieve);
			}
			IResultSet results = ResultsTableFactory.CreateResultSet(queryId, resultSet);

			return results;
		}

		/// <summary>
		/// Retrieve a view from query results
		/// </summary>
		/// <param name="viewExpression">The escaped results view name followed by the query results based SELECT clause
		/// and optional mappings XSLT</param>
		/// <param name="maxToRetrieve">the number of results to retrieve</param>
		/// <returns>the specified results view</returns>
		public IResultSet RetrieveView(string queryId, string viewExpression, int maxToRetrieve)
		{
			ResultsViewExpression vx = new ResultsViewExpression(viewExpression);

			// Only the view name, select and maps of the expression are used; any ORDER BY or
			// WHERE is refused rather than ignored.
			if (!String.IsNullOrEmpty(vx.TableViewOrderBy) )
			{
				throw new NotSupportedException("View ORDER BY not supported");
			}
			if (!String.IsNullOrEmpty(vx.TableViewWhere) )
			{
				throw new NotSupportedException("View WHERE not supported");
			}
			IResultSet results = RetrieveView(queryId, vx.TableViewName, vx.TableViewSelect, vx.Maps, maxToRetrieve);

			return results;
		}

		/// <summary>
		/// Retrieve a view from query results
		/// </summary>
		/// <param name="itemPaths">item paths from the query results where each item path
		/// corresponds to columns in the results view. Each item path is paired with the mapping at the same index location</param>
		/// <param name="mappings">each mapping is a script that converts each item path into a named column. There is a one to one
		/// correspondences between mapping script and item path. The first item path is modified by the first mapping and so on. A
		/// trivial mapping is just "item" which means the item path becomes a named column with the item path name</param>
		/// <param name="maxToRetrieve">the number of results to retrieve</param>
		/// <returns>the specified results view</returns>
		public IResultSet RetrieveView(string queryId, string[] itemPaths, string[] mappings,
			int maxToRetrieve)
		{
			IResultSet results = RetrieveView(queryId, queryId, itemPaths, mappings, maxToRetrieve);
			return results;
		}

		/// <summary>
		/// Retrieve a view from query results
		/// </summary>
		/// <param name="itemPaths">item paths from the query results where each item path
		/// corresponds to columns in the results view. Each item path is paired with the mapping at the same index location</param>
		/// <param name="resultsViewName">the name of the results view</param>
		/// <param name="mappings">each mapping is a script that converts each item path into a named column. There is a one to one
		/// correspondences between mapping script and item path. The first item path is modified by the first mapping and so on. A
		/// trivial mapping is just "item" which means the item path becomes a named column with the item path name</param>
		/// <param name="maxToRetrieve">the number of results to retrieve</param>
		/// <returns>the specified results view</returns>
		private IResultSet RetrieveView(string queryId, string resultsViewName, string[] itemPaths, string[] mappings,
			int maxToRetrieve)
		{
			// With no view name the view is named after the query.
			if ( String.IsNullOrEmpty(resultsViewName) )
			{
				resultsViewName = queryId;
			}

			IResultSet results = RetrieveResults(queryId, maxToRetrieve);

			// Create a view onto the result set that decodes the composition for the CompositionView as node1.composition
			// The Mappings decodes the composition path items into neatly named columns
			ResultsTableView viewOnResults = new ResultsTableView(ConfigurationSource, results, 
				resultsViewName, itemPaths, null, mappings);

			return viewOnResults;
		}


		/// <summary>
		/// Retrieve all rows of a query to the queryresult set on the client
		/// </summary>
		/// <param name="queryId">the query result identifier</param>
		/// <param name="replaceExisting">if false, just get the latest results, if true, retrieve all query results from the server</param>
		/// <returns>the results</returns>
		public IResultSet RetrieveResults(string queryId, bool replaceExisting)
		{
			return RetrieveResults(queryId, queryId, replaceExisting);
		}

		/// <summary>
		/// Retrieve all rows of a query to the queryresult set on the client
		/// </summary>
		/// <param name="queryId">the query result identifier</param>
		/// <param name="resultSetId">the name given to the result set</param>
		/// <param name="replaceExisting">if false, just get the latest results, if true, retrieve all query results from the server</param>
		/// <returns>the results</returns>
		public IResultSet RetrieveResults(string queryId, string resultSetId, bool replaceExisting)
		{
			IResultSet results = CurrentEhrContext.RetrieveAndSetResultSet(queryId, resultSetId, replaceExisting);
			return results;
		}

		#endregion

		#region Query results

		/// <summary>
		/// Gets the query result set identified by resultsId done by versioned timestamp
		/// </summary>
		/// <param name="resultsId">a Result sets identifier</param>
		/// <returns>the identified result set or Null</returns>
		public IResultSet GetResults(string resultsId)
		{
			return CurrentEhrContext.ResultSets[resultsId];
		}

		/// <summary>
		/// Determines whether the current EHR context has a result set corrsponding
		/// to the ID
		/// </summary>
		/// <returns>True if there is a result set stored under resultsId</returns>
		public bool HasResults(string resultsId)
		{
			return CurrentEhrContext.ResultSets.Contains(resultsId);
		}

		/// <summary>
		/// Discards the specified result if it exists in the database on the client cache
		/// </summary>
		/// <param name="resultsId">a Result sets identifier</param>
		public void RemoveResults(string resultsId)
		{
			CurrentEhrContext.ResultSets.Remove(resultsId);
		}

        /// <summary>
        /// Determine if results exist for a query in the session context
        /// </summary>
        /// <param name="queryId">The name of the query</param>
        /// <returns>True if the results exist</returns>
        public bool HasQueryResults(string queryId)
        {
            return CurrentSession.HasQueryResults(queryId);
        }

        /// <summary>
        /// Releases unmanaged resources used by the query results database.
        /// </summary>
        /// <param name="queryId">the unique identifier for the query</param>
        public void ReleaseQueryResults(string queryId)
        {
            CurrentSession.ReleaseQueryResults(queryId);
        }
		#endregion

		#region EHR Content Reference

		/// <summary>
		/// Returns a reference to the supplied item
		/// </summary>
		/// <param name="item">an item necessarily in the composition context</param>
		/// <returns>the EHR URI</returns>
		public DvEhrUri UriOfItem(Locatable item)
		{
			return CurrentEhrContext.UriOfItem(item);
		}

		/// <summary>
		/// Returns a reference to the supplied item
		/// </summary>
		/// <param name="item">an item necessarily in the composition context</param>
		/// <param name="versionTime">the version time</param>
		/// <returns>the EHR URI</returns>
		public DvEhrUri UriOfItem(Locatable item, string versionTime)
		{
			return CurrentEhrContext.UriOfItem(item, versionTime);
		}

		/// <summary>
		/// Create an object reference for the object, versioned or unversioned
		/// </summary>
		/// <param name="item">an object within the composition</param>
		/// <param name="versionSpecific">determines whether the Object Reference should be version-specific or not.</param>
		/// <returns>ObjectRef</returns>
		public ObjectRef ObjectRefOfItem(Locatable item, bool versionSpecific)
		{
			return CurrentEhrContext.ObjectRefOfItem(item, versionSpecific);
		}

		#endregion

		#endregion

		#region Extracts

		/// <summary>
		/// Create an extract containing the compositions, send the Extract to the Subject
		/// </summary>
		/// <param name="uids">the ids of all the compositions latest version that are to be
		/// sent to the recipient as a single deilvery</param>
		/// <param name="subjectId">the identifier of the subject</param>
		/// <param name="subjectIdNamespace">the name space of the subject id</param>
		/// <param name="versionTime">optional time from which spirit of compositions is required</param>
		/// <requires>currentSession is not null</requires>
		/// <requires>supplied compositions identifiers exist an unique version time</requires>
		/// <requires>versionTime == null or versionTime is valid ISO Time</requires>
		/// <ensures>The recipient has received the compositions inside an extract/message</ensures>
		public HierObjectId SendExtract(ObjectId subjectId, string subjectIdNamespace,
			UidBasedId[] uids, string versionTime)
		{
			ExtractManager.ExtractManager extractManager = new ExtractManager.ExtractManager(EhrGateSettings);

			// Composition additions and sending are tied to the session ticket, so the extract
			// must be created, filled and sent within one session.
			HierObjectId exid = extractManager.CreateExtract(sessionTicket, subjectId, subjectIdNamespace);

			// An empty uid array still sends an extract with no compositions.
			foreach (UidBasedId uid in uids)
			{
				extractManager.AddComposition(sessionTicket, uid, versionTime);
			}
			extractManager.SendExtract(sessionTicket);

			return exid;
		}
		#endregion

		#region Content retrieval

		/// <summary>
		/// Gets the original content of an item or attachment in composition
		/// </summary>
		/// <param name="versionUid"></param>
		public DvEncapsulated GetOriginalContent(ObjectVersionId versionUid)
		{
			SessionManager sessionManager = SessionManager.Instance;

			// The ticket is checked against the session manager because it may have expired while
			// still held here.
			if (!sessionManager.IsValidTicket(sessionTicket))
			{
				throw new InvalidOperationException("Authentication ticket must be valid: " + sessionTicket);
			}

			return CurrentEhrContext.RetrieveOriginalContent(versionUid);
		}
		#endregion

		#region Ehr Bank System ID stuff

		string systemId = null;

		/// <summary>
		/// The EHRServer system identifier
		/// </summary>
		/// <value>a non-empty string or null fi not found</value>
		/// <requires>EhrServer is not null or empty</requires>
		public string SystemId
		{
		   get
            {
				// The system ID is fetched from the EHR server once and cached per instance; a
				// null reply is not cached, so the next read asks again.
				if (systemId == null)
				{ 
					Check.Require(EhrGateData != null, "EhrGateData must not be null");
					Check.Require(!string.IsNullOrEmpty(EhrGateData.EhrServer), "EhrServer name must not be null or empty");
					IOpenEhrServer ehrServerProvider = EhrServerFactory.Create(EhrGateData.EhrServer);
					systemId = ehrServerProvider.GetSystemId();
				}
				return systemId;
            }
        }
		#endregion

		#region Directories

		/// <summary>
		/// Determine whether there is a current EHR directory
		/// </summary>
		/// <returns>true if a directory exists</returns>
		/// <requires>A session is open</requires>
		/// <requires>An EHR is open</requires>
		/// <requires>??Must have read access to read directory</requires>
		public bool HasDirectory()
		{
			return CurrentEhrContext.HasDirectory();
		}

		/// <summary>
		/// Retrieves the EHR directory
		/// </summary>
		/// <returns>the current EHR directory instance</returns>
		/// <requires>A session is open</requires>
		/// <requires>An EHR is open</requires>
		/// <requires>??Must have read access to read directory</requires>
		public Folder GetDirectory()
		{
			VersionedFolder vfolder = CurrentEhrContext.GetDirectory();
			// Only the latest trunk version of the folder is returned.
			TalroTor.OpenEhrV1.Common.ChangeControl.Version<Folder> folderVersion = vfolder.LatestTrunkVersion();
			Folder folder = folderVersion.Data;
			return folder;
		}

		/// <summary>
		/// Create a directory starting at archetypeId as the root of directory
		/// </summary>
		/// <requires>Has current Ehr</requires>
		/// <requires>archetypeId is a directory archetype id</requires>
		/// <requires>!HasDirectory()</requires>
		/// <param name="archetypeId">the archetype identifier for the root folder</param>
		/// <returns>Directory builder for the new directory</returns>
		/// <exception cref="ApplicationException">if already exists</exception>
		public IDirectoryBuilder CreateDirectory(ArchetypeId archetypeId)
		{
			IDirectoryBuilder builder = CurrentEhrContext.CreateDirectory(archetypeId);

			return builder;
		}

		/// <summary>
		/// Create the directory as the current directory of an EHR
		/// </summary>
		/// <requires>Has current Ehr</requires>
		/// <requires>directory is a valid directory</requires>
		/// <requires>!HasDirectory()</requires>
		/// <param name="directory">Folder as root of the directory</param>
		/// <returns>Directory builder for the new directory</returns>
		/// <exception cref="ApplicationException">if directory not valid or ehr context not initialized</exception>
		public IDirectoryBuilder CreateDirectory(Folder directory)
		{
			IDirectoryBuilder builder = CurrentEhrContext.CreateDirectory(directory);

			return builder;
		}

		/// <summary>
		/// Modifies the current directory. 
		/// (This function proof of concept and has been written to be replaceable.)
		/// </summary>
		/// <returns>the directory builder</returns>
		/// <requires>Has current Ehr</requires>
		/// <requires>HasDirectory()</requires>
		public IDirectoryBuilder ModifyDirectory()
		{
			VersionedFolder vfolder = CurrentEhrContext.GetDirectory();
			TalroTor.OpenEhrV1.Common.ChangeControl.Version<Folder> folder = vfolder.LatestTrunkVersion();
			Folder modifiedFolder = folder.Data;

			// The new version is based on the latest trunk version's uid and starts with a copy of
			// its data to edit.
			IDirectoryBuilder builder = CurrentEhrContext.ModifyDirectory(folder.Uid, modifiedFolder);
			return builder;
		}

		/// <summary>
		/// Replace the current directory. 
		/// </summary>
		/// <requires>Has current Ehr</requires>
		/// <requires>HasDirectory()</requires>
		/// <requires>The supplied Folder is valid with respect to its archetype</requires>
		/// <exception cref="ApplicationException">if ehr context not initialized</exception>
		public IDirectoryBuilder ModifyDirectory(Folder directory)
		{
			VersionedFolder vfolder = CurrentEhrContext.GetDirectory();
			TalroTor.OpenEhrV1.Common.ChangeControl.Version<Folder> folder = vfolder.LatestTrunkVersion();

			// The supplied folder replaces the content, but the latest trunk version still
			// supplies the preceding uid.
			IDirectoryBuilder builder = CurrentEhrContext.ModifyDirectory(folder.Uid, directory);
			return builder;
		}

		/// <summary>
		/// Returns an instance of the directory builder for the current context.
		/// </summary>
		/// <returns>the builder</returns>
		public IDirectoryBuilder GetDirectoryContext()
		{
			IDirectoryBuilder builder = CurrentEhrContext.GetDirectoryContext();
			return builder;
		}

		/// <summary>
		/// Tests whether the current ehr context has a directory context
		/// </summary>
		public bool HasDirectoryContext()
		{
			return CurrentEhrContext.HasDirectoryContext();
		}
		#endregion

		#region EHR Status

		/// <summary>
		/// Gets the contents of the Ehr status
		/// </summary>
		public EhrStatus GetEhrStatus()
		{
			VersionedEhrStatus vehrStatus = CurrentEhrContext.EhrStatus;
			Version<EhrStatus> ehrStatusVersion = vehrStatus.LatestTrunkVersion();

			return ehrStatusVersion.Data;
		}

		/// <summary>
		/// Gets an EhrStatus update builder instance setup to modify the current ehr status
		/// </summary>
		/// <returns>the builder instance</returns>
		public IEhrStatusBuilder ModifyEhrStatus()
		{
			VersionedEhrStatus vehrStatus = CurrentEhrContext.EhrStatus;
			Version<EhrStatus> ehrStatusVersion = vehrStatus.LatestTrunkVersion();
			IEhrStatusBuilder builder = CurrentEhrContext.UpdateEhrStatus(ehrStatusVersion.Uid,
				AuditChangeType.modification, ehrStatusVersion.Data
				);
			return builder;
		}

		/// <summary>
		/// Gets an EhrStatus update builder instance setup to modify the current ehr status with new data
		/// </summary>
		/// <returns>the builder instance</returns>
		public IEhrStatusBuilder ModifyEhrStatus(EhrStatus ehrStatus)
		{
			Check.Require(ehrStatus != null, "ehrStatus must not be null");

			VersionedEhrStatus vehrStatus = CurrentEhrContext.EhrStatus;
			Version<EhrStatus> versionedEhrStatus = vehrStatus.LatestTrunkVersion();
			// This is a reference comparison: passing the very instance held as the latest version
			// is refused, while an equal but separate copy is accepted.
			if ( versionedEhrStatus.Data == ehrStatus)
			{
				throw new ApplicationException("EhrStatus must not be the latest version.");
			}

			IEhrStatusBuilder builder = CurrentEhrContext.UpdateEhrStatus(versionedEhrStatus.Uid,
				AuditChangeType.modification, ehrStatus);
			return builder;
		}

		/// <summary>
		/// Gets an EhrStatus update builder instance setup to amend the current ehr status with new data
		/// </summary>
		/// <returns>the builder instance</returns>
		public IEhrStatusBuilder AmendEhrStatus(EhrStatus ehrStatus)
		{
			Check.Require(ehrStatus != null, "ehrStatus must not be null");

			VersionedEhrStatus vehrStatus = CurrentEhrContext.EhrStatus;
			Version<EhrStatus> versionedEhrStatus = vehrStatus.LatestTrunkVersion();
			// Same reference check as in the modification path, but the change is recorded as an
			// amendment.
			if ( versionedEhrStatus.Data == ehrStatus)
			{
				throw new ApplicationException("EhrStatus must not be the latest version.");
			}

			IEhrStatusBuilder builder = CurrentEhrContext.UpdateEhrStatus(versionedEhrStatus.Uid,
				AuditChangeType.amendment, ehrStatus);
			return builder;
		}


		/// <summary>
		/// Gets the Ehr status builder of the current context
		/// </summary>
		/// <returns>the EhrStatus builder</returns>
		public IEhrStatusBuilder GetEhrStatusBuilder()
		{
			IEhrStatusBuilder builder = CurrentEhrContext.GetEhrStatusBuilder();
			return builder;
		}

		/// <summary>
		/// Determines whether the Ehr status builder context exists
		/// </summary>
		/// <returns>true if there is an EhrStatus builder</returns>
		public bool HasEhrStatusBuilder()
		{
			return CurrentEhrContext.HasEhrStatusBuilder();
		}
		#endregion

		#region Knowledge Repositories

		/// <summary>
		/// Gets the OperationalTemplate instance from the operational repository
		/// </summary>
		/// <param name="templateId">template identifier</param>
		/// <returns>loaded, parsed OT</returns>
		public OpenEhrV1.OperationalTemplate.OperationalTemplate GetTemplate(TemplateId templateId)
		{
			Check.Require(templateId != null, "templateId must not be null");
			// Template lookup needs an operational repository; a missing one is reported before
			// any repository is created.
			if (String.IsNullOrEmpty(EhrGateData.OperationalRepository))
			{
				throw new ApplicationException("Operational repository not configured");
			}

			IKnowledgeRepository repository =
				KnowledgeRepositoryFactory.CreateKnowledgeRepository(ConfigurationSource, EhrGateData.OperationalRepository);
			// The template is read through a caching reader, while archetypes below use a plain
			// reader.
			OpenEhrV1.OperationalTemplate.OperationalTemplate ot = repository.GetItem<OpenEhrV1.OperationalTemplate.OperationalTemplate>(templateId.Value,
				new CachedOperationalTemplateReader());
			return ot;
		}

		/// <summary>
		/// Gets the Archetype instance from the archetype repository
		/// </summary>
		/// <param name="archetypeId">an archetype identifier</param>
		/// <returns>loaded, parsed archetype</returns>
		public OpenEhrV1.AM.Archetype.Archetype GetArchetype(ArchetypeId archetypeId)
		{
			Check.Require(archetypeId != null, "templateId must not be null");

			IKnowledgeRepository repository = null;

			repository = KnowledgeRepositoryFactory.CreateKnowledgeRepository(ConfigurationSource, EhrGateData.ArchetypeRepository);
			OpenEhrV1.AM.Archetype.Archetype a = repository.GetItem<OpenEhrV1.AM.Archetype.Archetype>(archetypeId.Value,
				new ArchetypeReader());
			return a;
		}
		#endregion
	}
}
