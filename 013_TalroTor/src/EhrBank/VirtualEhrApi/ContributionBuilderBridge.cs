/*
 * Adapts the ArchetypedBuilder ContributionBuilder base class to the VirtualEhrApi
 * ContributionBuilder. When the base class asks for a context, this class creates a
 * ContributionContextBridge and an inner builder that shares it. Each composition operation is
 * forwarded to that inner builder and then recorded in the base through AddVersion. The server,
 * repositories, terminology service and validation scheme are created lazily from stored names and
 * the config source, and none of them is serialized. CommitBase sends composition versions, plus
 * any directory and EHR status versions, as one contribution under the context's audit.
 * RollbackBase disposes composition builders as rolled back.
 */
using System;
using System.Linq;
using System.Security.Permissions;

using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Lanrafen.KnowledgeRepositoryClient;
using TalroTor.Common.Caching;
using TalroTor.EhrGate.ArchetypedBuilder;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Composition.Content.Navigation;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Support.Terminology;
using TalroTor.OpenEhrV1.Terminology;
using TalroTor.OpenEhrV1.Validation;
using TalroTor.Terminology;

namespace TalroTor.EhrBank.VirtualEhrApi
{
    [Serializable]
    public class ContributionBuilderBridge : TalroTor.EhrGate.ArchetypedBuilder.ContributionBuilder
    {
        /// <summary>
        /// Set only in CreateContributionContext. Every composition method requires it, so the base
        /// class must have built its context before any of them is called.
        /// </summary>
        ContributionBuilder innerBuilder;

        /// <summary>
        /// The names and settings are kept so the lazy resources below can be recreated after
        /// deserialization.
        /// </summary>
        string ehrServerName;
        string archetypeRepositoryName;
        string templateRepositoryName;
        string terminologyPath;
        CodePhrase language;
        CodePhrase territory;
        IConfigurationSource configSource;

        /// <summary>
        /// These resources are excluded from serialization and rebuilt on first access by their
        /// properties.
        /// </summary>
        [NonSerialized]
        IKnowledgeRepository archetypeRepository;

        [NonSerialized]
        IOpenEhrServer ehrServer;

        [NonSerialized]
        ITerminologyService terminologyService;

        [NonSerialized]
        OptValidationScheme validationScheme;

        /// <summary>
        /// terminologyPath is not checked and is passed to the context bridge as given. The
        /// operational repository, session, system id and EHR id go to the base class.
        /// </summary>
        public ContributionBuilderBridge(IConfigurationSource configSource, string ehrServerName, string sessionId, 
            HierObjectId systemId, HierObjectId ehrId, 
            IKnowledgeRepository operationalRepository,
            string archetypeRepository, string templateRepository, string terminologyPath, CodePhrase language, CodePhrase territory) 
            : base(operationalRepository, sessionId, systemId, ehrId)
        {
            Check.Require(configSource != null, "configSource must not be null or empty");
            Check.Require(!string.IsNullOrEmpty(ehrServerName), "ehrServerName must not be null or empty.");
            Check.Require(!string.IsNullOrEmpty(archetypeRepository), "archetypeRepository must not be null or empty.");
            Check.Require(!string.IsNullOrEmpty(templateRepository), "templateRepository must not be null or empty.");
            Check.Require(language != null, "language must not be null");
            Check.Require(territory != null, "territory must not be null.");

            this.configSource = configSource;
            this.ehrServerName = ehrServerName;
            this.archetypeRepositoryName = archetypeRepository;
            this.templateRepositoryName = templateRepository;
            this.terminologyPath = terminologyPath;
            this.language = language;
            this.territory = territory;
        }

        #region LowerLevelResources

        /// <summary>
        /// The archetype repository is built from the config source and the stored name the first
        /// time it is requested.
        /// </summary>
        protected override IKnowledgeRepository ArchetypeRepository
        {
            get
            {
                if (this.archetypeRepository == null)
                {
                    this.archetypeRepository = KnowledgeRepositoryFactory.CreateKnowledgeRepository(configSource, archetypeRepositoryName);
                }
                return this.archetypeRepository;
            }
        }

        /// <summary>
        /// The bridge opens its own server instance, separate from the one the inner builder
        /// creates from the same name.
        /// </summary>
        protected override IOpenEhrServer EhrServer
        {
            get
            {
                if (this.ehrServer == null)
                {
                    this.ehrServer = EhrServerFactory.Create(ehrServerName);
                }
                return this.ehrServer;
            }
        }

        #endregion

        #region LowerLevelResourceServices

        /// <summary>
        /// Used only when the bridge builds CompositionBuilderVersion objects directly.
        /// </summary>
        ITerminologyService TerminologyService
        {
            get
            {
                if (this.terminologyService == null)
                {
                    this.terminologyService = TalroTor.Terminology.TerminologyServiceFactory.Create(configSource);
                }
                return terminologyService;
            }
        }

        /// <summary>
        /// Loaded from the config source once and reused for every CompositionBuilderVersion this
        /// bridge constructs.
        /// </summary>
        OptValidationScheme ValidationScheme
        {
            get
            {
                if (this.validationScheme == null)
                {
                    this.validationScheme = OptValidationScheme.Create(configSource);
                }
                return this.validationScheme;
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gives the context bridge this object's GetComposition as a delegate, so the context
        /// reads compositions through this bridge's server and session. The inner builder is then
        /// made from the same context, which means both builders register into one shared set of
        /// composition builders.
        /// </summary>
        protected override TalroTor.EhrGate.ArchetypedBuilder.ContributionContext CreateContributionContext()
        {
            ContributionContextBridge contextBridge = new ContributionContextBridge(configSource, systemId, ehrId, 
                archetypeRepositoryName, templateRepositoryName, terminologyPath,
                language, territory, 
                new GetCompositionDelegate(this.GetComposition));
            this.innerBuilder = contextBridge.CreateContributionBuilder(this.ehrServerName, this.sessionId);
            return contextBridge;
        }

        /// <summary>
        /// Typed view of the base context. The as-cast yields null if the base context is not a
        /// ContributionContextBridge.
        /// </summary>
        protected ContributionContextBridge ContributionContext
        {
            get
            {
                return base.ContributionContext as ContributionContextBridge;
            }
        }

        /// <summary>
        /// The committer must already be set on the context's Audit, and that Audit is sent
        /// unchanged with the contribution. The inner builder's Commit is not used; this method
        /// gathers, validates and sends the versions itself.
        /// </summary>
        protected override CommitStatus CommitBase()
        {
            Check.Require(this.ContributionContext.Audit != null, "contribution Context audit must not be null");
            Check.Require(this.ContributionContext.Audit.Committer != null, "contribution Context audit committer must not be null");
            PartyProxy committer = this.ContributionContext.Audit.Committer;

            System.Collections.Generic.List<IVersion> contribution = new System.Collections.Generic.List<IVersion>();
            IVersion version;
            CompositionBuilder compBuilder;

            // Each builder must pass template validation, receives the committer, and has its
            // version validated against the reference model as it is gathered. The first failure
            // throws before the server is contacted.
            foreach (ICompositionBuilder cb in this.ContributionContext.CompositionBuilders)
            {
                if (!cb.Validate())
                {
                    throw new ApplicationException("Template validation error: " + cb.ValidationMessage);
                }
                cb.SetCommitAudit(committer);
                
                compBuilder = cb as CompositionBuilder;
                if (compBuilder != null)
                {
                    version = compBuilder.GetVersion(true);
                }
                else
                {
                    version = cb.Version;
                }

                OpenEhrV1.RmValidator.Validate(version, configSource);
                contribution.Add(version);
            }
            // The directory and EHR status versions take the contribution's committer and are
            // validated before being added after the compositions.
            if (this.ContributionContext.DirectoryContext != null)
            {
                IVersion dVersion = this.ContributionContext.DirectoryContext as IVersion;
                dVersion.CommitAudit.Committer = committer;
                OpenEhrV1.RmValidator.Validate(dVersion, this.configSource);
                contribution.Add(dVersion);
            }
            if (this.ContributionContext.EhrStatusContext != null)
            {
                IVersion eVersion = this.ContributionContext.EhrStatusContext as IVersion;
                eVersion.CommitAudit.Committer = committer;
                OpenEhrV1.RmValidator.Validate(eVersion, this.configSource);
                contribution.Add(eVersion);
            }

            // Any status other than Succeeded throws, so this method only ever returns Succeeded.
            CommitStatus status = this.EhrServer.CommitContribution(sessionId, ehrId, this.ContributionContext.Audit, contribution.ToArray<IVersion>());
            if (status == CommitStatus.Succeeded)
            {
                // Only CompositionBuilder entries are disposed, with false. Directory and EHR
                // status contexts are left as they are.
                foreach (ICompositionBuilder cb in this.ContributionContext.CompositionBuilders)
                {
                    CompositionBuilder compositionBuilder = cb as CompositionBuilder;
                    if (compositionBuilder != null)
                    {
                        compositionBuilder.Dispose(false);
                    }
                }
                return status;
            }
            throw new ApplicationException("Commit did not succeed.  (Commit status: " + status.ToString() + ")");
        }

        /// <summary>
        /// Disposes each CompositionBuilder as rolled back; other builder types and the directory
        /// and EHR status contexts are not touched.
        /// </summary>
        protected override void RollbackBase()
        {
            CompositionBuilder builder;
            foreach (ICompositionBuilder cb in this.ContributionContext.CompositionBuilders)
            {
                builder = cb as CompositionBuilder;
                if (builder != null)
                {
                    builder.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Also handed to the context bridge as its GetComposition delegate.
        /// </summary>
        public XVersionedObject<Composition> GetComposition(ObjectVersionId versionUid, bool includeOriginalContent)
        {
            return this.EhrServer.GetComposition(sessionId, versionUid, includeOriginalContent);
        }

        /// <summary>
        /// The inner builder registers the new builder in the shared context under its owner id,
        /// and AddVersion records it in the base class as well.
        /// </summary>
        public ICompositionBuilder CreateComposition(string templateId)
        {
            Check.Require(this.innerBuilder != null, "innerBuilder must not be null");
            
            ICompositionBuilder cb = this.innerBuilder.CreateComposition(templateId);
            this.AddVersion(cb);
            return cb;
        }

        public ICompositionBuilder CreateComposition(string templateId, Composition composition)
        {
            Check.Require(this.innerBuilder != null, "innerBuilder must not be null");

            ICompositionBuilder cb = this.innerBuilder.CreateComposition(templateId, composition);
            this.AddVersion(cb);
            return cb;
        }
        
        /// <summary>
        /// Builds the builder directly rather than through the inner builder. It gets a fresh
        /// version id on this system, no preceding version, a creation audit, a complete lifecycle
        /// state and the context's object reference. Validation runs before registration, so an
        /// invalid composition throws and is never added.
        /// </summary>
        public ICompositionBuilder CreateComposition(Composition composition)
        {
            Check.Require(innerBuilder != null, "innerBuilder must not be null");
            Check.Require(composition != null, "composition must not be null");
            ObjectVersionId uid = ObjectVersionId.CreateNew(this.systemId);
            AuditDetails commitAudit =
                new AuditDetails(systemId.Value, OpenEhrFactory.Instance.DvCodedText(AuditChangeType.Creation));
            DvCodedText lifecycleState = OpenEhrFactory.Instance.DvCodedText(VersionLifecycleState.Complete);
            CompositionBuilderVersion cb =
                new CompositionBuilderVersion(base.OperationalRepository, TerminologyService, ValidationScheme,
                uid, 
                null, 
                lifecycleState, 
                commitAudit, 
                this.ContributionContext.ObjectRef, 
                composition);
            // Validate is called through the ICompositionBuilder interface; the validation message
            // becomes the exception text.
            if (!((ICompositionBuilder)cb).Validate())
            {
                throw new ApplicationException(cb.ValidationMessage);
            }

            innerBuilder.AddContributionComposition(cb);
            this.AddVersion<Composition>(cb);
            return cb;
        }

        public ICompositionBuilder ModifyComposition(IVersion compositionVersion)
        {
            Check.Require(innerBuilder != null, "innerBuilder must not be null");
            ICompositionBuilder cb = innerBuilder.ModifyComposition(compositionVersion);
            this.AddVersion(cb);
            return cb;
        }

        public ICompositionBuilder ModifyComposition(string templateId, IVersion compositionVersion)
        {
            Check.Require(innerBuilder != null, "innerBuilder must not be null");
            ICompositionBuilder cb = innerBuilder.ModifyComposition(compositionVersion, templateId);
            this.AddVersion(cb);
            return cb;
        }

        public ICompositionBuilder ModifyComposition(string templateId, ObjectVersionId precedingVersionUid)
        {
            Check.Require(innerBuilder != null, "innerBuilder must not be null");
            ICompositionBuilder cb = innerBuilder.ModifyComposition(precedingVersionUid, templateId);
            this.AddVersion(cb);
            return cb;
        }

        /// <summary>
        /// The inner overload takes the preceding version as a string, so the id's Value is passed
        /// instead.
        /// </summary>
        public ICompositionBuilder ModifyComposition(string templateId, ObjectVersionId precedingVersionUid, Composition composition)
        {
            Check.Require(innerBuilder != null, "innerBuilder must not be null");
            Check.Require(precedingVersionUid != null, "precedingVersionUid must not be null");
            ICompositionBuilder cb = innerBuilder.ModifyComposition(templateId, ((ObjectId)precedingVersionUid).Value, composition);
            this.AddVersion(cb);
            return cb;
        }
        
        /// <summary>
        /// Builds the next trunk version directly. The preceding version must carry an object id
        /// and match systemId under ==.
        /// </summary>
        public ICompositionBuilder ModifyComposition(ObjectVersionId precedingVersionUid, Composition composition)
        {
            Check.Require(innerBuilder != null, "innerBuilder must not be null");
            Check.Require(composition != null, "composition must not be null");
            Check.Require(precedingVersionUid != null, "precedingVersionUid must not be null");
            Check.Require(precedingVersionUid.ObjectId != null, "precedingVersionUid objectId must not be null");
            Check.Require(precedingVersionUid.CreatingSystemId == systemId, "precedingVersionUid CreatingSystemId must equal systemId");

            // The version tree id must be a plain integer. For "3", Convert gives 3, "3" equals
            // "3", and the new id gets tree id "4" with the same object id. "03" parses to 3, but
            // "3" differs from "03", so the check fails. "1.2.3" makes Convert.ToInt32 throw a
            // FormatException before the check runs.
            int intBranch = System.Convert.ToInt32(precedingVersionUid.VersionTreeId.Value);
            Check.Require(intBranch.ToString() == precedingVersionUid.VersionTreeId.Value, "precedingVersionUid VersionTreeId must not be a branch");
            intBranch++;
            ObjectVersionId uid = new ObjectVersionId
                (precedingVersionUid.ObjectId, systemId, new VersionTreeId(intBranch.ToString()));
            // Recorded as a modification with a complete lifecycle state. The preceding uid is
            // passed so the new version links to it.
            AuditDetails commitAudit = new AuditDetails(
                systemId.Value, OpenEhrFactory.Instance.DvCodedText(AuditChangeType.Modification));
            DvCodedText lifecycleState = OpenEhrFactory.Instance.DvCodedText(VersionLifecycleState.Complete);
            CompositionBuilderVersion cb =
                new CompositionBuilderVersion(base.OperationalRepository, TerminologyService, ValidationScheme,
                uid,
                precedingVersionUid,
                lifecycleState,
                commitAudit,
                this.ContributionContext.ObjectRef,
                composition);
            // As in the create case, validation comes before registration, so a failing
            // composition is never added to either builder.
            if (!((ICompositionBuilder)cb).Validate())
            {
                throw new ApplicationException(cb.ValidationMessage);
            }

            innerBuilder.AddContributionComposition(cb);
            this.AddVersion<Composition>(cb);
            return cb;
        }

        /// <summary>
        /// Deletion goes through the inner builder and is then recorded in the base class like any
        /// other version.
        /// </summary>
        public ICompositionBuilder DeleteComposition(ObjectVersionId precedingVersionUid)
        {
            Check.Require(innerBuilder != null, "innerBuilder must not be null");
            ICompositionBuilder cb = innerBuilder.DeleteComposition(precedingVersionUid);
            this.AddVersion(cb);
            return cb;
        }

        /// <summary>
        /// The builder must be looked up before the inner revert, because that revert removes the
        /// entry from the shared context. For an unknown id, the lookup returns null, RemoveVersion
        /// receives null, and the inner builder's precondition then fails.
        /// </summary>
        public void RevertComposition(HierObjectId objectId)
        {
            Check.Require(innerBuilder != null, "innerBuilder must not be null");
            ICompositionBuilder cb = innerBuilder.GetCompositionBuilder(objectId);
            this.RemoveVersion(cb);
            innerBuilder.RevertComposition(objectId);
        }

        /// <summary>
        /// Allows only one EHR status change per contribution, and only as a modification or
        /// amendment. The builder is created against the context's Uid and stored with
        /// SetEhrStatusContext, which makes CommitBase include it.
        /// </summary>
        public IEhrStatusBuilder UpdateEhrStatus(ObjectVersionId precedingVersionUid, AuditChangeType changeType, EhrStatus ehrStatus)
        {
            Check.Require(this.EhrStatusContext == null, "this.EhrStatusContext must be null.");
            Check.Require(precedingVersionUid != null, "precedingVersionUid must not be null.");
            Check.Require(changeType == AuditChangeType.Modification || changeType == AuditChangeType.Amendment,
                "changeType must be modification or amendment");
            Check.Require(ehrStatus != null, "ehrStatus must not be null.");

            IEhrStatusBuilder eb = EhrStatusBuilderVersion.UpdateEhrStatus(this.configSource, this.ArchetypeRepository,
                this.systemId, this.ContributionContext.Uid, 
                precedingVersionUid, changeType, ehrStatus);
            this.SetEhrStatusContext(eb);
            return this.EhrStatusContext;
        }

        /// <summary>
        /// Allows only one directory per contribution. This overload starts an empty directory from
        /// an archetype.
        /// </summary>
        public override void CreateDirectory(ArchetypeId archetypeId)
        {
            Check.Require(DirectoryContext == null, "Directory context must be null");

            DirectoryContext = DirectoryBuilderVersion.CreateDirectory(this.configSource, 
                ArchetypeRepository, this.systemId, this.ContributionContext.Uid, archetypeId);
        }

        /// <summary>
        /// A null preceding uid creates a new directory from the folder; any other value modifies
        /// the existing directory version.
        /// </summary>
        public override void CreateDirectory(ObjectVersionId precedingVersionUid, Folder folder)
        {
            Check.Require(DirectoryContext == null, "Directory context must be null");

            if (precedingVersionUid == null)
            {
                DirectoryContext = DirectoryBuilderVersion.CreateDirectory(this.configSource,
                    ArchetypeRepository, this.systemId, this.ContributionContext.Uid, folder);
                return;
            }
            DirectoryContext = DirectoryBuilderVersion.ModifyDirectory(this.configSource,
                ArchetypeRepository, this.systemId, this.ContributionContext.Uid, precedingVersionUid, folder);
        }

        #endregion
    }
}
