/*
 * Holds the working state of one session's view of one EHR: the loaded EHR record, its status and
 * directory (both fetched on demand), versioned compositions tracked in memory, a contribution
 * builder, named queries and named result sets. Changes to compositions, the directory and the
 * status go through the contribution builder and are also registered in the local version lists.
 * CommitContribution or RollbackContribution then reconciles that local state and re-caches the
 * context in EhrContextManager. Initialise must run before members that read the EHR record. A
 * contribution must exist before composition edits, because those calls read the builder field
 * directly rather than the lazily creating property.
 */
namespace TalroTor.EhrGateApi.EhrContext {
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using DesignByContract;
	using Lanrafen.KnowledgeRepositoryClient;
	using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
	using TalroTor.Common;
	using TalroTor.EhrBank;
	using TalroTor.EhrBank.VirtualEhrApi;
	using TalroTor.EhrExtract;
	using TalroTor.EhrGate.ArchetypedBuilder;
	using TalroTor.EhrGate.Query;
	using TalroTor.EhrGate.ResultSet;
	using TalroTor.EhrGateApi.Security;
	using TalroTor.Logging;
	using TalroTor.OpenEhrV1;
	using TalroTor.OpenEhrV1.Common.Archetyped;
	using TalroTor.OpenEhrV1.Common.ChangeControl;
	using TalroTor.OpenEhrV1.Common.Generic;
	using TalroTor.OpenEhrV1.Common.Directory;
	using TalroTor.OpenEhrV1.Composition;
	using TalroTor.OpenEhrV1.DataTypes;
	using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
	using TalroTor.OpenEhrV1.DataTypes.Text;
	using TalroTor.OpenEhrV1.DataTypes.Uri;
	using TalroTor.OpenEhrV1.Ehr;
	using TalroTor.OpenEhrV1.Extract.Common;
	using VirtualEhr = TalroTor.EhrBank.VirtualEhrApi;
	using TalroTor.OpenEhrV1.Support.Identification;
	using TalroTor.OpenEhrV1.Terminology;

	/// <summary>
	/// The server handle and the result sets are excluded from serialization; after deserialization
	/// both come back lazily through the EhrServer and ResultSets getters.
	/// </summary>
	[Serializable]
	class EhrContext : IDisposable {

		#region Constants

		/// <summary>
		/// Row limit passed by RetrieveAndSetResultSet to RetrieveResultSet; RetrieveResults has a
		/// parameter with the same name that hides it.
		/// </summary>
		private const int maxToRetrieve = 0;

		#endregion

		#region Fields

		/// <summary>
		/// Set from the server's GetSystemId in Create; used as the system part of new versioned
		/// compositions, directory references and the default extract.
		/// </summary>
		private HierObjectId systemId;

		/// <summary>
		/// Queries keyed by query id, filled by CreateQuery and read by every execute, retrieve and
		/// parameter method.
		/// </summary>
		private Dictionary<string, Query> queryDictionary;

		private IConfigurationSource configSource;

		/// <summary>
		/// Forwarded unchanged to every VersionedCompositionList call that adds, releases or
		/// reverts entries.
		/// </summary>
		private bool bindable;

		/// <summary>
		/// Key into SessionManager; the Session property resolves the session through it on each
		/// access.
		/// </summary>
		private string sessionTicket;

		/// <summary>
		/// Passed as the first argument of every EHR server call made here, and used as the first
		/// half of Id.
		/// </summary>
		private string sessionId;

		private HierObjectId ehrId;

		/// <summary>
		/// Cached handle, refilled from the session by the EhrServer getter whenever it is null,
		/// including after deserialization.
		/// </summary>
		[NonSerialized]
		private IOpenEhrServer ehrServer;

		/// <summary>
		/// Null until Initialise runs; EhrStatus, HasDirectory, GetDirectory and the directory
		/// methods dereference it.
		/// </summary>
		private EHR ehr;

		/// <summary>
		/// Loaded by the EhrStatus getter; ResetEhrStatus and a committed contribution clear it so
		/// the next read refetches, while a rollback reverts it in place.
		/// </summary>
		private ContextVersionedEhrStatus ehrStatus;

		/// <summary>
		/// Created in the base constructor, so it is never null after construction; Dispose empties
		/// it but keeps the instance.
		/// </summary>
		private VersionedCompositionList versionedCompositionList;

		/// <summary>
		/// Null until the ContributionBuilder getter builds it; HasContribution is false while it
		/// is null.
		/// </summary>
		private ContributionBuilderBridge contributionBuilder;

		/// <summary>
		/// Excluded from serialization and recreated empty by the ResultSets getter on first use.
		/// </summary>
		[NonSerialized]
		private ResultSetList resultSets;

		/// <summary>
		/// Only one extract at a time: CreateExtract requires it to be null and DisposeExtract
		/// requires it to be set.
		/// </summary>
		private Extract ehrExtract;

		/// <summary>
		/// Filled by GetDirectory or CreateDirectory; set to null after a committed contribution
		/// that carried a directory, so the next GetDirectory reloads it from the server.
		/// </summary>
		private ContextVersionedFolder directory;

		#endregion

		#region Constructors

		/// <summary>
		/// Takes the server from the session, asks it for the system id and copies the session's
		/// id, ticket and bindable flag into the new context. The EHR itself is not loaded here;
		/// callers still need Initialise.
		/// </summary>
		public static EhrContext Create(IConfigurationSource configSource, HierObjectId ehrId, Security.Session session) {
			// The session must expose a server, because GetSystemId is called on it without a
			// check.
			IOpenEhrServer ehrServer = session.EhrServer;

			HierObjectId systemId = new HierObjectId(ehrServer.GetSystemId());

			EhrContext context = new EhrContext(configSource, ehrId, session.SessionId, session.SessionTicket, systemId, session.IsBindable);
			return context;
		}

		/// <summary>
		/// Sets only the configuration, the composition list and the query dictionary; ehrId, the
		/// session fields and systemId stay null, so Id, EhrIdValue and server-backed members need
		/// the protected constructor's values.
		/// </summary>
		public EhrContext(IConfigurationSource configSource) {
			Check.Require(configSource != null, "configSource must not be null");

			this.configSource = configSource;

			this.versionedCompositionList = new VersionedCompositionList();

			this.queryDictionary = new Dictionary<string, Query>();
		}

		/// <summary>
		/// Chains to the public constructor first, so the composition list and query dictionary
		/// exist before the identity checks run.
		/// </summary>
		protected EhrContext(IConfigurationSource configSource, HierObjectId ehrId, string sessionId, string sessionTicket, HierObjectId systemId, bool bindable)
			: this(configSource) {

			Check.Require(ehrId != null, "ehrId must not be null");
			Check.Require(!String.IsNullOrEmpty(sessionId), "sessionId must not be null or empty");
			Check.Require(!String.IsNullOrEmpty(sessionTicket), "sessionTicket must not be null or empty");
			Check.Require(systemId != null, "systemId must not be null");

			this.ehrId = ehrId;
			this.sessionId = sessionId;
			this.systemId = systemId;
			this.sessionTicket = sessionTicket;
			this.bindable = bindable;
		}

		/// <summary>
		/// Joins the two ids with a colon, for example session "s1" and EHR "e9" give "s1:e9"; Id
		/// uses the same format, so a context can be found from either side.
		/// </summary>
		public static string EhrContextId(string sessionId, string ehrId) {
			return String.Format("{0}:{1}", sessionId, ehrId);
		}

		/// <summary>
		/// Cache key for this context, built from the stored session id and EHR id value.
		/// </summary>
		public string Id {
			get {
				return EhrContextId(this.SessionId, this.EhrIdValue);
			}
		}

		/// <summary>
		/// Looked up on every access rather than stored, so it always returns what SessionManager
		/// currently holds for the ticket.
		/// </summary>
		internal Security.Session Session {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				return Security.SessionManager.Instance[this.sessionTicket];
			}
		}

		internal string SessionId {
			get {
				return this.sessionId;
			}
		}

		#endregion

        #region Public Properties

        /// <summary>
        /// Plain id string, compared against a query's EhrUid before any query runs and given to
        /// queries in CreateQuery.
        /// </summary>
        public string EhrIdValue {
			get {
				return this.ehrId.Value;
			}
		}

		/// <summary>
		/// Gets the EHR Bank Server.
		/// </summary>
		protected IOpenEhrServer EhrServer {
			[System.Diagnostics.DebuggerStepThrough]
			get {
				if (ehrServer == null) {
					this.ehrServer = this.Session.EhrServer;
				}

				return this.ehrServer;
			}
		}

		#endregion

        #region Public Methods

        /// <summary>
        /// Loads the EHR record from the server; it has to run before EHR, EhrStatus or any
        /// directory member is used, since those read the field without loading it.
        /// </summary>
        public void Initialise() {
			this.ehr = this.EhrServer.GetEhr(this.sessionId, this.ehrId);
		}

		/// <summary>
		/// Returns null until Initialise has run.
		/// </summary>
		public EHR EHR {
			get {
				return this.ehr;
			}

		}

        #endregion

        #region Versioned EHR Status

		/// <summary>
		/// Drops the cached status so the next EhrStatus read asks the server again.
		/// </summary>
		internal void ResetEhrStatus() {
			this.ehrStatus = null;
		}

		/// <summary>
		/// Loads the latest trunk version of the EHR's status on first use and wraps it so builders
		/// can be added and reverted. The status reference id is cast with as, so an id that is not
		/// a HierObjectId reaches the server as null.
		/// </summary>
		public VersionedEhrStatus EhrStatus {
			get {
				if (this.ehrStatus == null) {
					XVersionedObject<EhrStatus> versionedObject = this.EhrServer.GetEhrStatus(this.sessionId, ehr.EhrStatus.Id as HierObjectId, "latest_trunk_version");
					this.ehrStatus = new ContextVersionedEhrStatus(versionedObject);
				}

				return this.ehrStatus;
			}
		}

		#endregion

		#region VersionedComposition

		public VersionedCompositionList VersionedCompositions {
			get {
				return this.versionedCompositionList;
			}
		}

		#endregion

		#region ContributionBuilder

		/// <summary>
		/// Built once, on first access, from the session's virtual EHR data. An operational
		/// repository is created only when a repository name is given, otherwise null is passed.
		/// The language falls back to the current culture's two-letter code when none is
		/// configured, and the territory is always "AU".
		/// </summary>
		private ContributionBuilderBridge ContributionBuilder {
			get {
				if (this.contributionBuilder == null) {
					//Create the contribution builder context
					VirtualEhrDataMomento data = this.Session.VirtualEhrData;

					//Instantiate the Operational Knowledge Repository
					IKnowledgeRepository operationalRepository = null;
					if (!String.IsNullOrEmpty(data.OperationalRepository)) {
						operationalRepository = KnowledgeRepositoryFactory.CreateKnowledgeRepository(configSource, data.OperationalRepository);
					}

					//create CodePhrase language
					CodePhrase language;
					if (!String.IsNullOrEmpty(data.Language)) {
						language = new CodePhrase(data.Language, "ISO_639-1");
					} else {
						language = new CodePhrase(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, "ISO_639-1");
					}

					//create CodePhrase territory
					CodePhrase territory = new CodePhrase("AU", "ISO_3166-1");

					//create the contribution bridge
					this.contributionBuilder = new ContributionBuilderBridge(this.configSource, data.EhrServer, this.sessionId, this.systemId, this.ehrId, 
                        operationalRepository, data.ArchetypeRepository, data.TemplateRepository, data.TerminologyPath, language, territory);
				}

				return this.contributionBuilder;
			}
		}

        #endregion

        #region Contributions

        #region Public Methods

        /// <summary>
        /// Going through the property creates the builder if needed, so this is the call that makes
        /// HasContribution true and lets the composition methods use the builder field.
        /// </summary>
        public string CreateContribution() {
			string contId = this.ContributionBuilder.CreateContribution();
			return contId;
		}

		/// <summary>
		/// Updates the state of the EhrContext in the EhrContextManager that may be contained within the EhrContext.
		/// </summary>
		public void Update() {
			EhrContextManager.Instance.CacheEhrContext(this, this.Session.TimeoutDuration);
		}

		/// <summary>
		/// When a directory is being edited, it is validated first, with GetCompositions passed in
		/// so the validator can resolve composition references; a failure throws before anything is
		/// committed. The builder then commits, and the local composition, directory and status
		/// state is reconciled with the returned version references.
		/// </summary>
		public void CommitContribution(PartyProxy committer, string comment, DvCodedText changeType) {
			if(this.HasDirectoryContext() && !this.ContributionBuilder.DirectoryContext.Validate(this.GetCompositions)) {
				throw new ApplicationException("Directory validation error: " + this.ContributionBuilder.DirectoryContext.ValidationMessage);
			}

			// Reads the field directly, so a contribution must already exist; the property on the
			// line above is reached only when HasDirectoryContext has already confirmed the
			// builder exists.
			ObjectRef[] objectRefs = this.contributionBuilder.Commit(committer, changeType, comment);

			this.ContributionReleased(objectRefs, false);

			//Because this ehr context has already been updated,
			//need to replace it in the cache, as this session may be stateless and
			//the ehr context may already exist.
			if (EhrContextManager.Instance.Has(this)) {
				EhrContextManager.Instance.CacheEhrContext(this, this.Session.TimeoutDuration);
			}
		}

		/// <summary>
		/// Mirrors CommitContribution without the directory validation; the builder returns the
		/// references it discards and the local state is reverted from them.
		/// </summary>
		public void RollbackContribution() {
			// Field access, so CreateContribution must have been called first.
			ObjectRef[] objectRefs = this.contributionBuilder.Rollback();

			this.ContributionReleased(objectRefs, true);

			//Because this ehr context has already been updated,
			//need to replace it in the cache, as this session may be stateless and
			//the ehr context may already exist.
			if (EhrContextManager.Instance.Has(this)) {
				EhrContextManager.Instance.CacheEhrContext(this, this.Session.TimeoutDuration);
			}
		}

        #endregion

        #region Private Methods

        /// <summary>
        /// Splits the released references into compositions and directory, then updates each local
        /// cache. Compositions go to the list with the rollback flag. The directory and status are
        /// reverted on rollback and discarded on commit, so a later read refetches the committed
        /// state.
        /// </summary>
        private void ContributionReleased(ObjectRef[] versions, bool rolledBack) {
			ContributionVersions contributionVersions = new ContributionVersions(versions);

			this.versionedCompositionList.ContributionReleased(contributionVersions.Compositions, rolledBack, this.bindable);

			// Only a contribution that actually carried a directory version touches the directory
			// cache.
			if (this.HasDirectory() && contributionVersions.Directory != null) {
				if (rolledBack) {
					this.directory.Revert();

					// No versions remaining means the directory was new and never committed, so
					// the EHR's directory reference is cleared too; HasDirectory then returns
					// false and CreateDirectory can run again.
					if (this.directory.VersionCount == 0) {
						this.ehr.Directory = null;
						this.directory = null;
					}
				} else {
					this.directory = null;
				}
			}

			// Status is only reconciled if it was loaded; an unloaded status will be fetched fresh
			// anyway.
			if(this.ehrStatus != null) {
				if (rolledBack) {
					this.ehrStatus.Revert();
				}
				else {
					this.ehrStatus = null;
				}
			}
		}

		#endregion

        #endregion

        #region Compositions

        #region Public Methods

        /// <summary>
        /// Create a composition in the virtual EHR. The composition must not be registered. Registration will occur on commit.
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        public ICompositionBuilder CreateComposition(string templateId) {
			// Uses the builder field, so a contribution must exist; the builder is then registered
			// as a new versioned composition in the local list.
			ICompositionBuilder compositionBuilder = this.contributionBuilder.CreateComposition(templateId);

			this.AddNewVersionComposition(compositionBuilder);

			return compositionBuilder;
		}

		public ICompositionBuilder CreateComposition(string templateId, Composition composition) {
			// Same as the template-only overload, but the builder starts from the given
			// composition.
			ICompositionBuilder compositionBuilder = this.contributionBuilder.CreateComposition(templateId, composition);

			this.AddNewVersionComposition(compositionBuilder);

			return compositionBuilder;
		}


		/// <summary>
		/// Same registration as the other overloads, but the contribution requirement is checked
		/// explicitly here.
		/// </summary>
		public ICompositionBuilder CreateComposition(Composition composition) {
			Check.Require(composition != null, "composition must not be null");
			Check.Require(systemId != null, "systemId must not be null or empty");
			Check.Require(contributionBuilder != null, "contributionBuilder must not be null");
			Check.Require(contributionBuilder.Contribution != null, "contributionBuilder contribution must not be null");

			ICompositionBuilder compositionBuilder = this.contributionBuilder.CreateComposition(composition);

			this.AddNewVersionComposition(compositionBuilder);

			return compositionBuilder;
		}

		/// <summary>
		/// Create a version of composition in the virtaul EHR.
		/// </summary>
		/// <param name="compositionBuilder"></param>
		private void AddNewVersionComposition(ICompositionBuilder compositionBuilder) {
			Check.Require(compositionBuilder != null, "Composition Builder must not be null");

			// The new entry is keyed by the owner id of the builder's version and stamped with
			// this context's system and EHR ids.
			VersionedComposition versionedComposition = this.versionedCompositionList.AddNew(this.systemId.Value, this.ehrId, compositionBuilder.Version.OwnerId, this.bindable);

			versionedComposition.AddCompositionBuilder(compositionBuilder);
		}

		/// <summary>
		/// Attaches a modification builder to an entry already in the list; the entry is looked up
		/// by the version's owner id and must exist, otherwise this throws.
		/// </summary>
		private ICompositionBuilder ModifyComposition(IVersion compositionVersion) {
			//Get the versioned composition associated with the composition version
			VersionedComposition versionedComposition = this.versionedCompositionList[compositionVersion.OwnerId];

			if (versionedComposition == null) {
				throw new ApplicationException("composition version must exist in EHR context before being modified");
			}

			ICompositionBuilder compositionBuilder = this.contributionBuilder.ModifyComposition(compositionVersion);

			versionedComposition.AddCompositionBuilder(compositionBuilder);
			
			return compositionBuilder;
		}

		/// <summary>
		/// Modify a composition version in the virtual EHR. The modification is lazy-loaded and transient until call to commit is made.
		/// </summary>
		/// <param name="templateId"></param>
		/// <param name="compositionVersion">compositionVersion currently stored in EHR Server</param>
		/// <returns></returns>
		private ICompositionBuilder ModifyComposition(IVersion compositionVersion, string templateId) {
            //Get the versioned composition associated with the composition version
            VersionedComposition versionedComposition = this.versionedCompositionList[compositionVersion.OwnerId];

            if (versionedComposition == null) {
                throw new ApplicationException("composition version must exist in EHR context before being modified");
            }

            ICompositionBuilder compositionBuilder = this.contributionBuilder.ModifyComposition(templateId, compositionVersion);

            versionedComposition.AddCompositionBuilder(compositionBuilder);
			
			return compositionBuilder;
		}

		/// <summary>
		/// Builds a modification from the preceding version id alone, without version data; the
		/// lookup key is a HierObjectId made from the id's object part.
		/// </summary>
		private ICompositionBuilder ModifyComposition(ObjectVersionId precedingVersionUid, string templateId)
		{
			HierObjectId objectId = new HierObjectId(precedingVersionUid.ObjectId.Value);
			
			//Get the versioned composition associated with the composition version
			VersionedComposition versionedComposition = this.versionedCompositionList[objectId];

			if (versionedComposition == null) {
				throw new ApplicationException("composition version must exist in EHR context before being modified");
			}

			ICompositionBuilder compositionBuilder = this.contributionBuilder.ModifyComposition(templateId, precedingVersionUid);

            versionedComposition.AddCompositionBuilder(compositionBuilder);
			
			return compositionBuilder;
		}

		/// <summary>
		/// Lazy Load composition from the EHR Server only if required. 
		/// </summary>
		/// <param name="objectId"></param>
		/// <returns></returns>
		public ICompositionBuilder ModifyComposition(HierObjectId objectId) {
			if (!this.versionedCompositionList.Contains(objectId)) {
				//get the composition versions from EHR Server so that only latest version is required for modification.
				this.RetrieveComposition(objectId, "latest_trunk_version");
			}

			VersionedComposition versionedComposition = this.versionedCompositionList[objectId];
			IVersion compositionVersion = versionedComposition.LatestTrunkVersion();

			ICompositionBuilder compositionBuilder = this.ModifyComposition(compositionVersion);

			return compositionBuilder;
		}

		/// <summary>
		/// Creates a composition builder using a preceding version retrieved from the EHR Server,
		/// that will be associated with the EHR context of a contribution on Commit.
		/// Need an option to not retrieve latest version's data, but to simply set the precedingVersionId.
		/// </summary>
		/// <param name="objectId"></param>
		/// <param name="templateId"></param>
		/// <param name="populateComposition"></param>
		/// <returns></returns>
		public ICompositionBuilder ModifyComposition(HierObjectId objectId, string templateId, bool populateComposition) {
			//get the composition versions from EHR Server
			this.RetrieveComposition(objectId, "latest_trunk_version");

             VersionedComposition versionedComposition = this.versionedCompositionList[objectId];
             IVersion compositionVersion = versionedComposition.LatestTrunkVersion();

            ICompositionBuilder compositionBuilder;

            if (populateComposition) {
                compositionBuilder = ModifyComposition(compositionVersion, templateId);
            } else {
                compositionBuilder = ModifyComposition(compositionVersion.Uid, templateId);
            }

			return compositionBuilder;
		}
		
		/// <summary>
		/// Modify composition from a given Composition,
		/// creating a composition builder using a preceding version,
		/// will associate the in-memory Composition with the EHR context of a contribution on Commit.
		/// </summary>
		/// <param name="precedingVersionUid"></param>
		/// <param name="templateId"></param>
		/// <param name="composition"></param>
		/// <returns></returns>
		public ICompositionBuilder ModifyComposition(ObjectVersionId precedingVersionUid, string templateId, Composition composition) {
			HierObjectId compositionId = new HierObjectId(precedingVersionUid.ObjectId.Value);

			VersionedComposition versionedComposition = this.versionedCompositionList[compositionId];

			ICompositionBuilder compositionBuilder = this.contributionBuilder.ModifyComposition(templateId, precedingVersionUid, composition);

			if (versionedComposition == null) {
				this.AddNewVersionComposition(compositionBuilder);
				versionedComposition = this.versionedCompositionList[compositionId];
			}
			else {
				versionedComposition.AddCompositionBuilder(compositionBuilder);
			}

			return compositionBuilder;
		}

		/// <summary>
		/// Both ids are checked before the HierObjectId is built from the object part. The method
		/// then behaves like the three-argument overload, but without a template id.
		/// </summary>
		public ICompositionBuilder ModifyComposition(ObjectVersionId precedingVersionUid, Composition composition) {
			Check.Require(precedingVersionUid != null, "precedingVersionUid must not be null or empty");
			Check.Require(precedingVersionUid.ObjectId != null, "precedingVersionUid ObjectId must not be null or empty");

			ICompositionBuilder compositionBuilder = this.contributionBuilder.ModifyComposition(precedingVersionUid, composition);

			HierObjectId objectId = new HierObjectId(precedingVersionUid.ObjectId.Value);

			VersionedComposition versionedComposition = this.versionedCompositionList[objectId];

			if (versionedComposition == null) {
				this.AddNewVersionComposition(compositionBuilder);
				versionedComposition = this.versionedCompositionList[objectId];
			}
			else {
				versionedComposition.AddCompositionBuilder(compositionBuilder);
			}

			return compositionBuilder;
		}

		/// <summary>
		/// Refetches the latest trunk version, then has the builder record a deletion of that
		/// version's uid and attaches the resulting builder to the local entry.
		/// </summary>
		public ICompositionBuilder DeleteComposition(HierObjectId objectId) {
			//get the composition versions from EHR Server
			this.RetrieveComposition(objectId, "latest_trunk_version");

			VersionedComposition versionedComposition = this.VersionedCompositions[objectId];

			if(versionedComposition == null) {
				throw new ApplicationException("versioned composition must exist in EHR context before being modified");
			}

			//Get the latest version of the composition that is to be deleted
			IVersion compositionVersion = versionedComposition.LatestTrunkVersion();

			//Delete that version
			ICompositionBuilder compositionBuilder = this.contributionBuilder.DeleteComposition(compositionVersion.Uid);

			versionedComposition.AddCompositionBuilder(compositionBuilder);

			return compositionBuilder;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// The entry must be present locally; the builder's pending change is undone first, then
		/// the list is told the composition was reverted.
		/// </summary>
		public void RevertComposition(HierObjectId objectId) {
			Check.Require(this.VersionedCompositions.Contains(objectId), "versioned composition must exist in EHR context");

			this.contributionBuilder.RevertComposition(objectId);

			this.versionedCompositionList.CompositionReverted(objectId, this.bindable);
		}

		#endregion

		#endregion

        #region Query

        #region Public Methods

        /// <summary>
        /// Runs the named query and merges the versions it returns into the composition list. It
        /// returns the owner ids collected by AddVersionResultSet. Nothing is stored in ResultSets,
        /// although the check requires that no result set is already stored under this query id.
        /// </summary>
        public List<string> ExecuteAndRetrieveVersionResultSet(string queryId) {
            Check.Require(!this.ResultSets.Contains(queryId), "EHR context must not contain result set for query ID: " + queryId);

			IResultSet resultSet = this.ExecuteAndRetrieveQuery(queryId);

			VersionResultSet versionResultSet = new VersionResultSet(queryId, resultSet);

            return this.AddVersionResultSet(versionResultSet);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Rejects queries without an ehr_id predicate and queries whose EhrUid differs from this
        /// context's EHR, then executes the query on the session's server.
        /// </summary>
        private IResultSet ExecuteAndRetrieveQuery(string queryId) {
			Query query = this.queryDictionary[queryId];

			if(query != null) {
				if(!query.HasEhrIdPredicate()) {
					throw new ApplicationException("If you are executing a population query, you need to set the current EHR to null by UseEhr(null). Otherwise, ehr_id predicate must be provided in the non-population query: " + queryId);
				}

				if (query.EhrUid != this.EhrIdValue) {
					throw new ApplicationException("The query EHR ehr_id must be same as the current EHR ehr_id.");
				}

				return query.ExecuteAndRetrieve(this.Session.EhrServer, this.sessionId);
			}
			else {
				throw new ArgumentOutOfRangeException("Query ID", "The specified Query ID was not found in the VEHR Query dictionary");
			}
		}
		#endregion


		#endregion

		#region Composition Version and Versioned Composition

        #region Public Methods

        /// <summary>
        /// Fetches by version uid and returns the first version the server sent back, after merging
        /// it into the list.
        /// </summary>
        [Obsolete("Use RetrieveComposition(ObjectVersionId)")]
        public IVersion RetrieveAndAddCompositionVersion(string versionUid) {
			Check.Require((versionUid != null && versionUid.Length > 0), "versionUid must not be null or empty.");

            XVersionedObject<Composition> versionedComposition = this.EhrServer.GetComposition(this.sessionId, new ObjectVersionId(versionUid), false);

			if(versionedComposition == null) {
				throw new ApplicationException("versionedComposition must not be null");
			}

            List<Version<Composition>> versions = this.AddVersionedComposition(versionedComposition);
            
			IVersion compositionVersion = versions[0];

			return compositionVersion;
		}

		/// <summary>
		/// With more than one version in the extract the last one is returned, otherwise the first;
		/// for a single-version extract both give the same version.
		/// </summary>
		public IVersion RetrieveCompositionVersion(HierObjectId objectId, string versionTime) {
			Check.Require(objectId != null, "uid must not be null");
			Check.Require(!String.IsNullOrEmpty(versionTime), "versionTime must not be null or empty.");

			XVersionedObject<Composition> versionedObject = this.RetrieveComposition(objectId, versionTime);

			IVersion version = null;
			if (versionedObject.ExtractVersionCount > 1) {
				version = versionedObject.Versions.Last;
			}
			else {
				version = versionedObject.Versions.First;
			}

			return version;
		}

		/// <summary>
		/// The version time is passed through to the server as given (this class uses
		/// "latest_trunk_version"). The result is merged into the local list before it is returned.
		/// </summary>
		public XVersionedObject<Composition> RetrieveComposition(HierObjectId compositionId, string versionTime) {
			Check.Require(compositionId != null, "uid must not be null");
			Check.Require(!String.IsNullOrEmpty(versionTime), "versionTime must not be null or empty.");

            XVersionedObject<Composition> versionedComposition = this.EhrServer.GetComposition(this.sessionId, compositionId, versionTime, false);
            
			this.AddVersionedComposition(versionedComposition);

			return versionedComposition;
		}

		/// <summary>
		/// Fetches the versioned composition containing this version uid and merges it into the
		/// list.
		/// </summary>
		public XVersionedObject<Composition> RetrieveComposition(ObjectVersionId versionUid) {
			Check.Require(versionUid != null, "uid must not be null");

            XVersionedObject<Composition> versionedComposition = this.EhrServer.GetComposition(this.sessionId, versionUid, false);

			this.AddVersionedComposition(versionedComposition);

			return versionedComposition;
		}

		/// <summary>
		/// Each returned object is merged in turn, so each one has to meet
		/// AddVersionedComposition's owner and non-empty checks.
		/// </summary>
		public XVersionedObject<Composition>[] RetrieveCompositions(HierObjectId[] compositionIds, bool allVersions) {
			Check.Require(compositionIds != null, "objectIds must not be null");

			XVersionedObject<Composition>[] versionedObjects = this.EhrServer.GetCompositions(this.sessionId, compositionIds, allVersions);
			foreach (XVersionedObject<Composition> versionedComposition in versionedObjects) {
				this.AddVersionedComposition(versionedComposition);
			}

			return versionedObjects;
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Walks the versions in order and switches entry only when the owner id changes. An owner
		/// id is added to the returned list on each switch, so the owners A, A, B, A give A, B, A.
		/// After each insert, a pending builder must still descend from the latest trunk version,
		/// otherwise this throws.
		/// </summary>
		public List<string> AddVersionResultSet(VersionResultSet versionResultSet) {
			VersionedComposition versionedComposition = null;

			List<string> list = new List<string>();
		
            if (versionResultSet.Count > 0) {
				foreach (IVersion version in versionResultSet) {
					if (versionedComposition == null || !versionedComposition.Uid.Equals(version.OwnerId)) {
						int index = this.versionedCompositionList.Find(version.OwnerId);
						if (index < 0) {
							// Unknown owners get a fresh entry carrying only the uid; unlike
							// AddVersionedComposition, no creation time, owner or version count is
							// copied.
							versionedComposition = this.versionedCompositionList.AddNew(this.bindable);
							versionedComposition.Uid = version.OwnerId;
						}
						else {
							versionedComposition = this.versionedCompositionList[index];
						}

						list.Add(version.OwnerId.Value);
					}

					versionedComposition.InsertVersion(version);

					if (versionedComposition.HasCompositionBuilder && versionedComposition.CompositionBuilder.Version.PrecedingVersionUid != versionedComposition.LatestTrunkVersion().Uid) {
						throw new ApplicationException("The current EHR's CompositionBuilder contains an in-memory composition version not derived from the latest version. This is an invalid state.");
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Add the versioned composition to the EHR context.
		/// </summary>
		/// <param name="versionedComposition"></param>
		public List<Version<Composition>> AddVersionedComposition(XVersionedObject<Composition> versionedComposition) {
			Check.Require(versionedComposition != null, "versionedComposition must not be null");
			Check.Require(versionedComposition.OwnerId.Id == this.ehrId, "versionedComposition owner ID must be current EHR");
			Check.Require(versionedComposition.Versions.Count > 0, "versionedComposition versions must not be empty");

			VersionedComposition versionedCompositionContext = null;

			int index = this.versionedCompositionList.Find(versionedComposition.Uid);
			if(index < 0) {
				versionedCompositionContext = this.versionedCompositionList.AddNew(this.bindable);
				versionedCompositionContext.Uid = versionedComposition.Uid;
			}
			else {
				versionedCompositionContext = this.versionedCompositionList[index];
			}

			versionedCompositionContext.TimeCreated = versionedComposition.TimeCreated;
			versionedCompositionContext.OwnerId = versionedComposition.OwnerId;
			versionedCompositionContext.VersionCount = versionedComposition.TotalVersionCount;

			List<Version<Composition>> versions = new List<Version<Composition>>();

			foreach (OriginalVersion<Composition> compositionVersion in versionedComposition.Versions) {
				versionedCompositionContext.InsertVersion(compositionVersion);

				if (versionedCompositionContext.HasCompositionBuilder && versionedCompositionContext.CompositionBuilder.Version.PrecedingVersionUid != versionedCompositionContext.LatestTrunkVersion().Uid) {
					throw new InvalidOperationException("The current EHR's CompositionBuilder contains an in-memory composition version not derived from the latest version. This is an invalid state.");
				}

				versions.Add(compositionVersion);

			}

			return versions;
		}

		#endregion

		#endregion

		#region ResultSet

		/// <summary>
		/// Created empty on first read, which also covers a context that has been deserialized.
		/// </summary>
		public ResultSetList ResultSets {
			get {
				if (this.resultSets == null) {
					this.resultSets = new ResultSetList();
				}

				return this.resultSets;
			}
		}

		/// <summary>
		/// Fetches results of an already executed query through the query object and wraps them in
		/// a result table; nothing is stored. The tracer is disposed in finally so it closes even
		/// when retrieval throws.
		/// </summary>
		public EhrGateApi.IResultSet RetrieveResultSet(string queryId, int maximumToRetrieve) {
			RaldaRo queryTracer = new RaldaRo("RetrieveResultSet");
			try {
				Query query = this.queryDictionary[queryId];

				IResultSet resultSet = query.RetrieveResults(this.Session.EhrServer, this.sessionId, maximumToRetrieve);

				return ResultsTableFactory.CreateResultSet(queryId, resultSet);
			}
			finally {
				queryTracer.Dispose();
			}
		}

		/// <summary>
		/// Checks for an existing result set before running the query, so a refused replacement
		/// costs no server call. SetResultSet repeats the check when storing the table.
		/// </summary>
		public EhrGateApi.IResultSet ExecuteAndRetrieveResultSet(string queryId, string resultSetId, bool replaceExisting) {
			Check.Require (!string.IsNullOrEmpty (queryId), "queryId must not be null or empty");
			Check.Require (!string.IsNullOrEmpty (resultSetId), "resultSetId must not be null or empty");

			if (!replaceExisting && this.ResultSets.Contains(resultSetId)) {
				throw new Exception(resultSetId + " result set already exist and can not be replaced");
			}

			Query query = this.queryDictionary[queryId];

			if(query != null) {
				if(!query.HasEhrIdPredicate()) {
					throw new ApplicationException("If you are executing a population query, you need to set the current EHR to null by UseEhr(null). Otherwise, ehr_id predicate must be provided in the non-population query: " + queryId);
				}

				if (query.EhrUid != this.EhrIdValue) {
					throw new ApplicationException("The query EHR ehr_id must be same as the current EHR ehr_id.");
				}

				IResultSet resultSet = query.ExecuteAndRetrieve(this.Session.EhrServer, this.sessionId);

				EhrGateApi.IResultSet table = ResultsTableFactory.CreateResultSet(queryId, resultSet);

				this.SetResultSet(resultSetId, table, replaceExisting);

				return table;
			}
			else {
				throw new ArgumentOutOfRangeException("Query ID", "The specified Query ID was not found in the VEHR Query dictionary");
			}
		}

		/// <summary>
		/// Uses the retrieve path with the class row limit instead of running the query again, then
		/// stores the result under resultSetId.
		/// </summary>
		public EhrGateApi.IResultSet RetrieveAndSetResultSet(string queryId, string resultSetId, bool replaceExisting) {
			Check.Require (!string.IsNullOrEmpty (queryId), "queryId must not be null or empty");
			Check.Require (!string.IsNullOrEmpty (resultSetId), "resultSetId must not be null or empty");

			if (!replaceExisting && this.ResultSets.Contains(resultSetId)) {
				throw new Exception(resultSetId + " result set already exist and can not be replaced");
			}

			EhrGateApi.IResultSet retrievedResultSet = this.RetrieveResultSet(queryId, maxToRetrieve);
			
			ResultsTable resultSet = retrievedResultSet as ResultsTable;

			this.SetResultSet(resultSetId, resultSet, replaceExisting);

			return resultSet;
		}

		/// <summary>
		/// Runs the query like ExecuteAndRetrieveResultSet, but stores and returns a view over the
		/// table built from the item paths and mappings.
		/// </summary>
		public EhrGateApi.IResultSet ExecuteAndRetrieveView(string queryId, string resultSetId, string[] itemPaths, string[] mappings, bool replaceExisting) {
			Check.Require (!string.IsNullOrEmpty (queryId), "queryId must not be null or empty");
			Check.Require (!string.IsNullOrEmpty (resultSetId), "resultSetId must not be null or empty");

			if(!replaceExisting && this.ResultSets.Contains(resultSetId)) {
				throw new Exception(resultSetId + " result set already exist and can not be replaced");
			}

			Query query = this.queryDictionary[queryId];

			if(query != null) {
				if(!query.HasEhrIdPredicate()) {
					throw new ApplicationException("If you are executing a population query, you need to set the current EHR to null by UseEhr(null). Otherwise, ehr_id predicate must be provided in the non-population query: " + queryId);
				}

				if (query.EhrUid != this.EhrIdValue) {
					throw new ApplicationException("The query EHR ehr_id must be same as the current EHR ehr_id.");
				}

				IResultSet resultSet = query.ExecuteAndRetrieve(this.Session.EhrServer, this.sessionId);
				
				EhrGateApi.IResultSet table = ResultsTableFactory.CreateResultSet(queryId, resultSet);

				ResultsTableView view = new ResultsTableView(configSource, table, resultSetId, itemPaths, mappings);

				this.SetResultSet(resultSetId, view, replaceExisting);

				return view;
			}
			else {
				throw new ArgumentOutOfRangeException("Query ID", "The specified Query ID was not found in the VEHR Query dictionary");
			}
		}

		/// <summary>
		/// Get compositions with object references in the list.
		/// </summary>
		/// <param name="items"></param>
		/// <returns></returns>
		public Composition[] GetCompositions(IEnumerable<ObjectRef> items) {
			Check.Require(items != null, "items must not be null");

			string compositionType = OpenEhrFactory.GetRmTypeName(typeof(Composition));

			List<HierObjectId> ids = new List<HierObjectId>();

			bool exists = true;

			foreach (ObjectRef item in items) {
				if (item.Type != compositionType) {
					throw new ApplicationException("item Type must have value of " + compositionType);
				}

				HierObjectId id = item.Id as HierObjectId;
				if(id == null) {
					throw new ApplicationException("item Id must be of type HierObjectId");
				}

				if (!this.VersionedCompositions.Contains(id)) {
					exists = false;
				}

				ids.Add(id);
			}

			List<Composition> compositions = new List<Composition>();

			if (!exists) {
				XVersionedObject<Composition>[] versionedCompositions = this.RetrieveCompositions(ids.ToArray(), false);
				foreach (XVersionedObject<Composition> versionedComposition in versionedCompositions) {
					compositions.Add(versionedComposition.Versions.Last.Data);
				}
			}
			else {
				foreach(HierObjectId id in ids) {
					VersionedComposition versionedComposition = this.VersionedCompositions[id];
					compositions.Add(versionedComposition.LatestVersion().Data);
				}
			}

			return compositions.ToArray();
		}

		/// <summary>
		/// Always replaces an existing set with the same id; a single criteria string is wrapped
		/// into an array by the private overload.
		/// </summary>
		public EhrGateApi.IResultSet GetCandidateCompositions(string resultSetId, List<string> compositionPaths, ArchetypeId compositionArchetypeId, string compositionCriteria) {
			Check.Require(!string.IsNullOrEmpty (resultSetId), "resultSetId must not be null or empty");

			IResultSet resultSet = this.GetCandidateCompositions(compositionPaths, compositionArchetypeId, compositionCriteria);

			EhrGateApi.IResultSet table = ResultsTableFactory.CreateResultSet(resultSetId, resultSet);

			this.SetResultSet(resultSetId, table, true);

			return table;
		}

		/// <summary>
		/// Array form of the criteria; the result also always replaces an existing set.
		/// </summary>
		public EhrGateApi.IResultSet GetCandidateCompositions(string resultSetId, List<string> compositionPaths, ArchetypeId compositionArchetypeId, string[] compositionCriteria) {
			Check.Require(!string.IsNullOrEmpty (resultSetId), "resultSetId must not be null or empty");

			IResultSet resultSet = this.GetCandidateCompositions(compositionPaths, compositionArchetypeId, compositionCriteria);

			EhrGateApi.IResultSet table = ResultsTableFactory.CreateResultSet(resultSetId, resultSet);

			this.SetResultSet(resultSetId, table, true);

			return table;
		}

		/// <summary>
		/// A null or empty criteria string becomes a null array rather than an array holding one
		/// empty entry.
		/// </summary>
		private IResultSet GetCandidateCompositions(List<string> compositionPaths, ArchetypeId compositionArchetypeId, string compositionCriteria) {
			Check.Require(compositionPaths != null, "compositionPaths must not be null");

			string[] criteria = null;
			if(!string.IsNullOrEmpty(compositionCriteria)) {
				criteria = new string[] {compositionCriteria};
			}

			IResultSet resultSet = this.Session.EhrServer.GetCandidateCompositions(this.sessionId, this.ehrId, compositionPaths.ToArray(), compositionArchetypeId, criteria);

			return resultSet;
		}

		private IResultSet GetCandidateCompositions(List<string> compositionPaths, ArchetypeId compositionArchetypeId, string[] compositionCriteria) {
			Check.Require(compositionPaths != null, "compositionPaths must not be null");

			IResultSet resultSet = this.Session.EhrServer.GetCandidateCompositions(this.sessionId, this.ehrId, compositionPaths.ToArray(), compositionArchetypeId, compositionCriteria);

			return resultSet;
		}

		/// <summary>
		/// Throws when the id exists and replacement is not allowed; otherwise any old set is
		/// removed before adding, so at most one set is kept per id.
		/// </summary>
		private void SetResultSet(string resultSetId, EhrGateApi.IResultSet resultSet, bool replaceExisting) {
			bool exists = this.ResultSets.Contains(resultSetId);

			if (!replaceExisting) {
				if (exists) {
					throw new Exception(resultSetId + " result set already exist and can not be replaced");
				}
			}

			if (exists) {
				this.ResultSets.Remove(resultSetId);
			}

			this.ResultSets.Add(resultSet);
		}

		#endregion 

		#region Locatable

		/// <summary>
		/// Returns the uid of an item in a committed composition, or the virtual path of the item based on committed composition.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		internal DvEhrUri UriOfItem(Locatable item) {
			Check.Require(item != null);

			Composition composition = item as Composition;
			if(composition == null) {
				composition = this.CompositionOfItem(item);
			}

			ObjectVersionId versionId = composition.Uid as ObjectVersionId;
			if(versionId == null) {
				IVersion version = this.VersionOfComposition(composition);
				versionId = version.Uid;
			}

			//Create a path based on composition parentage
			string path = composition.PathOfItem(item);

			//Build the Uri with "ehr://<ehr id>@<system id>/<version uid><path of item>"
			string itemUri = "ehr://" + this.ehrId + "@" + versionId.CreatingSystemId.Value.ToLower() + "/" + versionId.Value;

			if(path != "/") {
				itemUri += path;
			}

			DvEhrUri uri = new DvEhrUri(itemUri);

			return uri;
		}

		/// <summary>
		/// Returns the uid of an item in a committed composition, or the virtual path of the item based on committed composition.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		internal DvEhrUri UriOfItem(Locatable item, string versionTime) {
			Check.Require(item != null);

			Composition composition = item as Composition;
			if (composition == null) {
				composition = this.CompositionOfItem(item);
			}

			ObjectVersionId versionId = composition.Uid as ObjectVersionId;
			if (versionId == null) {
				IVersion version = this.VersionOfComposition(composition);
				versionId = version.Uid;
			}

			//Create a path based on composition parentage
			string path = composition.PathOfItem(item);

			//Build the Uri with "ehr://<ehr id>@<system id>/<versioned object uid>@<version time><path of item>"
			string itemUri = "ehr://" + this.ehrId + "@" + versionId.CreatingSystemId.Value + "/" + versionId.ObjectId.Value + "@" + versionTime;

			if (path != "/") {
				itemUri += path;
			}

			DvEhrUri uri = new DvEhrUri(itemUri);

			return uri;
		}

		/// <summary>
		/// Resolves the composition and version as UriOfItem does. With versionSpecific false the
		/// reference points at the versioned object, built from the object part of the version id,
		/// instead of that exact version.
		/// </summary>
		internal ObjectRef ObjectRefOfItem(Locatable item, bool versionSpecific) {
			Check.Require(item != null);

			string rmTypeName = item.GetRmTypeName();

			Composition composition = item as Composition;
			if (composition == null) {
				composition = this.CompositionOfItem(item);
			}

			ObjectVersionId versionId = composition.Uid as ObjectVersionId;
			if (versionId == null) {
				IVersion version = this.VersionOfComposition(composition);
				versionId = version.Uid;
			}

			//Create a path based on composition parentage
			string path = composition.PathOfItem(item);

			UidBasedId itemId = versionId;
			if (!versionSpecific) {
				itemId = new HierObjectId(versionId.ObjectId.Value);
			}

			LocatableRef locatableRef = new LocatableRef(itemId, versionId.CreatingSystemId.Value, rmTypeName, path);

			return locatableRef;
		}

		private Composition CompositionOfItem(Pathable item) {
			// Climbs parents until an object whose runtime type is exactly Composition, so a
			// subclass of Composition is passed over.
			for (; item != null && item.GetType() != typeof(Composition); item = item.Parent);

			if (item == null) {
				throw new InvalidOperationException("The parent of the item must not be null.");
			}

			return item as Composition;
		}

		/// <summary>
		/// Linear search over the list for an entry whose latest trunk version is exactly an
		/// OriginalVersion&lt;Composition&gt; holding this composition; throws if none matches.
		/// </summary>
		private IVersion VersionOfComposition(Composition composition) {
			Check.Require(composition != null);

			for (int i = 0; i < this.versionedCompositionList.Count; i++) {
				VersionedComposition versionedComposition = this.versionedCompositionList[i];
				Version<Composition> version = versionedComposition.LatestTrunkVersion() as Version<Composition>;

				if (version != null && version.GetType() == typeof(OriginalVersion<Composition>) && version.Data == composition) {
					return version;
				}
			}

			throw new InvalidOperationException((@"Version not found for a composition: " + composition.ArchetypeNodeId + ", '" + composition.Name.Value + "'"));
		}
		#endregion

		#region Extract
		public Extract EhrExtract {
			get {
				return this.ehrExtract;
			}
		}

		/// <summary>
		/// Create a default EHR Extract based on the current state of the VEHR.
		/// This extract does not need to be populated.
		/// </summary>
		/// <remarks>Creates an default extract that contains all the recordable
		/// elements that are currently in the VEHR including Party, Ehr, VersionedComposition,
		/// and Directory information (if present).</remarks>
		/// <returns></returns>
		public Extract CreateExtract(PartyIdentified subject) {
			Check.Require(this.ehrExtract == null, "ehrExtract must be null");

			this.ehrExtract = ExtractFactory.Create().CreateDefaultEhrExtract(this.systemId, this.ehrId, subject);

			return this.ehrExtract;
		}

		/// <summary>
		/// A query id unknown to QueryManager gets a new Query with no EhrUid set. A known id is
		/// obtained from QueryManager.CreateQuery and bound to this EHR. Dictionary.Add throws
		/// ArgumentException if the id was already added to this context.
		/// </summary>
		public void CreateQuery(string queryId) {
			Query query;
			
			// Check to see if the Query ID has previously been used.
			if (!QueryManager.Instance.HasQuery(queryId))
			{
				// create a new query
				query = new Query(queryId);
			}
			else
			{
				// retrieve the existing query if the VEHR creator doesn't need to worry about the query.
				query = QueryManager.Instance.CreateQuery(queryId);
				query.EhrUid = this.EhrIdValue;
			}

			this.queryDictionary.Add(queryId, query);
		}

		#endregion

		#region Contribution

		/// <summary>
		/// Needs both the builder and an open contribution inside it.
		/// </summary>
		public bool HasContribution {
			get {
				return contributionBuilder != null && contributionBuilder.HasContribution;
			}
		}

		/// <summary>
		/// Requires an open contribution; returns the builder's list of composition ids.
		/// </summary>
		public TalroTor.OpenEhrV1.Support.Assumed.List<HierObjectId> ContributionCompositions {
			get {
				Check.Require(this.HasContribution, "EHR must have contribution");

				return this.contributionBuilder.Compositions;
			}
		}

		#endregion

		#region Query

		/// <summary>
		/// Same ehr_id checks as the other query methods, then executes the query and returns the
		/// row count the query reports.
		/// </summary>
		public int ExecuteQuery(string queryId) {
			Query query = this.queryDictionary[queryId];

			if(query != null) {
				if(!query.HasEhrIdPredicate()) {
					throw new ApplicationException("If you are executing a population query, you need to set the current EHR to null by UseEhr(null). Otherwise, ehr_id predicate must be provided in the non-population query: " + queryId);
				}

				if (query.EhrUid != this.EhrIdValue) {
					throw new ApplicationException("The query EHR ehr_id must be same as the current EHR ehr_id.");
				}

				int rows = query.Execute(this.Session.EhrServer, this.sessionId);
				return rows;
			}
			else {
				throw new ArgumentOutOfRangeException("Query ID", "The specified Query ID was not found in the VEHR Query dictionary");
			}
		}

		/// <summary>
		/// Requires an extract to exist; clearing it allows CreateExtract again.
		/// </summary>
		public void DisposeExtract() {
			Check.Require(this.ehrExtract != null, "ehrExtract must not be null");
			this.ehrExtract = null;
		}

		#endregion

		#region Original Content

		/// <summary>
		/// Passes the version uid to the server and returns its result unchanged.
		/// </summary>
		public DvEncapsulated RetrieveOriginalContent(ObjectVersionId compositionUid) {
			DvEncapsulated encapsulated = null;

			encapsulated = this.Session.EhrServer.GetOriginalContent(this.sessionId, compositionUid);

			return encapsulated;
		}

		#endregion

        #region Public Methods

        #region IDisposable Members

		/// <summary>
		/// Only empties the composition list and result sets; queries, builder, extract and
		/// directory are left as they are.
		/// </summary>
		public void Dispose() {
			if (this.versionedCompositionList != null) {
				this.versionedCompositionList.Clear();
			}

			if (this.resultSets != null && this.resultSets.Count > 0) {
				this.resultSets.Clear();
			}
		}

		#endregion

		#endregion

		#region Query

		internal bool HasQuery(string queryId) {
			return this.queryDictionary.ContainsKey(queryId);

		}

		/// <summary>
		/// The method to override .NET default generated Query and use user's query. This method is to set up query statement only.
		/// </summary>
		/// <param name="queryId">The Id of query. VEHR implementor should use this value to map what query to use.</param>
		/// <param name="statement">The query statement.</param>
		/// 
		internal void SetQueryStatement(string queryId, string statement) {
			Query query = this.queryDictionary[queryId];

			if (query != null) {
				query.QueryStatement = statement;
			}
			else {
				throw new ArgumentOutOfRangeException("Query ID", "The specified Query ID was not found in the VEHR Query dictionary");
			}
		}

		/// <summary>
		/// Add a query parameter
		/// </summary>
		/// <param name="queryId"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		internal void SetQueryParameter(string queryId, string name, string value) {
			Check.Require (!string.IsNullOrEmpty(queryId), "QueryId must not be null or empty in SetQueryParameter function.");
			Check.Require(!string.IsNullOrEmpty(name), "Query parameter name must not be null or empty in SetQueryParameter function.");
			Check.Require(!string.IsNullOrEmpty(value), "Query value must not be null or empty in SetQueryParameter function.");
			Check.Require(this.queryDictionary.ContainsKey(queryId), "The query id must be associated with an existing query.");

			QueryParameter queryParameter = new QueryParameter(name, value);	    
            
			Query query = this.queryDictionary[queryId];

			query.AddParameter(queryParameter);
		}

		#endregion

		/// <summary>
		/// Goes straight to the server by query id rather than through the query dictionary; the
		/// tracer is disposed in finally.
		/// </summary>
		internal IResultSet RetrieveResults(string queryId, int maxToRetrieve) {
			RaldaRo queryTracer = new RaldaRo("RetrieveResults");
			try 
			{
				IResultSet resultSet;

				resultSet = this.Session.EhrServer.RetreiveResults(this.sessionId, queryId, maxToRetrieve);
				
				return resultSet;
			}
			finally 
			{
				queryTracer.Dispose();
			}
		}

		internal void SetQueryMaximumResults(string queryId, int n) {
			throw new Exception("The method or operation is not implemented.");
		}

		#region VersionedFolder / Directory

		/// <summary>
		/// Check if an Ehr directory exists
		/// </summary>
		/// <returns></returns>
		/// <remarks>"Ehr." refers to the element directory of the virtual Ehr.</remarks>
		public bool HasDirectory() {
			return this.directory != null || this.ehr.Directory != null;
		}

		/// <summary>
		/// Get the directory for the current EHR.
		/// </summary>
		/// <returns></returns>
		/// <remarks>In the case the current EHR does not have a directory, 
		/// CreateDirectory must be called to creat an directory for 
		/// the current EHR.</remarks>
		public VersionedFolder GetDirectory() {
			Check.Require(this.ehr.Directory != null, "ehr.Directory must not be null");

			//if the directory is not in context, run an rmi call to retrieve it
			if(this.directory == null) {
				XVersionedObject<Folder> versionedObject = this.EhrServer.GetDirectory(this.sessionId, (HierObjectId)this.ehr.Directory.Id, "latest_trunk_version");
				this.directory = new ContextVersionedFolder(versionedObject);
			}

			return this.directory;
		}

		/// <summary>
		/// Create a Directory for the current EHR.
		/// </summary>
		/// <param name="archetypeId"></param>
		/// <remarks>In the case the current EHR already has an directory, 
		/// GetDirectory must be called to modify the directory in the current EHR.</remarks>
		public IDirectoryBuilder CreateDirectory(ArchetypeId archetypeId) {
			Check.Require(this.HasContribution, "Contribution context must exist");
			Check.Require(!this.HasDirectory(), "Directory must not exist");

			this.ContributionBuilder.CreateDirectory(archetypeId);
			IDirectoryBuilder directoryBuilder = this.ContributionBuilder.DirectoryContext;

			this.directory = ContextVersionedFolder.Create(this.systemId.Value, this.ehrId, directoryBuilder);

			this.ehr.Directory = this.directory.ObjectRef(this.systemId);
			
			return directoryBuilder;
		}

		/// <summary>
		/// Same as the archetype overload, but starts from a given folder with no preceding
		/// version.
		/// </summary>
		public IDirectoryBuilder CreateDirectory(Folder folder) {
			Check.Require(this.HasContribution, "Contribution context must exist");
			Check.Require(!this.HasDirectory(), "Directory must not exist");

			this.ContributionBuilder.CreateDirectory(null, folder);
			IDirectoryBuilder directoryBuilder = this.ContributionBuilder.DirectoryContext;

			this.directory = ContextVersionedFolder.Create(this.systemId.Value, this.ehrId, directoryBuilder);

			this.ehr.Directory = this.directory.ObjectRef(this.systemId);

			return directoryBuilder;
		}

		/// <summary>
		/// Requires an open contribution that already carries a directory builder.
		/// </summary>
		public IDirectoryBuilder GetDirectoryContext() {
			Check.Require(this.HasDirectoryContext(), "Directory context must exist");

			IDirectoryBuilder directoryBuilder = this.ContributionBuilder.DirectoryContext;
			
			return directoryBuilder;
		}

		public bool HasDirectoryContext() {
			if(this.HasContribution && this.ContributionBuilder.DirectoryContext != null) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Needs an existing directory and no pending directory edit. The builder is attached to
		/// the directory field, so GetDirectory or CreateDirectory must have loaded it first.
		/// </summary>
		public IDirectoryBuilder ModifyDirectory(ObjectVersionId precedingVersionUid, Folder directory) {
			Check.Require(this.HasContribution, "Contribution context must exist");
			Check.Require(this.HasDirectory(), "Directory must exist");
			Check.Require(!this.HasDirectoryContext(), "Directory context must not exist");
			
			this.ContributionBuilder.CreateDirectory(precedingVersionUid, directory);
			IDirectoryBuilder directoryBuilder = this.ContributionBuilder.DirectoryContext;
			
			this.directory.AddDirectoryBuilder(directoryBuilder);

			return directoryBuilder;
		}
		#endregion

		#region VersionedEhrStatus


		/// <summary>
		/// Needs an open contribution. The EhrStatus getter loads the status if needed before the
		/// builder is attached, so the status and the builder stay paired until commit or rollback.
		/// </summary>
		internal IEhrStatusBuilder UpdateEhrStatus(ObjectVersionId precedingVersionUid, AuditChangeType changeType, EhrStatus ehrStatus) {
			Check.Require(this.HasContribution, "Contribution context must exist.");
			Check.Require(precedingVersionUid != null, "precedingVersionUid must not be null.");

			IEhrStatusBuilder ehrStatusBuilder = this.ContributionBuilder.UpdateEhrStatus(precedingVersionUid, changeType, ehrStatus);

			(this.EhrStatus as ContextVersionedEhrStatus).AddEhrStatusBuilder(ehrStatusBuilder);

			return ehrStatusBuilder;
		}

		/// <summary>
		/// Requires HasEhrStatusBuilder; returns the builder's status context.
		/// </summary>
		internal IEhrStatusBuilder GetEhrStatusBuilder() {
			Check.Require(this.HasEhrStatusBuilder(), "Contribution does not contain an EhrStatusBuilder.");

			IEhrStatusBuilder ehrStatusBuilder = this.ContributionBuilder.EhrStatusContext;
			
			return ehrStatusBuilder;
		}

		/// <summary>
		/// False without an open contribution, so the builder property is never read when there is
		/// no contribution.
		/// </summary>
		internal bool HasEhrStatusBuilder() {
			return this.HasContribution && this.ContributionBuilder.EhrStatusContext != null;
		}

		#endregion

	}
}
