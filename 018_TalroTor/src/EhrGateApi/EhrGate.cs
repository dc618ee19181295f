namespace TalroTor.EhrGateApi
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using DesignByContract;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
    using TalroTor.Common;
    using TalroTor.EhrBank.VirtualEhrApi;
    using TalroTor.EhrGate;
    using TalroTor.EhrGate.ExtractManager;
    using TalroTor.EhrGate.ResultSet;
    using TalroTor.EhrGateApi.EhrContext;
    using TalroTor.EhrGateApi.Security;
    using TalroTor.Logging;
    using TalroTor.OpenEhrV1;
    using TalroTor.OpenEhrV1.Common.Archetyped;
    using TalroTor.OpenEhrV1.Common.ChangeControl;
    using TalroTor.OpenEhrV1.Common.Generic;
    using TalroTor.OpenEhrV1.Composition;
    using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
    using TalroTor.OpenEhrV1.DataTypes.Text;
    using TalroTor.OpenEhrV1.DataTypes.Uri;
    using TalroTor.OpenEhrV1.Ehr;
    using TalroTor.OpenEhrV1.Support.Identification;

    /// <summary>
    /// The EHR gate.
    /// </summary>
    [Serializable]
    [Obsolete("EhrGate.Create method to construct either a bindable or non-bindable EhrGate object")]
    public class EhrGate : MarshalByValueComponent, System.ComponentModel.IListSource, TalroTor.EhrGate.IEhrGate
    {
        #region fields

        private IConfigurationSource configSource;
        private string sessionTicket;
        private static EhrGateSettings ehrGateSettings;
        private static VirtualEhrData virtualEhrSettings;
        private License license;
        private IContainer components;
        [NonSerialized]
        private TalroTor.EhrGateApi.Security.Authentication authentication;
        private EhrContextView contextView;
        [NonSerialized]
        private EhrContextViewManager ehrContextManager;

        #endregion

        #region Initialization

        /// <summary>
        ///   Returns whether or not the given EHR Session is a valid ticket.
        /// </summary>
        /// <param name="sessionTicket">The ticket for the session to check.</param>
        /// <returns>True is the session is a valid ticket, otherwise false</returns>
        /// <requires>The session ticket must not be null or empty</requires>
        public static bool IsValidSession(string sessionTicket)
        {
            // session ticket must not be null or empty
            Check.Require(!string.IsNullOrEmpty(sessionTicket),
                          "session ticket must not be null or empty");

            // returns true if the given session ticket corresponds to a non-expired session
            // in the current EHR Gate
            return SessionManager.Instance.IsValidTicket(sessionTicket);
        }

        #endregion

        #region context methods

        /// <summary>
        ///   Update the EHR that is open in the current session.
        /// </summary>
        public void UpdateEhr()
        {
            if (this.CurrentEhrContext != null)
            {
                this.CurrentEhrContext.Update();
            }
        }

        #endregion

        #region session service methods

        #region session ticket
        /// <summary>
        /// Gets/sets the session ticket that is currently open.
        /// </summary>
        public string SessionTicket
        {
            get { return this.sessionTicket; }
            set
            {
                // Null or empty closes the gate's hold on the session; assigning empty twice does
                // nothing because the inner reset only runs while a ticket is held.
                if (string.IsNullOrEmpty(value))
                {
                    if (this.sessionTicket != null)
                    {
                        this.sessionTicket = null;

                        // With data binding the view keeps its bound lists and only drops the
                        // session; without it the view is given a fresh empty context so bound
                        // controls show nothing from the old EHR.
                        if (DataBindingEnabled)
                        {
                            this.contextView.SetSession(null);
                        }
                        else
                        {
                            this.contextView.SetEhrContext(new EhrContext.EhrContext(configSource));
                        }
                    }
                    return;
                }

                // session must not be open
                Check.Require(this.sessionTicket == null,
                              "current session must not be open");
                // session ticket must correspond to a valid session
                Check.Require(SessionManager.Instance.IsValidTicket(value),
                              "session ticket must be valid");

                // The field is set before the lookup below because the indexer is read through the
                // same ticket.
                this.sessionTicket = value;

                Session session = SessionManager.Instance[sessionTicket];
                this.contextView.SetSession(session);
            }
        }
        #endregion

        /// <summary>
        /// Every member that reads this property depends on SessionManager resolving the held
        /// ticket, so it is only meaningful while a ticket is set and still valid.
        /// </summary>
        private Session CurrentSession
        {
            get { return SessionManager.Instance[this.sessionTicket]; }
        }

        #region session methods

        /// <summary>
        ///   Returns true if the current session is open
        /// </summary>
        /// <requires>current session ticket must not be null or empty</requires>
        /// <returns>true is the session ticket corresponds to an open session</returns>
        public bool IsOpenSession()
        {
            // current session ticket must not be null or empty
            Check.Require(!string.IsNullOrEmpty(this.sessionTicket), "current session ticket must not be null or empty");

            return this.CurrentSession.IsOpenSession();
        }

        /// <summary>
        /// True if an active EHRbank session exists.
        /// </summary>
        /// <requires>Current session ticket must not be null or empty</requires>
        /// <returns>True if an active EHRbank session exists.</returns>
        bool TalroTor.EhrGate.IEhrGate.HasEhrBankSession()
        {
            // current session ticket must not be null or empty
            Check.Require(!string.IsNullOrEmpty(this.sessionTicket), "current session ticket must not be null or empty");

            return this.CurrentSession.IsOpenSession();
        }
        #endregion

        #region contexts
        /// <summary>
        /// Gets the current EHR context.
        /// May be null if no EHR context is open.
        /// </summary>
        /// <requires>
        /// Must be a valid session
        /// </requires>
        private EhrContext.EhrContext CurrentEhrContext
        {
            // Yields null when the session has no open EHR, and the many callers that dereference
            // it without a check then throw NullReferenceException.
            get { return this.CurrentSession.CurrentEhr; }
        }

        #endregion

        #region static settings

        /// <summary>
        /// Loads the EHR Gate settings.
        /// </summary>
        private static void LoadEhrGateSettings()
        {
            // Double-checked load: the unlocked test skips the lock on the common path, and the
            // second test inside the lock stops two threads from both reading configuration.
            if (ehrGateSettings == null)
            {
                // lock until load is done in case setting are set a second time
                lock (ehrGateSettingsLock)
                {
                    if (ehrGateSettings == null)
                    {
                        IConfigurationSource configSource = ConfigurationSourceFactory.Create();

                        System.Configuration.ConfigurationSection configSection = configSource.GetSection("ehrGateConfiguration");
                        // The "as" cast yields null both for a missing section and for a section
                        // of another type, and both cases produce the same exception.
                        EhrGateSettings settings = configSection as EhrGateSettings;

                        if (settings == null)
                        {
                            throw new ApplicationException("Configuration section 'ehrGateConfiguration' not found");
                        }
                        string defaultEhrClient = settings.DefaultEhrClient;
                        // The default client name has to match one of the configured providers,
                        // otherwise there are no virtual EHR settings to open sessions with.
                        if (!settings.EhrClientProviders.Contains(defaultEhrClient))
                        {
                            throw new ApplicationException(
                                "ehrGateConfiguration must contain ehrClientProviders item with name '" +
                                defaultEhrClient + "'");
                        }
                        // Both static settings are filled within the same locked block, so once
                        // ehrGateSettings is non-null virtualEhrSettings has been assigned as
                        // well.
                        virtualEhrSettings = settings.EhrClientProviders.Get(defaultEhrClient);
                        ehrGateSettings = settings;
                    }
                }
            }
        }

        /// <summary>
        /// The current Ehr Gate settings.
        /// </summary>
        /// <value>The current Ehr Gate settings.</value>
        private EhrGateSettings EhrGateSettings
        {
            get
            {
                if (ehrGateSettings == null)
                {
                    LoadEhrGateSettings();
                }
                return ehrGateSettings;
            }
        }

        /// <summary>
        /// The current virtual EHR settings.
        /// </summary>
        /// <value>The settings of the default EHR client provider.</value>
        private VirtualEhrData VirtualEhrSettings
        {
            get
            {
                // This property tests its own field, yet the loader only checks ehrGateSettings,
                // so it does nothing further once that field is set.
                if (virtualEhrSettings == null)
                {
                    LoadEhrGateSettings();
                }
                return virtualEhrSettings;
            }
        }
        #endregion

        /// <summary>
        /// Locks for loading static settings
        /// </summary>
        private static volatile object ehrGateSettingsLock = new object();
        /// <summary>
        /// Guards writes to the static data binding flag, which applies to every gate in the
        /// process.
        /// </summary>
        private static volatile object dataBindingEnabledLock = new object();
        private static bool dataBindingEnabled = true;

        #region public instance methods

        /// <summary>
        ///   Creates a new EHR Gate
        /// </summary>
        public EhrGate()
        {
            this.InitializeComponent();
            this.configSource = ConfigurationSourceFactory.Create();
            // The view captures the data binding flag at construction, so changing
            // DataBindingEnabled later does not alter views that already exist.
            this.contextView = new EhrContextView(this.configSource, DataBindingEnabled);
        }

        /// <summary>
        ///   Create a new EHR Gate in the given container
        /// </summary>
        /// <param name="container">The container in which to create the EHR Gate</param>
        public EhrGate(IContainer container)
        {
            // The gate is added to the container before initialisation, so the container owns it
            // and disposes it along with its other components.
            container.Add(this);
            this.InitializeComponent();
            this.configSource = ConfigurationSourceFactory.Create();
            this.contextView = new EhrContextView(this.configSource, DataBindingEnabled);
        }

        /// <summary>
        /// Create an EHR gate with the given session ticket
        /// </summary>
        /// <param name="sessionTicket">The session ticket of the session to open</param>
        /// <requires>
        /// Session ticket must be valid
        /// </requires>
        public EhrGate(string sessionTicket)
        {
            // session ticket must be valid
            Check.Require(SessionManager.Instance.IsValidTicket(sessionTicket), "session ticket must be valid");

            this.InitializeComponent();
            this.configSource = ConfigurationSourceFactory.Create();

            // The ticket is stored straight away, without the "session must not be open" check the
            // setter applies.
            this.sessionTicket = sessionTicket;
            Session session = SessionManager.Instance[sessionTicket];
            // When the session already has an open EHR the view is built around that session;
            // otherwise an empty view is built and then attached to it.
            if (session.CurrentEhr != null)
            {
                this.contextView = new EhrContextView(this.configSource, session, DataBindingEnabled);
            }
            else
            {
                this.contextView = new EhrContextView(this.configSource, DataBindingEnabled);
                this.contextView.SetSession(session);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Each owned object is released and its field cleared, so running Dispose a second
            // time skips the calls that have already been made.
            if (this.license != null)
            {
                this.license.Dispose();
                this.license = null;
            }
            if (this.contextView != null)
            {
                this.contextView.Dispose();
                this.contextView = null;
            }
            if (this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new Container();
        }

        #endregion
        #endregion

        #region Non-static properties

        #region implement EhrBank.IConfigurable
        public static bool DataBindingEnabled
        {
            get { return dataBindingEnabled; }
            set
            {
                // Reading the flag and comparing it happen outside the lock, so the lock only
                // serialises the write; the comparison just skips redundant writes.
                if (dataBindingEnabled != value)
                {
                    lock (dataBindingEnabledLock)
                    {
                        dataBindingEnabled = value;
                    }
                }
            }
        }

        /// <summary>
        /// This explicit interface member always returns null; configuration comes from the static
        /// EhrGateSettings.
        /// </summary>
        EhrGateData TalroTor.EhrGate.IEhrGate.Configuration
        {
            get { return null; }
        }
        #endregion
        #endregion

        #region authentication services
        /// <summary>
        ///   Authenticates the user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="password">The password or authentication token.</param>
        /// <returns>The session token.</returns>
        /// <modifies>NA</modifies>
        /// <effects>
        ///   Attempts to authenticate the user based on the supplied user information.
        /// </effects>
        public string AuthenticateUser(string userId, string password)
        {
            // The authentication object is created on first use and kept, so
            // AuthenticationFailReason is valid only after at least one AuthenticateUser call.
            if (this.authentication == null)
            {
                this.authentication = new TalroTor.EhrGateApi.Security.Authentication(this.EhrGateSettings.AuthenticationProvider);
            }
            return this.authentication.AuthenticateUser(userId, password);
        }

        /// <summary>
        ///   An error message that describes why authentication could not be
        ///   completed.
        /// </summary>
        /// <modifies>NA</modifies>
        /// <effects>Return an error message if non-null.</effects>
        /// <requires>
        /// The authentication object must be non-null.
        /// </requires>
        [Browsable(false)]
        public string AuthenticationFailReason
        {
            get
            {
                Check.Require(this.authentication != null, "authentication must not be null");
                return this.authentication.AuthenticationFailReason;
            }
        }

        /// <summary>
        /// Message describing result of authentication
        /// </summary>
        string IEhrGate.AuthenticationMessage()
        {
            // authentication must not be null
            Check.Require(this.authentication != null, "authentication must not be null");

            return this.authentication.AuthenticationFailReason;
        }
        #endregion

        #region session services
        /// <summary>
        /// Opens an EHR session.
        /// </summary>
        /// <param name="userId">The user name used to open the session.</param>
        /// <param name="authenticationToken">The password or authentication token.</param>
        /// <returns>The session ticket.</returns>
        /// <requires>
        ///   The user can not have another session open.
        /// </requires>
        /// <ensures>
        ///   <list type="bullet">
        ///     <item>The result is a token for the open session.</item>
        ///     <item>The session has been successfully opened.</item>
        ///   </list>
        /// </ensures>
        /// <remarks>
        ///   To get an authentication token, call AuthenticateUser(username, password).
        /// </remarks>
        public string OpenSession(string userId,
                                 string authenticationToken)
        {
            // contextView can never be null since it is constructed in the constructor
            Check.Require(this.contextView != null, "contextView must not be null");

            // user must not have another session currently open
            if (this.sessionTicket != null)
            {
                // Any held ticket blocks opening a new session, including one that has expired;
                // clear it by assigning null or calling CloseSession.
                throw new InvalidOperationException(
                    "Can not open session without closing current open session");
            }

            // the virtual EHR data is passed to the session.
            this.sessionTicket = Session.OpenSession(this.VirtualEhrSettings,
                                                     userId,
                                                     authenticationToken,
                                                     DataBindingEnabled);

            // The view has to be attached after the ticket is stored, because CurrentSession
            // resolves through that ticket.
            this.contextView.SetSession(this.CurrentSession);

            return this.sessionTicket;
        }

        /// <summary>
        ///   Re-opens an expired EHR session.
        /// </summary>
        /// <param name="userId">The user name used to open the session.</param>
        /// <param name="authenticationToken">The password or authentiation token.</param>
        /// <ensures>
        ///   <list type="bullet">
        ///     <item>The session has been successfully opened.</item>
        ///   </list>
        /// </ensures>
        /// <remarks>
        ///   To get an authentication token, call AuthenticateUser(username,
        ///   password).
        /// </remarks>
        public void ReopenSession(string userId, string authenticationToken)
        {
            // session ticket must not be null or empty
            Check.Require(!string.IsNullOrEmpty(this.sessionTicket),
                          "current session ticket must not be null or empty");
            // session ticket must be valid
            Check.Require(SessionManager.Instance.IsValidTicket(sessionTicket),
                          "Session ticket is not valid, has been closed or timed-out");

            // The ticket stays valid only while it is held; a session that SessionManager no
            // longer recognises cannot be reopened and needs a new OpenSession.
            this.CurrentSession.ReopenSession(userId,
                                              authenticationToken);
        }

        void TalroTor.EhrGate.IEhrGate.ReopenSession()
        {
            // This explicit interface version performs no ticket checks before reaching the
            // session.
            this.CurrentSession.ReopenSession();
        }

        /// <summary>
        ///   Closes the Ehr session.
        /// </summary>
        public void CloseSession()
        {
            // sessionTicket must be an open session that is still valid (not timed-out)
            Check.Require(!string.IsNullOrEmpty(this.sessionTicket), "current session ticket must not be null or empty");
            // A timed-out ticket fails this check and the gate keeps holding it; the only way to
            // drop it is to assign null or empty to SessionTicket.
            Check.Require(SessionManager.Instance.IsValidTicket(sessionTicket), "Session ticket is not valid, has been closed or timed-out");

            // saves the current context to make sure the contextView isn't cleared undesirably
            EhrContext.EhrContext ehrContext = SessionManager.Instance[sessionTicket].CurrentEhr;
            // Verifies that the bound view is still showing the session's current EHR, so
            // resetting the view below discards only that context.
            Check.Require(ehrContext == null || this.contextView.Context == ehrContext);

            // The session is closed before the local ticket is cleared; if closing throws, the
            // gate still holds the ticket.
            this.CurrentSession.CloseSession();

            this.sessionTicket = null;
            // This mirrors the reset done in the SessionTicket setter for a null or empty value.
            if (DataBindingEnabled)
            {
                contextView.SetSession(null);
            }
            else
            {
                contextView.SetEhrContext(new EhrContext.EhrContext(this.configSource));
            }
        }
        bool IEhrGate.IsEhrGateSession(string sessionTicket)
        {
            return EhrGate.IsValidSession(sessionTicket);
        }

        /// <summary>
        ///   Aquires the unique subject ID of the given EHR using the supplied namespace.
        /// </summary>
        /// <param name="ehrId">The ID of the EHR to find the subject ID in.</param>
        /// <param name="subjectIdNamespace">The namespace of the subject ID.</param>
        /// <returns>The unique subject ID.</returns>
        /// <requires>The EHR ID must not be null or empty
        /// A subject ID namespace must not be null or empty</requires>
        public string GetSubjectId(string ehrId, string subjectIdNamespace)
        {
            // there must be an open session
            if (this.sessionTicket == null)
            {
                throw new global::System.InvalidOperationException(
                    "No open session exists");
            }

            // EHR ID must not be null or empty
            Check.Require(!string.IsNullOrEmpty(ehrId),
                          "The EHR ID must not be null or empty in GetSubjectId function");

            // subject ID namespace must not be null or empty
            Check.Require(!string.IsNullOrEmpty(subjectIdNamespace), "subject ID namespace must not be null or empty");

            // A RecordManager is created on every call and works against the current session.
            RecordManager recordManager = new RecordManager(CurrentSession);
            return recordManager.GetSubjectId(ehrId, subjectIdNamespace);
        }
        string IEhrGate.GetSubjectId(HierObjectId ehrId, string subjectIdNamespace)
        {
            Check.Require(ehrId != null, "ehrId must not be null");
            // A null ehrId is caught here, ahead of the string overload's empty check.
            return this.GetSubjectId(ehrId.Value, subjectIdNamespace);
        }

        #region create an ehr
        /// <summary>
        /// Creates a new EHR using the given parameters.
        /// </summary>
        /// <param name="ehrStatus">The EHR status to apply to the new EHR</param>
        /// <param name="auditDetails">The audit details to apply to the new EHR</param>
        /// <param name="gatekeeper">The gatekeeper to apply to the new EHR</param>
        /// <returns>The object ID of the new EHR</returns>
        /// <requires>
        /// - The EHR status must not be null
        /// - The audit details must not be null
        /// </requires>
        public string CreateEhr(EhrStatus ehrStatus,
                                 AuditDetails auditDetails,
                                 TalroTor.OpenEhrV1.Support.Identification.PartyRef gatekeeper)
        {
            // EHR status must not be null
            Check.Require(ehrStatus != null, "ehrStatus must not be null");
            // audit details must not be null
            Check.Require(auditDetails != null, "auditDetails must not be null");

            // there must be an open session
            if (this.sessionTicket == null)
            {
                throw new global::System.InvalidOperationException("No open session exists");
            }

            RecordManager recordManager = new RecordManager(CurrentSession);
            HierObjectId ehrId = recordManager.CreateEhr(ehrStatus, auditDetails, gatekeeper);
            // Only the string value of the new EHR id is returned; the interface overloads wrap it
            // back into a HierObjectId.
            string result = ehrId.Value;

            return result;
        }
        #region simple create ehr overloads

        /// <summary>
        /// Creates a new EHR for the given subject.
        /// </summary>
        /// <param name="subjectId">The ID of the subject of care</param>
        /// <param name="subjectNamespace">The namespace of the subject ID</param>
        /// <param name="committerName">The name of the entity that committed the EHR</param>
        /// <returns>The Object ID</returns>
        /// <requires>
        /// - The subject ID must not be null or empty.
        /// - The subject namespace must not be null or empty
        /// - The committer name must not be null or empty
        /// </requires>
        public string CreateEhr(string subjectId,
                                 string subjectNamespace,
                                 string committerName)
        {
            // subject ID must not be null or empty
            Check.Require(!string.IsNullOrEmpty(subjectId), "subjectId must not be null or empty");
            // subject namespace must not be null or empty
            Check.Require(!string.IsNullOrEmpty(subjectNamespace), "subjectNamespace must not be null or empty");
            // committer name must not be null or empty
            Check.Require(!string.IsNullOrEmpty(committerName), "committerName must not be null or empty");

            // The committer is recorded only by name; its audit details are built by the
            // PartyProxy overload.
            PartyIdentified committer = new PartyIdentified(committerName);
            EhrStatus ehrStatus =
                new EhrStatus(new GenericId(subjectId, "subjectId"), subjectNamespace);
            return CreateEhr(ehrStatus, committer,null);
        }
        /// <summary>
        /// Creates a new EHR.
        /// </summary>
        /// <param name="committerName">The name of the entity that committed the EHR</param>
        /// <returns>The Object ID</returns>
        /// <requires>The committer name must not be null or empty</requires>
        public string CreateEhr(string committerName)
        {
            // committer name must not be null or empty
            Check.Require(!string.IsNullOrEmpty(committerName), "committerName must not be null or empty");

            PartyIdentified committer = new PartyIdentified(committerName);
            // Creates an EHR with a default status and no subject id.
            EhrStatus ehrStatus = new EhrStatus();
            return CreateEhr(ehrStatus, committer, null);
        }

        #endregion
        /// <summary>
        /// Creates a new EHR using the given parameters.
        /// </summary>
        /// <param name="ehrStatus">
        /// The EHR status to apply to the new EHR
        /// </param>
        /// <param name="committer">
        /// The committer, used to automatically generate the audit details for the
        /// new EHR
        /// </param>
        /// <param name="gatekeeper">
        /// The gatekeeper to apply to the new EHR
        /// </param>
        /// <returns>The object ID of the new EHR</returns>
        /// <requires>
        /// - The EHR status must not be null
        /// - The committer must not be null
        /// </requires>
        public string CreateEhr(EhrStatus ehrStatus,
                                 PartyProxy committer,
                                 PartyRef gatekeeper)
        {
            // EHR status must not be null
            Check.Require(ehrStatus != null, "ehrStatus must not be null");
            // committer must not be null
            Check.Require(committer != null, "committer must not be null");

            // there must be an open session
            if (this.sessionTicket == null)
            {
                throw new global::System.InvalidOperationException(
                    "No open session exists");
            }

            // Every EHR created through a committer gets a change type of "creation", coded 249 in
            // the openehr terminology.
            DvCodedText changeType = new DvCodedText("creation", "249", "openehr");
            AuditDetails auditDetails = new AuditDetails(changeType, committer);

            return this.CreateEhr(ehrStatus, auditDetails, gatekeeper);
        }
        HierObjectId IEhrGate.CreateEhr(ObjectId subjectId, string subjectNamespace, PartyProxy committer)
        {
            Check.Require(subjectId != null, "subjectId must not be null");
            Check.Require(!string.IsNullOrEmpty(subjectNamespace), "subjectNamespace must not be null or empty");
            Check.Require(committer != null, "committer must not be null");

            EhrStatus ehrStatus = new EhrStatus(subjectId, subjectNamespace);
            string result = this.CreateEhr(ehrStatus, committer, null);
            // The string id is wrapped again into a HierObjectId for interface callers.
            return new HierObjectId(result);
        }
        HierObjectId IEhrGate.CreateEhr(PartyProxy committer)
        {
            Check.Require(committer != null, "committer must not be null");

            EhrStatus ehrStatus = new EhrStatus();
            string result = this.CreateEhr(ehrStatus, committer, null);
            return new HierObjectId(result);
        }
        HierObjectId IEhrGate.CreateEhr(EhrStatus ehrStatus, PartyProxy committer, PartyRef gatekeeper)
        {
            string result = this.CreateEhr(ehrStatus, committer, gatekeeper);
            return new HierObjectId(result);
        }

        #endregion

        #region find an ehr
        /// <summary>
        ///   Finds the EHR ID of an EHR using the subject's unique identification number
        ///   and the subject ID namespace.
        /// </summary>
        /// <param name="subjectId">The ID of the subject of care</param>
        /// <param name="subjectIdNamespace">The namespace of the subject of care</param>
        /// <returns>The EHR ID of the EHR on success, else null.</returns>
        /// <requires>
        ///   There must be an open session.
        /// </requires>
        public string FindEhr(string subjectId, string subjectIdNamespace)
        {
            // there must be an open session
            if (this.sessionTicket == null)
            {
                throw new global::System.InvalidOperationException(
                    "No open session exists");
            }

            RecordManager recordManager = new RecordManager(CurrentSession);
            // Neither argument is checked here, so null or empty subject values are passed
            // straight to RecordManager.
            string result = recordManager.FindEhr(subjectId, subjectIdNamespace);
            return result;
        }
        HierObjectId IEhrGate.FindEhr(string subjectId, string subjectIdNamespace)
        {
            string result = this.FindEhr(subjectId, subjectIdNamespace);
            // Both null and empty results map to null, so interface callers can test for "not
            // found" with a null check alone.
            if (string.IsNullOrEmpty(result))
            {
                return null;
            }
            return new HierObjectId(result);
        }
        #endregion

        #region open an ehr
        /// <summary>
        ///   Opens an EHR for the given subject of care.
        /// </summary>
        /// <param name="ehrId">The ID of the EHR to open.</param>
        /// <requires>
        ///   There must be an open session.
        /// </requires>
        public void OpenEhr(string ehrId)
        {
            // No session check is made here; without a ticket CurrentSession looks up a null
            // ticket. The new context is tied to this gate's configuration source.
            this.CurrentSession.OpenEhr(this.configSource, new OpenEhrV1.Support.Identification.HierObjectId(ehrId));
        }
        void IEhrGate.OpenEhr(HierObjectId ehrId)
        {
            // A null ehrId throws NullReferenceException here.
            this.OpenEhr(ehrId.Value);
        }
        #endregion

        #region contexts
        /// <summary>
        /// The list of context IDs that are held by the curently open EHR gate session.
        /// </summary>
        /// <returns>List of context IDs that are held by the curently open EHR gate session.</returns>
        public System.Collections.Generic.ICollection<string> EhrContexts()
        {
            return this.CurrentSession.EhrContexts;
        }

        /// <summary>
        /// Whether or not the currently open Ehr Gate session has a matching EHR context
        /// </summary>
        /// <param name="ehrUid">The UID of the context to test</param>
        /// <returns>True if the Ehr Gate has a matching EHR context</returns>
        public bool HasEhrContext(string ehrUid)
        {
            return this.CurrentSession.HasEhrContext(ehrUid);
        }
        bool IEhrGate.IsOpenEhr(HierObjectId ehrUid)
        {
            return this.CurrentSession.HasEhrContext(ehrUid.Value);
        }

        /// <summary>
        /// Use the designated EHR context, specified by the EHR UID
        /// </summary>
        /// <param name="ehrUid">The UID of the EHR</param>
        public void UseEhr(string ehrUid)
        {
            // just an extra check to make sure the underlying framework is behaving as expected
            EhrContext.EhrContext currentContext = CurrentEhrContext;
            // The check runs before switching contexts, so a view that has drifted from the
            // session is reported before any state changes.
            Check.Require(currentContext == null || this.contextView.Context == currentContext, "CurrentEhrContext must match ContextView context");

            CurrentSession.UseEhr(ehrUid);
            // With data binding the view follows the session itself; without it the view has to be
            // pointed at the newly selected context by hand.
            if (!DataBindingEnabled)
            {
                contextView.SetEhrContext(CurrentEhrContext);
            }
        }
        void IEhrGate.UseEhr(HierObjectId ehrId)
        {
            this.UseEhr(ehrId.Value);
        }

        /// <summary>
        ///   Closes the EHR with the given UID.
        /// </summary>
        public void CloseEhr(string ehrUid)
        {
            EhrContext.EhrContext context = this.CurrentEhrContext;
            // CloseEhr needs an open EHR, and the view has to show it, even when ehrUid names some
            // other context.
            Check.Require(context != null, "CurrentEhrContext must not be null");
            Check.Require(this.contextView.Context == context, "CurrentEhrContext must match ContextView context");

            // After the close the session may pick another open EHR as current, or none.
            this.CurrentSession.CloseEhr(ehrUid);
            // The view is reset to an empty context once no EHR is left open; otherwise the
            // view is pointed at the session's current context if it differs.
            if (!DataBindingEnabled && (CurrentEhrContext == null))
            {
                contextView.SetEhrContext(new EhrContext.EhrContext(this.configSource));
            }
            else if (!DataBindingEnabled && this.contextView.Context != CurrentEhrContext)
            {
                contextView.SetEhrContext(CurrentEhrContext);
            }
        }
        void IEhrGate.CloseEhr(HierObjectId ehrId)
        {
            this.CloseEhr(ehrId.Value);
        }
        #endregion

        #region ehr context status

        /// <summary>
        /// The identification of the EHR that is currently open.
        /// </summary>
        /// <value>The EHR ID of the open EHR context. Null if no EHR is currently open.</value>
        [Browsable(false)]
        public string CurrentEhr
        {
            get
            {
                if (CurrentEhrContext != null)
                {
                    // The getter reads CurrentEhrContext twice, so a context switch on another
                    // thread in between could produce a null dereference.
                    return this.CurrentEhrContext.EhrIdValue;
                }
                return null;
            }
        }
        HierObjectId IEhrGate.CurrentEhr
        {
            get
            {
                if (CurrentEhrContext != null)
                {
                    return new HierObjectId(CurrentEhrContext.EhrIdValue);
                }
                return null;
            }
        }

        /// <summary>
        ///   Checks that there is currently an EHR open.
        /// </summary>
        /// <returns>True only if there is an open EHR context.</returns>
        public bool HasCurrentEhr
        {
            get
            {
                // False also comes back when the context has an empty EHR id, not only when no
                // context is open.
                return !string.IsNullOrEmpty(CurrentEhr);
            }
        }

        /// <summary>
        ///   Checks that there is currently an EHR open.
        /// </summary>
        /// <returns>True only if there is an open EHR context.</returns>
        bool IEhrGate.HasCurrentEhr()
        {
            return !string.IsNullOrEmpty(CurrentEhr);
        }

        /// <summary>
        /// True if the EHR has contributions
        /// </summary>
        public bool HasContribution
        {
            get
            {
                // must have an open context
                Check.Require(this.HasCurrentEhr, "An EHR must be open");
                // The HasCurrentEhr requirement guarantees that CurrentEhrContext is non-null
                // here.
                return CurrentEhrContext.HasContribution;
            }
        }
        TalroTor.OpenEhrV1.Support.Assumed.List<HierObjectId> IEhrGate.ContributionCompositions
        {
            get
            {
                // must have an open context
                Check.Require(this.HasCurrentEhr, "An EHR must be open");

                return CurrentEhrContext.ContributionCompositions;
            }
        }
        bool IEhrGate.HasContribution()
        {
            // must have an open context
            Check.Require(this.HasCurrentEhr, "An EHR must be open");

            return CurrentEhrContext.HasContribution;
        }
        #endregion

        #region queries
        /// <summary>
        ///   Creates a query using the given query ID.
        /// </summary>
        /// <param name="queryId">The query ID</param>
        public void CreateQuery(string queryId)
        {
            // No open EHR check is made; without an open EHR this throws NullReferenceException.
            CurrentEhrContext.CreateQuery(queryId);
        }

        /// <summary>
        /// Whether or not the EHR has the given named query.
        /// </summary>
        /// <param name="queryId">The named query.</param>
        /// <returns>True if the EHR has the given named query false otherwise.</returns>
        /// <requires>An EHR must be open</requires>
        public bool HasQuery(string queryId)
        {
            // must have an open ehr
            Check.Require(this.HasCurrentEhr, "An EHR must be open");

            return this.CurrentEhrContext.HasQuery(queryId);
        }

        /// <summary>
        /// Sets the query statement for the query with the given query ID
        /// </summary>
        /// <param name="queryId">The query id</param>
        /// <param name="statement">The query statement</param>
        /// <requires>The query id and query statement must not be null or empty</requires>
        public void SetQueryStatement(string queryId, string statement)
        {
            // query id must not be null or empty
            Check.Require(!string.IsNullOrEmpty(queryId), "The query ID must not be null or empty in SetQueryStatement function");

            // query statement must not be null or empty
            Check.Require(!string.IsNullOrEmpty(statement), "The query statement must not be null or empty in SetQueryStatement function");

            // Null or empty ids and statements are rejected before the context is reached; a
            // missing open EHR is not checked here.
            CurrentEhrContext.SetQueryStatement(queryId, statement);

        }

        /// <summary>
        /// Sets a named query parameter for the query with the given query ID.
        /// </summary>
        /// <param name="queryId">The context dependent query name as used by the query statement...</param>
        /// <param name="name">The named query parameter for the query</param>
        /// <param name="value">The query parameter value</param>
        public void SetQueryParameter(string queryId, string name, string value)
        {
            CurrentEhrContext.SetQueryParameter(queryId, name, value);
        }

        /// <summary>
        /// Sets the maximum number of results associated with the query with the given query ID
        /// </summary>
        /// <param name="queryId">The query ID</param>
        /// <param name="n">The maximum number of results to set</param>
        public void SetQueryMaximumResults(string queryId, int n)
        {
            this.CurrentEhrContext.SetQueryMaximumResults(queryId, n);
        }

        /// <summary>
        /// Executes the currently set query for the given query ID, or the registered
        /// query of the session if no EHR is open.
        /// </summary>
        /// <param name="queryId">The query ID of the query to execute</param>
        /// <returns>The result of the query execution.</returns>
        public int RunQuery(string queryId)
        {
            // The tracer is disposed on every path, including the early return.
            using (OceanTracer tracer = new OceanTracer("EhrGate.ExecuteQuery"))
            {
                // With an open EHR the context query runs; otherwise the session's registered
                // query with the same id runs.
                if (this.HasCurrentEhr)
                {
                    return this.CurrentEhrContext.ExecuteQuery(queryId);
                }
                return this.CurrentSession.ExecuteRegisteredQuery(queryId);
            }
        }
        /// <summary>
        /// Registers (saves) a query with a query statement
        /// </summary>
        public void RegisterQuery(string queryId, string queryStatement)
        {
            // query id must not be null or empty
            Check.Require(!string.IsNullOrEmpty(queryId),
                          "Query ID must not be null or empty when registering a query");

            // query statement must not be null or empty
            Check.Require(!string.IsNullOrEmpty(queryStatement),
                          "Query statement must not be null or empty when registering a query");
            // The query is registered in the process-wide QueryManager, so HasRegisteredQuery
            // in every gate can see it.
            TalroTor.EhrGate.Query.QueryManager.Instance.RegisterQuery(queryId, queryStatement);

        }

        /// <summary>
        /// Returns true if a query is registered with the given query ID
        /// </summary>
        /// <param name="queryId">The query ID with which the query was registered</param>
        /// <returns>True if there is a query for the given query ID</returns>
        public bool HasRegisteredQuery(string queryId)
        {
            // query id must not be null or empty
            Check.Require(!string.IsNullOrEmpty(queryId),
                          "Query ID must not be null or empty when registering a query");

            return TalroTor.EhrGate.Query.QueryManager.Instance.HasQuery(queryId);
        }
        #endregion

        #region contributions (pure openEHR interpretation of transactions)
        /// <summary>
        /// Creates a contribution which may be used for committing
        /// multiple document edits simultaneously.
        /// </summary>
        /// <returns>
        /// The object ID of the new contribution.
        /// </returns>
        /// <remarks>
        /// The contribution will not be committed until CommitContribution is called.</remarks>
        public string CreateContribution()
        {
            // must have an open EHR
            Check.Require(this.HasCurrentEhr, "Must have current EHR");
            // The returned id identifies the pending contribution, which stays uncommitted until
            // CommitContribution or RollbackContribution is called.
            string result = CurrentEhrContext.CreateContribution();
            return result;
        }
        /// <summary>
        /// Committing the contribution.
        /// </summary>
        /// <param name="committer">The party (author) theat initiated the commit</param>
        /// <param name="comment">A comment associated with the commit as required</param>
        /// <param name="changeType">The change type that categorises the commit as creation or modification, see OpenEHR
        /// terminolgies for more information.</param>
        public void CommitContribution(PartyProxy committer, string comment, DvCodedText changeType)
        {
            using (OceanTracer tracer = new OceanTracer("CommitContribution"))
            {
                // Commits go to the current context, so changing EHRs before committing would
                // commit a different context's contribution.
                CurrentEhrContext.CommitContribution(committer, comment, changeType);
            }
        }

        /// <summary>
        /// Rolls back any changes in the current contribution.
        /// </summary>
        public void RollbackContribution()
        {
            CurrentEhrContext.RollbackContribution();
        }

        #endregion

        #region document services
        #region create composition

        /// <summary>
        /// Creates a composition builder for the given template ID.
        /// </summary>
        /// <param name="templateId">The template ID of the composition to build.</param>
        /// <returns>A composition built with the given template ID</returns>
        public ICompositionBuilder CreateComposition(string templateId)
        {
            ICompositionBuilder composition = this.CurrentEhrContext.CreateComposition(templateId);
            return composition;
        }
        /// <summary>
        /// Creates a composition builder for the given template ID, using data contained
        /// in the given composition.
        /// </summary>
        /// <param name="templateId">The template ID of the composition to build.</param>
        /// <param name="composition">The composition which will be used in the creation of the new composition.</param>
        /// <returns>A composition built with the given ID</returns>
        public ICompositionBuilder CreateComposition(string templateId,
                                                     Composition composition)
        {
            using (OceanTracer tracer = new OceanTracer("CreateComposition"))
            {
                ICompositionBuilder newComposition = this.CurrentEhrContext.CreateComposition(templateId,
                                                                                          composition);
                return newComposition;
            }
        }

        ICompositionBuilder IEhrGate.CreateComposition(Composition composition)
        {
            // Both members throw a general Exception for any input.
            throw new Exception("The method or operation is not implemented.");
        }

        ICompositionBuilder IEhrGate.ModifyComposition(TalroTor.OpenEhrV1.Support.Identification.ObjectVersionId precedingVersionUid, Composition composition)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region modify composition

        /// <summary>
        /// Modifies the composition with the given object ID.
        /// </summary>
        /// <param name="objectId">The object ID of the composition to modify.</param>
        /// <param name="templateId">The template ID of the new composition provided this is a new template instance of an existing composition.</param>
        /// <returns>An ICompositionBuilder implementation which may be used to build the composition.</returns>
        /// <requires>
        /// - The object ID must not be null or empty
        /// - The object id must not be in the form of a version uid
        /// </requires>
        public ICompositionBuilder ModifyComposition(string objectId, string templateId)
        {
            // The shorter overload always asks for the composition to be populated from its
            // predecessor.
            return this.ModifyComposition(objectId, templateId, true);
        }
        /// <summary>
        /// Modifies the composition with the given object ID.
        /// </summary>
        /// <param name="objectId">The object ID of the composition to modify.</param>
        /// <param name="templateId">The template ID of the new composition provided this is a new template instance of an existing composition.</param>
        /// <param name="populateComposition">Whether or not the composition is populated with
        /// the predecessor composition before being returned.
        /// </param>
        /// <returns>An ICompositionBuilder implementation which may be used to build the composition.</returns>
        /// <requires>
        /// - The object ID must not be null or empty
        /// - The object id must not be in the form of a version uid
        /// </requires>
        public ICompositionBuilder ModifyComposition(string objectId, string templateId, bool populateComposition)
        {
            // object Id must not be null or empty
            Check.Require(!string.IsNullOrEmpty(objectId), "objectId must not be null or empty");
            // object Id must not be in the form of a version ID
            Check.Require(!objectId.Contains("::"), "objectId must not be in the form of a version UID");

            // The ModifyComposition and DeleteComposition overloads build this id only after both
            // checks have passed.
            HierObjectId heirObjectId = new HierObjectId(objectId);
            ICompositionBuilder composition =
                this.CurrentEhrContext.ModifyComposition(heirObjectId, templateId, populateComposition);
            return composition;
        }

        /// <summary>
        /// Modifies the composition with the given object ID.
        /// </summary>
        /// <param name="objectId">The object ID of the composition to modify.</param>
        /// <returns>An ICompositionBuilder implementation which may be used to build the composition.</returns>
        /// <requires>
        /// - The object ID must not be null or empty
        /// - The object id must not be in the form of a version uid
        /// </requires>
        public ICompositionBuilder ModifyComposition(string objectId)
        {
            // object Id must not be null or empty
            Check.Require(!string.IsNullOrEmpty(objectId), "objectId must not be null or empty");
            // object Id must not be in the form of a version ID
            Check.Require(!objectId.Contains("::"), "objectId must not be in the form of a version UID");

            HierObjectId heirObjectId = new HierObjectId(objectId);
            ICompositionBuilder composition = this.CurrentEhrContext.ModifyComposition(heirObjectId);
            return composition;
        }

        ICompositionBuilder IEhrGate.ModifyComposition(HierObjectId compositionId)
        {
            // composition Id must not be null
            Check.Require(compositionId != null, "compositionId must not be null");
            ICompositionBuilder composition = this.CurrentEhrContext.ModifyComposition(compositionId);
            return composition;
        }

        ICompositionBuilder IEhrGate.ModifyComposition(HierObjectId compositionId, string templateId)
        {
            // The call goes through an IEhrGate cast so that it reaches the explicit
            // three-argument interface member instead of a public overload.
            return ((IEhrGate)this).ModifyComposition(compositionId, templateId, true);
        }

        ICompositionBuilder IEhrGate.ModifyComposition(HierObjectId compositionId, string templateId, bool populateComposition)
        {
            // composition Id must not be null
            Check.Require(compositionId != null, "compositionId must not be null");
            ICompositionBuilder composition =
                           this.CurrentEhrContext.ModifyComposition(compositionId, templateId, populateComposition);
            return composition;
        }

        ICompositionBuilder IEhrGate.ModifyComposition(ObjectVersionId precedingVersionUid, string templateId, Composition composition)
        {
            // preceding version UID must not be null
            Check.Require(precedingVersionUid != null, "compositionId must not be null");

            ICompositionBuilder newComposition = this.CurrentEhrContext.ModifyComposition(precedingVersionUid, templateId, composition);
            return newComposition;
        }

        #endregion

        #region delete composition/document/versioned object
        /// <summary>
        /// Deletes the composition identified by the given object ID.
        /// </summary>
        /// <param name="objectId">The object ID of the composition to delete</param>
        /// <requires>
        /// - Object ID must not be null or empty
        /// - Object ID must not be in the form of a version ID
        /// </requires>
        public void DeleteComposition(string objectId)
        {
            // Object Id must not be null or empty
            Check.Require(!string.IsNullOrEmpty(objectId), "objectId must not be null or empty");
            // Object Id must not be in the form of a version ID
            Check.Require(!objectId.Contains("::"), "objectId must not be in the form of a version UID");
            // Deletion goes through the current context; empty ids and version UIDs are rejected
            // first.
            HierObjectId heirObjectId = new HierObjectId(objectId);
            this.CurrentEhrContext.DeleteComposition(heirObjectId);
        }
        void IEhrGate.DeleteComposition(HierObjectId compositionId)
        {
            // composition Id must not be null
            Check.Require(compositionId != null, "compositionId must not be null");
            this.CurrentEhrContext.DeleteComposition(compositionId);
        }

        /// <summary>
        /// Reverts the composition with the given object ID.
        /// </summary>
        /// <param name="objectId">The object ID of the composition to revert</param>
        public void RevertComposition(HierObjectId objectId)
        {
            // object ID must not be null
            Check.Require(objectId != null, "versionUid must not be null");

            this.CurrentEhrContext.RevertComposition(objectId);
        }
        #endregion
        #region documents

        /// <summary>
        /// Access to the collection of composition objects held in the current context.
        /// </summary>
        /// <returns>A collection of composition objects held in the current context.</returns>
        [Browsable(false)]
        public ContextCompositionDictionary ContextCompositions
        {
            get
            {
                // Reads go through the view rather than the session, so they reflect whatever
                // context the view currently holds.
                ContextCompositionDictionary compositions = this.contextView.ContextCompositions;
                return compositions;
            }
        }

        /// <summary>
        /// Access to the versioned compositions of the current EHR context.
        /// </summary>
        /// <returns>The versioned compositions.</returns>
        [Browsable(false)]
        public VersionedCompositionList VersionedCompositions
        {
            get
            {
                return this.CurrentEhrContext.VersionedCompositions;
            }
        }

        VersionedComposition IEhrGate.GetVersionedComposition(HierObjectId compositionId)
        {
            // Requires an open EHR, because VersionedCompositions dereferences CurrentEhrContext.
            return this.VersionedCompositions[compositionId];
        }
        #endregion
        #region document queries

        /// <summary>
        ///   Executes the document query for the given query ID
        /// </summary>
        /// <param name="queryId">
        ///   The context dependent query name as used by the query
        ///   statement.
        /// </param>
        /// <returns>The version UIDs of the compositions found.</returns>
        /// <requires>
        ///   The result set ID for the query must not already exist in the context.
        /// </requires>
        public List<string> ExecuteAndRetrieveCompositions(string queryId)
        {
            // The presence check is made against the view's result sets; the query then runs in
            // the session's current context, so both have to refer to the same context.
            Check.Require(!contextView.ResultSets.Contains(queryId),
                                "EHR context must not contain result set for query ID: " + queryId);

            List<string> newestVersions = CurrentEhrContext.ExecuteAndRetrieveVersionResultSet(queryId);
            return newestVersions;
        }

        /// <summary>
        /// Queries for the VERSION UIDs of COMPOSITIONS in the EHR.
        /// </summary>
        /// <param name="queryId">The query ID</param>
        /// <returns>The version UIDs of the compositions found.</returns>
        string[] IEhrGate.QueryCompositions(string queryId)
        {
            Check.Require(!contextView.ResultSets.Contains(queryId),
                                "EHR context must not contain result set for query ID: " + queryId);

            List<string> newestVersions = CurrentEhrContext.ExecuteAndRetrieveVersionResultSet(queryId);
            // Returns the same version UIDs as ExecuteAndRetrieveCompositions, copied into an
            // array.
            return newestVersions.ToArray();
        }
        #endregion

        #region retrieve document
        /// <summary>
        ///   Retrieves the composition with the given version UID and adds it to the context.
        /// </summary>
        /// <param name="versionUid">The version UID of the composition to retrieve</param>
        /// <returns>
        ///   The composition on success, else null.
        /// </returns>
        public IComposition GetComposition(string versionUid)
        {
            // try/finally here behaves the same as a using block; the tracer is disposed on both
            // success and failure.
            OceanTracer tracer = new OceanTracer("EhrGate.RetrieveComposition");

            try
            {
                // Besides returning the version, this call adds it to the context.
                IVersion version = CurrentEhrContext.RetrieveAndAddCompositionVersion(versionUid);
                // The "as" cast yields null when the version's data is not an IComposition.
                IComposition composition = version.Data as IComposition;

                return composition;
            }
            finally
            {
                if (tracer != null)
                {
                    tracer.Dispose();
                }
            }
        }

        public IComposition GetComposition(string objectId, string versionTime)
        {
            // This retrieves the version as of versionTime and, unlike the single-argument
            // overload, does not go through the add-to-context method.
            IVersion version = CurrentEhrContext.RetrieveCompositionVersion(new HierObjectId(objectId), versionTime);
            IComposition composition = version.Data as IComposition;

            return composition;
        }
        /// <summary>
        /// Retrieves a composition from the EHR.
        /// </summary>
        /// <param name="versionUid">The Version UID of the composition to retrieve</param>
        /// <returns>The composition</returns>
        IComposition IEhrGate.GetComposition(ObjectVersionId versionUid)
        {
            return this.GetComposition(versionUid.Value);
        }
        IComposition IEhrGate.GetComposition(HierObjectId compositionId, string versionTime)
        {
            return this.GetComposition(compositionId.Value, versionTime);
        }
        /// <summary>
        /// Retrieves a composition from the context.
        /// </summary>
        /// <param name="compositionId">The object ID of the composition to retrieve</param>
        /// <returns>The composition</returns>
        IComposition IEhrGate.GetComposition(HierObjectId compositionId)
        {
            // Only compositions already in the context are looked up, so nothing is fetched from
            // the store.
            return this.ContextCompositions[compositionId.Value];
        }

        bool IEhrGate.HasComposition(HierObjectId compositionId)
        {
            return this.ContextCompositions.Contains(compositionId);
        }
        #endregion
        #endregion

        #region consolidated query and retrieve API
        /// <summary>
        /// Gets a result set of COMPOSITIONS using with search type like criteria
        /// </summary>
        /// <param name="resultSetId">The name of the result set</param>
        /// <param name="compositionPaths"></param>
        /// <param name="compositionArchetypeId"></param>
        /// <param name="compositionCriteria"></param>
        public TalroTor.EhrGateApi.IResultSet GetCandidateCompositions(string resultSetId,
                                                                        System.Collections.Generic.List<string> compositionPaths, ArchetypeId compositionArchetypeId,
                                                                       string compositionCriteria)
        {
            return CurrentEhrContext.GetCandidateCompositions(resultSetId,
                                                              compositionPaths,
                                                              compositionArchetypeId,
                                                              compositionCriteria);
        }

        /// <summary>
        /// Gets a result set of COMPOSITIONS using with search type like criteria
        /// </summary>
        /// <param name="resultsId">The name of the result set</param>
        /// <param name="compositionPaths"></param>
        /// <param name="compositionArchetypeId"></param>
        /// <param name="compositionCriteria"></param>
        public IResultSet GetCandidateCompositions(string resultsId,
                                                      string[] compositionPaths,
                                                      ArchetypeId compositionArchetypeId, string[] compositionCriteria)
        {
            // A null compositionPaths array makes the List constructor throw
            // ArgumentNullException.
            List<string> compositionPathsList = new List<string>(compositionPaths);
            return CurrentEhrContext.GetCandidateCompositions(resultsId,
                                                              compositionPathsList,
                                                              compositionArchetypeId,
                                                              compositionCriteria);
        }

        /// <summary>
        /// GetCandidateCompositions helper function which uses ARRAY_L type for simpler php-csharp typemapping
        /// </summary>
        /// <param name="resultSetId"></param>
        /// <param name="compositionPaths"></param>
        /// <param name="compositionArchetypeIdValue"></param>
        /// <param name="compositionCriteria"></param>
        public IResultSet GetCandidateCompositions(
            string resultSetId,
            object[] compositionPaths,
            string compositionArchetypeIdValue,
            string compositionCriteria)
        {
            // The object array is copied into a string array; CopyTo throws if any element is not
            // a string.
            string[] p = new string[compositionPaths.Length];
            compositionPaths.CopyTo(p, 0);
            System.Collections.Generic.List<string> compositionPathsList = new List<string>(p);
            ArchetypeId compositionArchetypeId = null;
            // A null or empty archetype id value becomes a null ArchetypeId, which means no
            // archetype filter is passed on.
            if (!string.IsNullOrEmpty(compositionArchetypeIdValue))
            {
                compositionArchetypeId = new ArchetypeId(compositionArchetypeIdValue);
            }

            return GetCandidateCompositions(resultSetId,
                                            compositionPathsList,
                                            compositionArchetypeId,
                                            compositionCriteria);


        }

        /// <summary>
        /// Candidate Compositions
        /// </summary>
        /// <param name="resultSetId"></param>
        /// <param name="compositionPaths"></param>
        /// <param name="compositionArchetypeId"></param>
        /// <param name="compositionCriteria"></param>
        IResultSet IEhrGate.GetCandidateCompositions(string resultSetId,
            string[] compositionPaths,
            ArchetypeId compositionArchetypeId,
            string compositionCriteria)
        {
            List<string> compositionPathsList = new List<string>(compositionPaths);
            return GetCandidateCompositions(resultSetId,
                                            compositionPathsList,
                                            compositionArchetypeId,
                                            compositionCriteria);
        }

        #region execute

        /// <summary>
        /// Executes a column query with the given QueryStatement.
        /// </summary>
        /// <param name="resultSetId">The id to be associated with the query result set</param>
        /// <param name="queryStatement">The query statement to execute.</param>
        /// <returns>A result set with the given result set ID.</returns>
        /// <remarks>
        /// If an EHR is open, the query is created in the EHR context; otherwise it is
        /// executed against the session.
        /// </remarks>
        public TalroTor.EhrGateApi.IResultSet ExecuteAndRetrieveQuery(string resultSetId, string queryStatement)
        {
            // With an open EHR the query is created if missing, given this statement, then run;
            // otherwise the statement runs directly against the session.
            if(HasCurrentEhr)
            {
                if (!HasQuery(resultSetId))
                {
                    CreateQuery(resultSetId);
                }

                // This replaces any statement the query already had under the same id.
                SetQueryStatement(resultSetId, queryStatement);
                // The one-argument overload runs with replaceResults set to false.
                return ExecuteAndRetrieveQuery(resultSetId);
            }
            else
            {
                // The session result is wrapped in a gate result set named by resultSetId.
                TalroTor.EhrBank.IResultSet r = CurrentSession.ExecuteAndRetrieveQuery(queryStatement);
                TalroTor.EhrGateApi.IResultSet result = ResultsTableFactory.CreateResultSet(resultSetId, r);
                return result;
            }
       }
        IResultSet IEhrGate.ExecuteQuery(string queryId, string queryStatement)
        {
            return this.ExecuteAndRetrieveQuery(queryId, queryStatement);
        }

        /// <summary>
        /// Executes a column query with the given QueryStatement.
        /// </summary>
        /// <param name="queryId">The query id to be associated with this query.</param>
        /// <param name="replaceResults">Indicates whether the results from this query should replace the query
        /// id of previous results, or be added to previous results with the same query id in the result set.
        /// </param>
        /// <param name="queryStatement">The query statement to execute.</param>
        /// <returns>The result set for the query ID.</returns>
        /// <requires>
        /// - An EHR must be open.
        /// </requires>
        public TalroTor.EhrGateApi.IResultSet ExecuteAndRetrieveQuery(
            string queryId,
            bool replaceResults,
            string queryStatement)
        {
            // an EHR must be open
            Check.Require(this.HasCurrentEhr, "Must have current EHR context");

            // Creating the query if it does not exist makes repeated calls with the same id reuse
            // it rather than fail.
            if (!HasQuery(queryId))
            {
                CreateQuery(queryId);
            }

            SetQueryStatement(queryId, queryStatement);
            return this.ExecuteAndRetrieveQuery(queryId, replaceResults);
        }
        IResultSet IEhrGate.ExecuteQuery(string queryId, bool replaceResults, string queryStatement)
        {
            return ExecuteAndRetrieveQuery(queryId, replaceResults, queryStatement);
        }

        /// <summary>
        /// Executes a result-set-oriented column query for the given query ID, obtaining
        /// the query statement from the context query with the given ID, or from the
        /// registered query of the session if no EHR is open.
        /// </summary>
        /// <param name="queryId">The query ID the EHR is to execute</param>
        /// <returns>The result set for the given query ID.</returns>
        public TalroTor.EhrGateApi.IResultSet ExecuteAndRetrieveQuery(string queryId)
        {
            if (this.HasCurrentEhr)
            {
                // The query id also serves as the result set id, and results are added to any
                // existing set rather than replacing it.
                return this.ExecuteAndRetrieveQuery(queryId, false);
            }
            // With no EHR open, only queries registered through RegisterQuery can be run by id.
            TalroTor.EhrBank.IResultSet r = CurrentSession.ExecuteAndRetrieveRegisteredQuery(queryId);
            TalroTor.EhrGateApi.IResultSet result = ResultsTableFactory.CreateResultSet(queryId, r);
            return result;
        }

        /// <summary>
        /// Executes a result-set-oriented column query for the given query ID, obtaining
        /// the query statement from the context query with the given ID.
        /// </summary>
        /// <param name="queryId">The query ID the EHR is to execute</param>
        /// <param name="replaceResults">Indicates whether the results from this query should replace the query
        /// id of previous results, or be added to previous results with the same query id in the result set.
        /// </param>
        /// <returns>The result set for the given query ID.</returns>
        /// <requires>
        /// - An EHR must be open.
        /// </requires>
        public TalroTor.EhrGateApi.IResultSet ExecuteAndRetrieveQuery(string queryId, bool replaceResults)
        {
            // an EHR must be open
            Check.Require(this.HasCurrentEhr, "Must have current EHR context");

            // The query id is passed twice, once as the query and once as the result set name.
            IResultSet results = CurrentEhrContext.ExecuteAndRetrieveResultSet(queryId, queryId, replaceResults);
            return results;
        }
        IResultSet IEhrGate.ExecuteQuery(string queryId, bool replaceResults)
        {
            return this.ExecuteAndRetrieveQuery(queryId, replaceResults);
        }
        /// <summary>
        /// Retrieves the stored query results associated with the query ID.
        /// </summary>
        /// <param name="queryId">The ID of the query and the result set to use.</param>
        /// <returns>Returns a table with the columns associated with the given query ID.</returns>
        public TalroTor.EhrGateApi.IResultSet RetrieveResults(string queryId)
        {
            if (this.HasCurrentEhr)
            {
                // With an open EHR, results go into a result set named after the query and are
                // added to any existing set.
                return this.RetrieveResults(queryId, queryId, false);
            }
            else
            {
                // Passes 0 as the maximum number of results to retrieve from the session.
                TalroTor.EhrBank.IResultSet r = CurrentSession.RetrieveResults(queryId, 0);
                TalroTor.EhrGateApi.IResultSet result = ResultsTableFactory.CreateResultSet(queryId, r);
                return result;
            }

        }
        public TalroTor.EhrGateApi.IResultSet RetrieveResults(string queryId, int maxToRetrieve)
        {
            TalroTor.EhrBank.IResultSet r;
            if(HasCurrentEhr)
            {
                // The raw results are read here but are not stored in the context's result sets,
                // unlike the three-argument overload.
                r = CurrentEhrContext.RetrieveResults(queryId, maxToRetrieve);
            }
            else
            {
                r = CurrentSession.RetrieveResults(queryId, maxToRetrieve);
            }
            TalroTor.EhrGateApi.IResultSet result = ResultsTableFactory.CreateResultSet(queryId, r);
            return result;
        }

        /// <summary>
        /// Retrieves the stored query results associated with the query ID.
        /// </summary>
        /// <param name="queryId">
        /// The query id of the query to retrieve and the basis of the result set ID.
        /// </param>
        /// <param name="replaceExisting">
        /// Whether the resulting result set replaces the previous result set associated
        /// with the result set id.
        /// </param>
        /// <returns>
        /// Returns a table with the columns associated with the given query ID.
        /// </returns>
        public TalroTor.EhrGateApi.IResultSet RetrieveResults(string queryId, bool replaceExisting)
        {
            return this.RetrieveResults(queryId, queryId, replaceExisting);
        }

        /// <summary>
        /// Retrieves the stored query results associated with the query ID
        /// and stores them in the result set with the given result set ID.
        /// </summary>
        /// <param name="queryId">The ID that was used when executing the query on the EHR gate.</param>
        /// <param name="resultSetId">The name used to store the query results. This can be used to cumulate multiple query statements into a single result set for use in e.g. WinForms and WebForms data-binding</param>
        /// <param name="replaceExisting">
        /// Whether the resulting result set replaces the previous result set associated
        /// with the result set id.
        /// </param>
        /// <returns>
        /// Returns a table with the columns associated with the given result set ID and query
        /// ID.
        /// </returns>
        public IResultSet RetrieveResults(string queryId, string resultSetId, bool replaceExisting)
        {
            // The result set named resultSetId is filled from queryId, so several queries can
            // build up one set for data binding.
            IResultSet results = this.CurrentEhrContext.RetrieveAndSetResultSet(queryId, resultSetId, replaceExisting);
            /// <ensures>
            ///   The results are available in a result set with result set ID.
            /// </ensures>
            return results;
        }
        #endregion execute
        #endregion

        #region raw query interface

        /// <summary>
        /// Executes the query with the given query ID. The query statement must have been set before 
        /// calling this method.
        /// </summary>
        /// <param name="queryId">The query ID</param>
        /// <returns>The result of the query execution.</returns>
        [Obsolete("Use RunQuery")]
        int IEhrGate.ExecuteQuery(string queryId)
        {
            // Returns the RunQuery count, with the same choice between context query and
            // registered query.
            return this.RunQuery(queryId);
        }
        /// <summary>
        /// Executes the given query.
        /// </summary>
        /// <param name="queryId">The query ID</param>
        void IEhrGate.RunQuery(string queryId)
        {
            this.RunQuery(queryId);
        }
        /// <summary>
        /// Executes the given query statement in the session.
        /// </summary>
        /// <param name="queryId">The query ID</param>
        /// <param name="queryStatement">The query statement</param>
        void IEhrGate.RunQuery(string queryId, string queryStatement)
        {
            // The session runs the statement, with a null time committed.
            CurrentSession.RunQuery(queryId, queryStatement, null);
        }

        void IEhrGate.RunQuery(string queryId, string queryStatement, string timeCommitted)
        {
            // These members throw NotSupportedException for any input.
            throw new NotSupportedException();
        }

        IResultSet IEhrGate.ExecuteQuery(string resultSetId, string queryStatement, string timeCommitted)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Checks whether the Ehr Gate session has a result (index) associated with the given query ID.
        /// </summary>
        /// <param name="queryId">The query ID of the query in question.</param>
        /// <returns>True if the session has results.</returns>
        bool IEhrGate.HasQueryResults(string queryId)
        {
            return CurrentSession.HasQueryResults(queryId);
        }
        /// <summary>
        /// Releases any query result (index) associated with the query ID in the session.
        /// </summary>
        /// <param name="queryId">The query ID</param>
        void IEhrGate.ReleaseQueryResults(string queryId)
        {
            CurrentSession.ReleaseQueryResults(queryId);
        }
        #endregion

        #region retrieve results

        /// <summary>
        /// Provides access to the result set dictionary for the context.
        /// </summary>
        /// <value>The result set dictionary for the context.</value>
        [Browsable(false)]
        public ResultSetList ContextResultSets
        {
            get
            {
                // Result sets are read through the view, the same source the presence check in
                // ExecuteAndRetrieveCompositions uses.
                return contextView.ResultSets;
            }
        }
        /// <summary>
        /// Gets the results set for the given results ID for the current EHR context.
        /// </summary>
        /// <param name="resultsId">The results ID to get.</param>
        /// <returns>The result set for the given results ID for the current EHR context.</returns>
        IResultSet IEhrGate.GetResults(string resultsId)
        {
            return CurrentEhrContext.ResultSets[resultsId];
        }
        /// <summary>
        /// Returns true if the current EHR context has a result set with the given results ID.
        /// </summary>
        /// <param name="resultsId">The results ID</param>
        bool IEhrGate.HasResults(string resultsId)
        {
            return CurrentEhrContext.ResultSets.Contains(resultsId);
        }
        /// <summary>
        /// Removes the given results id from the current ehr context.
        /// </summary>
        /// <param name="resultsId">The results ID</param>
        void IEhrGate.RemoveResults(string resultsId)
        {
            CurrentEhrContext.ResultSets.Remove(resultsId);
        }
        #endregion

        #region IListSource Members

        bool global::System.ComponentModel.IListSource.ContainsListCollection
        {
            get
            {
                // True tells data binding that GetList returns a list of lists, not rows.
                return true;
            }
        }

        global::System.Collections.IList System.ComponentModel.IListSource.GetList()
        {
            // The manager is created lazily and kept in a NonSerialized field, so after
            // deserialisation it is rebuilt on first use.
            if (ehrContextManager == null)
            {
                ehrContextManager = new EhrContextViewManager(contextView);
            }
            return ehrContextManager;
        }

        #endregion

        #region theory of ehr support methods

        /// <summary>
        ///  Returns the EHR resource identifier of the given item
        ///  in the current context.
        /// </summary>
        /// <param name="item">The item</param>
        public DvEhrUri UriOfItem(Locatable item)
        {
            return this.CurrentEhrContext.UriOfItem(item);
        }
        /// <summary>
        /// Returns the EHR resource identifier of the given item
        /// in the current context at the given version time.
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="versionTime">The version time</param>
        public DvEhrUri UriOfItem(Locatable item, string versionTime)
        {
            return this.CurrentEhrContext.UriOfItem(item, versionTime);
        }
        /// <summary>
        /// Obtain the object reference of the given item
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="versionSpecific">Whether the reference is version specific</param>
        public ObjectRef ObjectRefOfItem(Locatable item, bool versionSpecific)
        {
            return this.CurrentEhrContext.ObjectRefOfItem(item, versionSpecific);
        }
        #endregion

        #region consolidated extract api
        /// <summary>
        /// Send an EHR extract of the given composition version for the subject of the current EHR.
        /// </summary>
        /// <param name="subjectIdNamespace">The namespace used to look up the subject ID.</param>
        /// <param name="versionUid">The version UID of the composition to send.</param>
        public void SendExtract(
            string subjectIdNamespace,
            string versionUid)
        {
            SessionManager sessionManager = SessionManager.Instance;

            // A null ticket reaches IsValidTicket; with SessionManager treating it as invalid,
            // this gives a clear error rather than a failure deeper down.
            if (!sessionManager.IsValidTicket(this.sessionTicket))
            {
                throw new InvalidOperationException("Authentication ticket must be valid: " + this.sessionTicket);
            }

            // Needs an open EHR; a null CurrentEhr fails the non-empty check in GetSubjectId.
            string subjectId = this.GetSubjectId(CurrentEhr, subjectIdNamespace);
            // The subject id is sent as a GenericId with the scheme "demographics".
            ObjectId enterpriseIdentifier = new GenericId(subjectId, "demographics");
            // A single composition version is sent, with a null version time.
            UidBasedId[] uids = new UidBasedId[] { new ObjectVersionId(versionUid) };
            ((IEhrGate)this).SendExtract(enterpriseIdentifier, subjectIdNamespace, uids, null);
        }

        /// <summary>
        /// Send the EHR extract containing the given compositions.
        /// </summary>
        /// <param name="subjectId">The enterprise identifier (EID) of the EHR</param>
        /// <param name="subjectIdNamespace">The subject ID namespace used for the EID.</param>
        /// <param name="uids">The UIDs of the compositions to add</param>
        /// <param name="versionTime">The version time</param>
        /// <returns>The id of the EHR extract</returns>
        HierObjectId IEhrGate.SendExtract(ObjectId subjectId, string subjectIdNamespace, UidBasedId[] uids, string versionTime)
        {
            TalroTor.EhrGate.ExtractManager.ExtractManager manager 
                = new TalroTor.EhrGate.ExtractManager.ExtractManager(this.EhrGateSettings);
            // The extract is created first, then each composition is added, then it is sent, all
            // under this gate's ticket.
            HierObjectId extractId = manager.CreateExtract(this.sessionTicket, subjectId, subjectIdNamespace);

            // A null uids array throws; an empty array sends an extract with no compositions.
            foreach (UidBasedId uid in uids)
            {
                manager.AddComposition(this.sessionTicket, uid, versionTime);
            }

            manager.SendExtract(this.sessionTicket);
            return extractId;
        }
        #endregion

        #region misc
        /// <summary>
        /// The original content of the EHR item as an encapsulated BLOB (i.e. mime- or any type encoded).
        /// </summary>
        /// <param name="compositionVersionUid">The version UID of the EHR composition</param>
        /// <returns>The encapsulated bytes of the versioned composition</returns>
        public DvEncapsulated GetOriginalContent(string compositionVersionUid)
        {
            SessionManager sessionManager = SessionManager.Instance;

            if (!sessionManager.IsValidTicket(this.sessionTicket))
            {
                throw new InvalidOperationException("Authentication ticket must be valid: " + this.sessionTicket);
            }

            // The ticket check runs before the current context is touched, so an expired session
            // gives the ticket error and not a null dereference.
            return this.CurrentEhrContext.RetrieveOriginalContent(new ObjectVersionId(compositionVersionUid));
        }
        /// <summary>
        /// The original content of the EHR item as an encapsulated BLOB (i.e. mime- or any type encoded).
        /// </summary>
        /// <param name="versionUid">The version UID of the EHR composition</param>
        /// <returns>The encapsulated bytes of the versioned composition</returns>
        DvEncapsulated IEhrGate.GetOriginalContent(ObjectVersionId versionUid)
        {
            return this.GetOriginalContent(versionUid.Value);
        }
        #endregion
        #endregion
        #endregion
    }
}
