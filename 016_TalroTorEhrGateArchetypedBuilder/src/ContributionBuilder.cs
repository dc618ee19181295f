using TalroTor.EhrBank;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using Lanrafen.KnowledgeRepositoryClient;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Composition;
using System;
using System.Collections.Generic;
using DesignByContract;

namespace TalroTor.EhrGate.ArchetypedBuilder
{
    /// Data class used upnon building a contribution. Contains a context used while building a composition, it may also contain a directory context inside an optional directory.
    public abstract class ContributionBuilder
    {
        private readonly IKnowledgeRepository operationalRepository;

        #region Internal state
        /// the context to be used while building a contribution.
        private ContributionContext contributionContext;
        #endregion
        #region Shared identfier objects between various versions when building a contribution

        /// System identity of the registrant authoring this contribution
        protected readonly HierObjectId systemId;
        /// The system identity of the EHR 
        protected readonly HierObjectId ehrId;
        /// Optional session identifier if applicable
        protected readonly string sessionId;
        #endregion

        #region Abstract methods
        protected abstract IKnowledgeRepository ArchetypeRepository { get; }
        protected abstract IOpenEhrServer EhrServer { get; }
        protected abstract ContributionContext CreateContributionContext();
        protected abstract CommitStatus CommitBase();
        protected abstract void RollbackBase();
        /// Create a new directory context in DirectoryContext prepared. The directory context has a folder that belongs to the archetype root directory denoted by archetypeId.
        /// If any other directory context already exist it will be overwritten. 
        /// Use an existing composition version within the contribution to extend directory structure
        public abstract void CreateDirectory(ArchetypeId archetypeId);
        /// Create a new directory context in DirectoryContext prepared. 
        /// If any other directory context already exist it will be overwritten. 
        public abstract void CreateDirectory(ObjectVersionId precedingVersionUid, Folder folder);
        #endregion

        /// Creates a new instance of ContributionBuilder.
        /// operationalRepository - instance of an operational optRepository
        /// systemId - denotes the system within the EHR SERVER this contribution belongs to
        /// ehrId - denotes the patient EHR this contribution belongs to
        /// sessionId - identifier of the authoring system SESSION. Must not be null or empty.
        protected ContributionBuilder(IKnowledgeRepository operationalRepository, string sessionId, HierObjectId systemId, HierObjectId ehrId)
        {
            // There is no null check on operationalRepository, so the OperationalRepository
            // property can return null.
            Check.Require(systemId != null, "systemId must not be null");
            Check.Require(ehrId != null, "ehrId must not be null");
            Check.Require(!string.IsNullOrEmpty(sessionId), "sessionId must not be null or empty");

            this.operationalRepository = operationalRepository;
            this.systemId = systemId;
            this.ehrId = ehrId;
            this.sessionId = sessionId;
        }

        /// An instance of the OTM optRepository where all openEHR Operational Templates (opt's) are registered. 
        protected IKnowledgeRepository OperationalRepository
        {
            get
            {
                return operationalRepository;
            }
        }

        /// An instance of the current contribution builder context that is used when either adding a new composition builder context to this contribution builder or creating a directory with a folder added. The contribution builder context manages all internal memory structures used when creating a contribution.
        protected ContributionContext ContributionContext
        {
            get
            {
                return contributionContext;
            }
        }

        /// The current contribution context as a Contribution instance; null when no contribution is being built.
        public Contribution Contribution { get { return contributionContext; } }

        /// Creates the contribution builder context. 
        ///  Returns the uid (universal identifier) of the new contribution 
        /// Ensure:
        /// contribution instantiated
        public string CreateContribution()
        {
            // Only one contribution can be open at a time; Commit or Rollback must clear the
            // context before another can be created.
            Check.Require(contributionContext == null, "contribution must be null");

            // The derived class supplies the concrete context, and its Uid becomes the
            // contribution id returned to the caller.
            contributionContext = CreateContributionContext();

            return contributionContext.Uid.Value;
        }

        /// Method for committing a ContributionBuilder versions to the EHR bank
        /// committer - the logged on identity that become the committer in the audit details for all versions
        /// changeType - The change type. For a new versions version created this type should be openehr::381, creation
        /// returns -  An array of object references to all top level versions built in this builder. A top level version references an item in the version hierarcy and is either a composition version or a directory version.
        public ObjectRef[] Commit(PartyProxy committer, DvCodedText changeType, string comment)
        {
            DvText dvComment = null;
            if (!string.IsNullOrEmpty(comment))
                dvComment = new DvText(comment);

            // The same audit, stamped with the current UTC time and the system id, is attached to
            // the whole contribution before the derived commit runs, so every version shares one
            // commit time and committer.
            contributionContext.Audit = new AuditDetails(systemId.Value, new DvDateTime(DateTime.UtcNow), changeType, committer, dvComment);

            // The returned CommitStatus is ignored. If CommitBase throws, the context is not
            // cleared and the contribution stays open.
            CommitBase();

            // The references are copied before the context is cleared, so the caller keeps them
            // after the builder resets.
            ObjectRef[] list = (new List<ObjectRef>(contributionContext.Versions)).ToArray();

            // Clearing the context lets CreateContribution be called again; the clear is skipped
            // if the commit threw.
            contributionContext = null;

            return list;
        }

        /// Method for rollback all versions already committed
        /// exceptions - IOException EHR bank could not rollback all versions  or DesignByContractException an error occured in contribution builder context. It is possible that contribution still is committed. 
        public ObjectRef[] Rollback()
        {
            // The references are captured before rollback so the caller learns which versions were
            // affected even after the context is cleared.
            ObjectRef[] references = (new List<ObjectRef>(contributionContext.Versions)).ToArray();

            // If RollbackBase throws, the context stays set and HasContribution remains true.
            RollbackBase();

            contributionContext = null;

            return references;
        }

        /// True if a contribution instance has been created. False otherwise.
        public bool HasContribution
        {
            get
            {
                return contributionContext != null;
            }
        }

        /// The current ehrStatusBuilder of this contributionBuilder. Set when a new ehrStatus is created. 
        public IEhrStatusBuilder EhrStatusContext
        {
            get
            {
                Check.Require(contributionContext != null, "contributionContext must not be null.");
                return contributionContext.EhrStatusContext;
            }
        }

        /// The current directoryContext of this contributionBuilder.
        public IDirectoryBuilder DirectoryContext
        {
            get
            {
                Check.Require(contributionContext != null, "contribution must not be null");
                return contributionContext.DirectoryContext;
            }
            protected set
            {
                // The setter goes through ContributionContext.DirectoryContext, which also
                // registers the directory version, so assigning it twice adds two versions.
                Check.Require(this.contributionContext != null, "contribution must not be null");
                Check.Require(value != null, "DirectoryContext must not be null");

                contributionContext.DirectoryContext = value;
            }
        }

        /// A list of all internal ids of compositions registered in this contribution
        public OpenEhrV1.Support.Assumed.List<HierObjectId> Compositions
        {
            get
            {
                Check.Require(contributionContext != null, "contribution must not be null");

                return contributionContext.CompositionObjectIds;
            }
        }

        /// Associate a composition version builder with this contribution builder. The composition version builder must have a context for building new compositions
        protected void AddVersion(ICompositionBuilder builder)
        {
            // Throws a NullReferenceException if no contribution has been created, because there
            // is no Check.Require here.
            this.ContributionContext.AddVersion(builder);
        }

        /// Associate a new version with this contribution builder
        protected void AddVersion<T>(IVersion<T> version) where T : OpenEhrV1.IRmType
        {
            this.ContributionContext.AddVersion<T>(version);
        }

        /// Remove a composition version builder from this contribution builder
        protected void RemoveVersion(ICompositionBuilder builder)
        {
            this.ContributionContext.RemoveVersion(builder);
        }

        /// Set the EHR status builder of this contribution builder
        protected void SetEhrStatusContext(IEhrStatusBuilder ehrStatusBuilder)
        {
            // Setting the status context also adds an EhrStatus version reference to the
            // contribution.
            this.ContributionContext.EhrStatusContext = ehrStatusBuilder;
        }
    }
}
