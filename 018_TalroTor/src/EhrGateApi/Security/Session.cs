using System;
using System.Collections.Generic;
using TalroTor.Logging;
using TalroTor.EhrBank;
using TalroTor.EhrBank.VirtualEhrApi;
using DesignByContract;
using TalroTor.EhrGateApi.EhrContext;
using TalroTor.EhrGate;
using TalroTor.EhrGate.Query;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.EhrGateApi.Security
{
    /// <summary>
    /// Delegate for the current ehr changed event.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    internal delegate void SessionEventHandler(Session session, EventArgs e);
    
    /// <summary>
    /// Represents a authenticated session.
    /// </summary>
    [global::System.Serializable]
    internal abstract class Session : IDisposable
    {
    	/// <summary>
    	/// Default timeout, currently 30 minutes
    	/// </summary>
    	internal const double DefaultTimeoutInMinutes = 30;

        /// <summary>
        /// Users of this session.
        /// </summary>
        private List<string> users;

        /// <summary>
        /// User id used to open the EhrBank session.
        /// </summary>
        private string ehrBankUserId;

        /// <summary>
        /// Authentication token.
        /// </summary>
        private string authenticationToken;

        /// <summary>
        /// Session timeout duration.
        /// </summary>
        private TimeSpan timeoutDuration;

        /// <summary>
        /// Name of the operational template repository.
        /// </summary>
        protected string optRespositoryName;

        /// <summary>
        /// Ehr server session ID.
        /// </summary>
        private string sessionId;

        /// <summary>
        /// OpenEHR Gate session ticket.
        /// </summary>
        private string sessionTicket;

        /// <summary>
        /// Virtual Ehr settings.
        /// </summary>
        private VirtualEhrDataMomento virtualEhrSettings;

        /// <summary>
        /// Ehr server.
        /// </summary>
        [NonSerialized]
        private IOpenEhrServer ehrServer;

        /// <summary>
        /// UID of the current EHR.
        /// </summary>
        private string currentEhr;

        /// <summary>
        /// Indicates whether this session is bindable. A bindable session can be serialised 
        /// and stored on a client device.
        /// </summary>
        public abstract bool IsBindable
        {
            // This flag decides whether the session may be serialised and kept on a client.
            // Serialisation itself is not prevented.
            get;
        }

    	#region static members
    	/// <summary>
    	/// Opens the session.
    	/// </summary>
    	/// <param name="settings">EhrBankData settings.</param>
    	/// <param name="userId">Authenticated user ID.</param>
    	/// <param name="authenticationToken">Authentication token.</param>
    	/// <param name="bindable">if set to <c>true</c> the session can be serialized for store on clients (non-bindable sessions are not bindable).</param>
    	/// <returns>the OpenEHR Gate session ticket</returns>
    	public static string OpenSession(VirtualEhrData settings, string userId, string authenticationToken, bool bindable)
        {
            Session session;
            // The constructor opens the server session and caches the new object itself. Only the
            // ticket is handed back, and the object is later found through SessionManager.
            if (bindable)
                session = new BindableSession(settings, userId, authenticationToken);
            else
                session = new NonBindableSession(settings, userId, authenticationToken);
            
            return session.SessionTicket;
        }
    	
    	/// <summary>
    	/// Opens the session.
    	/// </summary>
    	/// <param name="settings">EhrBankData settings.</param>
    	/// <param name="userId">Authenticated user ID.</param>
    	/// <param name="authenticationToken">Authentication token.</param>
    	/// <param name="bindable">if set to <c>true</c> the session can be serialized for store on clients (non-bindable sessions are not bindable).</param>
    	/// <returns>the OpenEHR Gate session ticket</returns>
    	public static string OpenSession(EhrGateData settings, string userId, string authenticationToken, bool bindable)
        {
            Session session;
            // This overload takes the timeout and the template repository from the EhrGate
            // settings. The other overload uses the 30-minute default.
            if (bindable)
                session = new BindableSession(settings, userId, authenticationToken);
            else
                session = new NonBindableSession(settings, userId, authenticationToken);

            return session.SessionTicket;
        }
    	#endregion

    	#region Constructors
    	/// <summary>
    	/// Initializes a new instance of the <see cref="Session"/> class.
    	/// </summary>
    	/// <param name="virtualEhrSettings">The virtual Ehr settings.</param>
    	/// <param name="userId">Authenticated user ID.</param>
    	/// <param name="authenticationToken">Authentication token.</param>
    	/// <param name="timeoutDuration">Session timeout.</param>
    	private Session(VirtualEhrDataMomento virtualEhrSettings, string userId, string authenticationToken, TimeSpan timeoutDuration)
        {
            Check.Require(virtualEhrSettings != null, "virtualEhrSettings must not be null");
            Check.Require(!String.IsNullOrEmpty(userId), "User Id must not be null or empty");
            Check.Require(!String.IsNullOrEmpty(authenticationToken), "Authentication token must not be null or empty");
            Check.Require(timeoutDuration != null, "timeout duration must not be null");
            // The timeout becomes the sliding expiration in SessionManager.CacheSession, so it
            // must be positive.
            Check.Require(timeoutDuration.Ticks > 0, "timeout duration must not be zero");

            // This must be assigned before EhrServer is first used, because the lazy getter
            // requires it.
            this.virtualEhrSettings = virtualEhrSettings;
            
            sessionId = EhrServer.OpenSession(userId, authenticationToken);
            

			// The ticket is the SHA-1 hash of "userId::sessionId". For user "u1" and server
			// session "s9" the input is "u1::s9". The ticket is the cache key and is never
			// recomputed, even when ReopenSession changes sessionId.
			sessionTicket = Sha1Hash.ToHash(userId + "::" + sessionId);
            // The creating user is the first member of the session. ehrBankUserId stays fixed to
            // this user, and both ReopenSession overloads open the server session under it.
            users = new List<string>();
            users.Add(userId);
            this.ehrBankUserId = userId;

            this.authenticationToken = authenticationToken;

            this.timeoutDuration = timeoutDuration;
            
            // The session is cached last, once every field is set, because the cache stores this
            // object under its ticket.
            SessionManager.Instance.CacheSession(this);
        }
    
    	/// <summary>
    	/// Initializes a new instance of the <see cref="Session"/> class.
    	/// </summary>
    	/// <param name="virtualEhrSettings">The virtual Ehr settings.</param>
    	/// <param name="userId">The user ID.</param>
    	/// <param name="authenticationToken">The authentication token.</param>
    	protected Session(VirtualEhrData virtualEhrSettings, string userId, string authenticationToken) :
    		this(new VirtualEhrDataMomento(virtualEhrSettings), userId, authenticationToken, TimeSpan.FromMinutes(DefaultTimeoutInMinutes))
        {
        }

    	/// <summary>
    	/// Initializes a new instance of the <see cref="Session"/> class.
    	/// </summary>
    	/// <param name="settings">EhrBankData settings.</param>
    	/// <param name="userId">The user ID.</param>
    	/// <param name="authenticationToken">The authentication token.</param>
    	protected Session(EhrGateData settings, string userId, string authenticationToken) :
            this(new VirtualEhrDataMomento(settings.GetVirtualEhrData(), settings.OperationalRepository), userId, 
                authenticationToken, settings.SessionTimeout)
        {
            // This runs after the chained constructor. Sessions built from VirtualEhrData leave
            // this field null.
            this.optRespositoryName = settings.OperationalRepository;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the name of the opt respository name.
        /// </summary>
        /// <value>The name of the opt respository name.</value>
        public string OptRepositoryName
        {
            get { return optRespositoryName; }
        }

        /// <summary>
        /// Gets the Ehr server session ID.
        /// </summary>
        /// <value>The session ID.</value>
        public string SessionId
        {
        	get { return sessionId; }
        }
        
        /// <summary>
        /// Gets the OpenEHR Gate session ticket.
        /// </summary>
        /// <value>The session ticket.</value>
        public string SessionTicket
        {
            get { return sessionTicket; }
        }
        
        /// <summary>
        /// Gets the virtual Ehr settings.
        /// </summary>
        /// <value>The virtual ehr settings.</value>
    	public VirtualEhrDataMomento VirtualEhrData
        {
    		get { return virtualEhrSettings; }
    	}
        
        /// <summary>
        /// Gets Session timeout duration.
        /// </summary>
        /// <value>The session timeout duration.</value>
        public TimeSpan TimeoutDuration
        {
            get
            {
                return this.timeoutDuration;
            }
        }

        /// <summary>
        /// Gets the EHR server.
        /// </summary>
        /// <value>The ehr server.</value>
		public IOpenEhrServer EhrServer
		{
			get
			{
                // The field is NonSerialized, so after deserialisation it is null. It is then
                // created again here from the stored settings.
                if (ehrServer == null)
                {
                    Check.Require(virtualEhrSettings != null, "virtualEhrSettings must not be null");
                    Check.Require(!string.IsNullOrEmpty(virtualEhrSettings.EhrServer), "EhrServer name must not be null or empty");
                    
                    ehrServer = EhrServerFactory.Create(virtualEhrSettings.EhrServer);
                }
				return ehrServer;
			}
		}
        #endregion

        #region Session IEhrServer functions
        /// <summary>
        /// Determines whether the sesions is open.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if session is open; otherwise, <c>false</c>.
        /// </returns>
        public bool IsOpenSession()
        {
            return EhrServer.IsOpenSession(sessionId);
        }
        
        /// <summary>
        /// Re-opens this session.
        /// </summary>
        /// <param name="userId">User id.</param>
        /// <param name="authenticationToken">Authentication token.</param>
        public void ReopenSession(string userId, string authenticationToken)
        {
            Check.Require(!String.IsNullOrEmpty(userId), "User Id must not be null or empty");
            Check.Require(!String.IsNullOrEmpty(authenticationToken), "Authentication token must not be null or empty");
            // The caller must be a member of the session. The server session is still reopened
            // under ehrBankUserId, not under userId.
            if (!users.Contains(userId))
                throw new ApplicationException("userId is not a member of this sessions users list");
            // A session is only reopened once the server reports it closed.
            if (IsOpenSession())
                throw new ApplicationException("Must not re-open EhrBank session when session already exists");
            
            // The ticket does not change. Re-adding under the same ticket replaces the cached
            // entry and restarts its sliding expiration.
            this.sessionId = EhrServer.OpenSession(ehrBankUserId, authenticationToken);
            this.authenticationToken = authenticationToken;
            SessionManager.Instance.CacheSession(this);
        }
        
        /// <summary>
        /// Re-opens this session.
        /// </summary>
        /// <remarks>This overload uses the users userid and authentication Session
		/// stored in the session object.</remarks>
        public void ReopenSession()
        {
            if (IsOpenSession())
                throw new ApplicationException("Must not re-open EhrBank session when session already exists");

            // This overload reuses the token stored from the last open or reopen.
            this.sessionId = EhrServer.OpenSession(ehrBankUserId, authenticationToken);
            SessionManager.Instance.CacheSession(this);
        }
        
        /// <summary>
        /// Closes the session..
        /// </summary>
        public void CloseSession()
        {
            try
            {
                // A failure on the server is only logged, so the local cleanup in finally always
                // runs.
                EhrServer.CloseSession(sessionId);
            }
            catch (Exception ex)
            {
                CybeVex.LogException(ex);
            }
            finally
            {
                // RemoveSession requires the ticket to still be in the cache.
                SessionManager.Instance.RemoveSession(sessionTicket);
                // remove all ehr contexts for this session
                foreach (string uid in this.EhrContexts)
                {
                    // Contexts are keyed by session ID and EHR UID, so they are removed under the
                    // current sessionId.
                    EhrContextManager.Instance.RemoveEhrContext(EhrGateApi.EhrContext.EhrContext.EhrContextId(sessionId, uid));
                }
                Dispose(); // free up the remoting reference
            }
        }
        #endregion

        /// <summary>
        /// Adds the user to this session.
        /// </summary>
        /// <param name="userId">The user id.</param>
        public void AddUser(string userId)
        {
        	// Duplicates are not checked. Re-caching restarts the session's sliding expiration.
        	users.Add(userId);
            SessionManager.Instance.CacheSession(this);
        }

        /// <summary>
        /// Determines whether the specified user is part of this session.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <returns>
        /// 	<c>true</c> if the specified user is part of the session; otherwise, <c>false</c>.
        /// </returns>
        public bool HasUser(string userId)
        {
            Check.Require(!String.IsNullOrEmpty(userId), "userId must not be null or empty");
        	return users.Contains(userId);
        }

        /// <summary>
        /// Removes the user from this session.
        /// </summary>
        /// <param name="userId">The user id.</param>
        public void RemoveUser(string userId)
        {
            Check.Require(!String.IsNullOrEmpty(userId), "userId must not be null or empty");
        	// List.Remove drops only the first occurrence of a user added more than once.
        	users.Remove(userId);
            SessionManager.Instance.CacheSession(this);
        }

        #region Open/Close an ehr
        /// <summary>
        /// Opens a specified EHR and makes its {EhrContext} as the
        /// current context. If the EHR is already open, its {EhrContext} 
        /// is re-opened to the session and made the current context.
        /// </summary>
        /// <param name="configSource">The config source.</param>
        /// <param name="ehrId">The EHR Id of the EHR to open.</param>
        public void OpenEhr(IConfigurationSource configSource, TalroTor.OpenEhrV1.Support.Identification.HierObjectId ehrId)
        {
            // OpenEhr does not change currentEhr. UseEhr makes a context current.
            Check.Require(virtualEhrSettings != null, "virtualEhrSettings must not be null");
            Check.Require(ehrId != null, "EHR ID must not be null");
                    

            EhrContext.EhrContext ehrContext = EhrContext.EhrContext.Create(configSource, ehrId, this);
            // The context is initialised before it is cached, so a cached context is always ready
            // to use. It expires after the session's timeout.
            ehrContext.Initialise();
            EhrContextManager.Instance.CacheEhrContext(ehrContext, this.TimeoutDuration);
        }
        #endregion

        #region current EHR Context
        /// <summary>
        /// List of ehr uids
        /// </summary>
        public ICollection<string> EhrContexts
        {
            // The lookup is by the current SessionId.
            get { return EhrGateApi.EhrContext.EhrContextManager.Instance.Contexts(this.SessionId); }
        }

        /// <summary>
        /// Determines whether there is an EHR context with the specified EHR UID.
        /// </summary>
        public bool HasEhrContext(string ehrUid)
        {
            Check.Require(!string.IsNullOrEmpty(ehrUid), "ehrUid must not be null or empty");
            return EhrGateApi.EhrContext.EhrContextManager.Instance.Has(this.SessionId, ehrUid);
        }
        
        /// <summary>
        /// Gets the current EhrContext.
        /// </summary>
        /// <value>The current EHR context UID.</value>
        public EhrGateApi.EhrContext.EhrContext CurrentEhr
        {
        	get
        	{
                EhrContext.EhrContext ehr = null;
                // The result is null if the UID is empty or its context has expired or been
                // removed, even while currentEhr still holds the UID.
                if (!String.IsNullOrEmpty(currentEhr) && EhrContextManager.Instance.Has(this.SessionId, currentEhr))
                {
                    ehr = EhrContextManager.Instance[EhrContext.EhrContext.EhrContextId(this.SessionId, currentEhr)];
                }
                return ehr;
        	}
        }

        /// <summary>
        /// Uses the specified {EhrContext}, making it the current context.
        /// </summary>
        /// <param name="ehrUid">The UID of the EhrContext.</param>
        public void UseEhr(string ehrUid)
        {
            // Selecting the EHR that is already current does nothing and raises no event.
            if (ehrUid != currentEhr)
            {
                // renew the timeout for the last ehr context accessed
                if (CurrentEhr != null)
                {
                    // The previous context is re-cached to restart its timeout before the switch.
                    EhrContext.EhrContextManager.Instance.CacheEhrContext(CurrentEhr, timeoutDuration);
                }
                currentEhr = ehrUid;
                // The event is raised after the field changes, so handlers see the new current
                // EHR.
                OnCurrentEhrChanged();
                SessionManager.Instance.CacheSession(this);
            }
        }
        #endregion

        /// <summary>
        /// Cleanup.
        /// </summary>
        public void Dispose()
        {
            currentEhr = null;
            // The change event is raised with no current EHR before the handlers are detached, so
            // subscribers see the final state.
            OnCurrentEhrChanged();
            CurrentEhrChanged = null;
        }
        
        /// <summary>
        /// Closes the ehr.
        /// </summary>
        /// <remarks>The {EhrContext} can no longer be used until
        /// it is re-opened. If it is the current {EhrContext}, the current
        /// context is be set to null.
        /// </remarks>
        /// <param name="ehrUid">The ehr UID.</param>
        public void CloseEhr(string ehrUid)
		{
		    Check.Require(!string.IsNullOrEmpty(ehrUid), "EhrUid must not be null or empty in Session.CloseEhr function.");
            string ehrContextUid = EhrGateApi.EhrContext.EhrContext.EhrContextId(this.SessionId, ehrUid);
            // Closing a UID that is unknown or has expired fails this contract.
            Check.Require(EhrGateApi.EhrContext.EhrContextManager.Instance.Has(ehrContextUid), "EHR UID (" + ehrUid + ") must exist in the EHR Context dictionary");
			
            EhrGateApi.EhrContext.EhrContextManager.Instance.RemoveEhrContext(ehrContextUid);
            if (currentEhr == ehrUid)
            {
                currentEhr = null;	// null current
            }

            // The event is raised even when the closed EHR was not the current one.
            OnCurrentEhrChanged();
            SessionManager.Instance.CacheSession(this);
        }

		/// <summary>
		/// Raises the <see cref="CurrentEhrChanged"/> event.
		/// </summary>
		protected virtual void OnCurrentEhrChanged()
		{
			// Handlers always receive null EventArgs.
			EventArgs e = null;
			if (CurrentEhrChanged != null)
				CurrentEhrChanged(this, e);
		}

		/// <summary>
		/// Occurs when current ehr has changed.
		/// </summary>
		public event SessionEventHandler CurrentEhrChanged;

		#region EHR query functions
		
		/// <summary>
		/// Executes the and retrieves the query.
		/// </summary>
		/// <param name="queryStatement">The query statement.</param>
		/// <returns>an instance of resultset for the query data</returns>
		internal TalroTor.EhrBank.IResultSet ExecuteAndRetrieveQuery(string queryStatement)
		{
			// A null timeCommitted is passed when no commit time is given.
			return ExecuteAndRetrieveQuery(queryStatement, null);
		}

		/// <summary>
		/// Executes the and retrieves the query.
		/// </summary>
		/// <param name="queryStatement">The query statement.</param>
		/// <param name="timeCommitted">The time committed.</param>
		/// <returns>an instance of resultset for the query data</returns>
		internal TalroTor.EhrBank.IResultSet ExecuteAndRetrieveQuery(string queryStatement, string timeCommitted)
		{
			Query query = new Query();
			query.QueryStatement = queryStatement;
			TalroTor.EhrBank.IResultSet results = query.ExecuteAndRetrieve(this.EhrServer, this.SessionId, timeCommitted);
			return results;
		}
		
		/// <summary>
		/// Executes the and retrieves the registered query.
		/// </summary>
		/// <param name="queryId">The Query Id of the registered query.</param>
		/// <returns>an instance of resultset for the query data</returns>
		internal TalroTor.EhrBank.IResultSet ExecuteAndRetrieveRegisteredQuery(string queryId)
		{
			// The registry returns null for an unknown ID, and that is turned into an
			// ArgumentException.
			Query query = QueryManager.Instance.CreateQuery(queryId);
			if (query == null)
				throw new ArgumentException("queryId not in query registry");
			TalroTor.EhrBank.IResultSet results = query.ExecuteAndRetrieve(this.EhrServer, this.SessionId);
			return results;
		}

		/// <summary>
		/// Runs the query.
		/// </summary>
		/// <param name="queryId">The query id.</param>
		/// <param name="queryStatement">The query statement.</param>
		/// <param name="timeCommitted">The time committed.</param>
		internal void RunQuery(string queryId, string queryStatement, string timeCommitted)
		{
			// The query is created with the caller's ID rather than taken from the registry.
			Query query = new Query(queryId);
			query.QueryStatement = queryStatement;
			query.RunQuery(this.EhrServer, this.sessionId, timeCommitted);
		}
		
		/// <summary>
		/// Executes the registered query.
		/// </summary>
		/// <param name="queryId">The query id.</param>
		/// <returns>the number of rows in the resultset</returns>
		internal int ExecuteRegisteredQuery(string queryId)
		{
			Query query = QueryManager.Instance.CreateQuery(queryId);
			if (query == null)
				throw new ArgumentException("queryId not in query registry");
			
			// Only the count is returned here. Rows are read separately with RetrieveResults.
			int noOfResults = query.Execute(this.EhrServer, sessionId);
			
			return noOfResults;
		}

		/// <summary>
		/// Retrieves query results.
		/// </summary>
		/// <param name="queryId">The query id.</param>
		/// <param name="maxToRetrieve">maxToRetrieve.</param>
		/// <returns>an instance of resultset for the query data</returns>
		internal TalroTor.EhrBank.IResultSet RetrieveResults(string queryId, int maxToRetrieve)
		{
			Query query = new Query(queryId);
			if (query == null)
				throw new ArgumentException("queryId not in query registry");
			
			// maxToRetrieve is passed through as the limit on rows retrieved.
			TalroTor.EhrBank.IResultSet results = query.RetrieveResults(this.EhrServer, this.SessionId, maxToRetrieve);
			
			return results;
		}

		/// <summary>
		/// Determines whether results exists for specified query.
		/// </summary>
		/// <param name="queryId">The query id.</param>
		/// <returns>
		/// 	<c>true</c> if results exists for specified query; otherwise, <c>false</c>.
		/// </returns>
		internal bool HasQueryResults(string queryId)
		{
			Check.Require(!string.IsNullOrEmpty(queryId), "queryId must not be null or empty.");
			return this.EhrServer.HasResults(this.SessionId, queryId);
		}

		/// <summary>
		/// Releases the query results.
		/// </summary>
		/// <param name="queryId">The query id.</param>
		internal void ReleaseQueryResults(string queryId)
		{
			Check.Require(!string.IsNullOrEmpty(queryId), "queryId must not be null or empty.");
			this.EhrServer.ReleaseResults(this.SessionId, queryId);
		}
        #endregion
    }
}
