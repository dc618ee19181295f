/*
 * Collects openEHR composition changes for one EHR in a shared ContributionContext and commits
 * them together to an EHR server. Each create, modify or delete call builds a CompositionBuilder
 * over that context, lets it prepare its version, and registers it under the version's owner id.
 * Commit checks every registered builder against its template, stamps the committer, gathers the
 * versions, runs reference-model validation and sends them in one CommitContribution call. After a
 * successful commit, composition builders are disposed with false; Rollback, Dispose and
 * RevertComposition dispose them with true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DesignByContract;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Support.Terminology;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Validation;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Terminology;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.Logging;
using TalroTor.EhrGate.ArchetypedBuilder;
using TalroTor.Terminology;

namespace TalroTor.EhrBank.VirtualEhrApi
{
    /// <summary>
    /// Event data that pairs a contribution context with a flag saying whether the disposal was a
    /// rollback.
    /// </summary>
    public class CompositionBuilderDisposingEventArgs
    {
        private bool rolledBack;
        
        private ContributionContext contributionContext;

        public CompositionBuilderDisposingEventArgs(ContributionContext contributionContext, bool rolledBack)
        {
            // Only the context is checked; any bool value is accepted for rolledBack.
            Check.Require(contributionContext != null, "contributionContext must noy be null");
            this.contributionContext = contributionContext;
            this.rolledBack = rolledBack;
        }

        public bool RolledBack
        {
            get { return rolledBack; }
        }
        
        public ContributionContext ContributionContext
        {
            get { return contributionContext; }
        }
    }

    /// <summary>
    /// The server connection is excluded from serialization, so a deserialized instance rebuilds it
    /// through EhrServer on first use.
    /// </summary>
    [Serializable]
    public class ContributionBuilder : IDisposable
    {
        private ContributionContext contributionContext;

        /// <summary>
        /// Only the identifier's string value is kept; Commit wraps it in a new HierObjectId when
        /// calling the server.
        /// </summary>
        string ehrId;
        string sessionId;
        string ehrServerName;

        /// <summary>
        /// Created lazily by EhrServer and never assigned anywhere else.
        /// </summary>
        [NonSerialized]
        IOpenEhrServer ehrServer;
        /// <summary>
        /// Guards the first creation of ehrServer when several threads reach EhrServer at once.
        /// </summary>
        object ehrServerLock = new object();

        public ContributionBuilder(string ehrServerName,
            string sessionId, HierObjectId ehrId, 
            ContributionContext contributionContext)
        {
            Check.Require(!String.IsNullOrEmpty(sessionId), "sessionId must not be null");
            Check.Require(!String.IsNullOrEmpty(ehrServerName), "ehrServerName must not be null");
            Check.Require(ehrId != null, "ehrId must not be null");
            Check.Require(contributionContext != null, "contributionContext must not be null");

            this.sessionId = sessionId;
            this.ehrId = ehrId.Value;
            this.ehrServerName = ehrServerName;
            this.contributionContext = contributionContext;
        }

        public string ContributionId
        {
            get { return contributionContext.ContibutionId; }
        }

        /// <summary>
        /// Uses double-checked locking. The outer test skips the lock once the server exists. The
        /// inner test, made while holding the lock, ensures a thread that waited on the lock does
        /// not call EhrServerFactory.Create a second time.
        /// </summary>
        IOpenEhrServer EhrServer
        {
            get
            {
                if (ehrServer == null)
                {
                    lock (ehrServerLock)
                    {
                        if (ehrServer == null)
                        {
                            ehrServer = EhrServerFactory.Create(ehrServerName);
                        }
                    }
                }
                return ehrServer;
            }
        }

        /// <summary>
        /// Reads through the lazily created server using this builder's session.
        /// </summary>
        public XVersionedObject<Composition> GetComposition(ObjectVersionId versionUid, bool includeOriginalContent)
        {
            return this.EhrServer.GetComposition(sessionId, versionUid, includeOriginalContent);
        }

        /// <summary>
        /// Template validation runs builder by builder. A failure throws before anything reaches
        /// the server, but builders earlier in the loop have already had SetCommitAudit applied.
        /// </summary>
        public void Commit(PartyProxy committer, string comment, DvCodedText changeType)
        {
            List<IVersion> contribution = new List<IVersion>();
            CompositionBuilder compBuilder;

            foreach (ICompositionBuilder cb in this.contributionContext.Values)
            {
                if (!cb.Validate())
                {
                    throw new ApplicationException("Template validation error: " + cb.ValidationMessage);
                }
                cb.SetCommitAudit(committer);

                // A CompositionBuilder supplies its version through GetVersion(true); any other
                // ICompositionBuilder is taken as its Version property.
                compBuilder = cb as CompositionBuilder;
                if (compBuilder != null)
                {
                    contribution.Add(compBuilder.GetVersion(true));
                }
                else
                {
                    contribution.Add(cb.Version);
                }
            }
            // With no registered builders the list is empty, and the private overload's non-empty
            // precondition fails.
            Commit(committer, comment, changeType, contribution);
            return;
        }

        /// <summary>
        /// Builds a single AuditDetails for the whole contribution, using the context's system id,
        /// the change type, the committer and the comment.
        /// </summary>
        void Commit(PartyProxy committer, string comment, DvCodedText changeType, List<IVersion> contribution)
        {
            Check.Require(committer != null, "committer must not be null");
            Check.Require(changeType != null, "changeType must not be null");
            Check.Require(contribution != null, "contribution must not be null");
            Check.Require(contribution.Count > 0, "contribution must not be empty");

            AuditDetails committal = new AuditDetails
            (
                contributionContext.SystemId,
                new DvDateTime(),
                changeType,
                committer,
                new DvText(comment)
            );

            // Every version is validated against the context's configuration before the server is
            // called, so one invalid version stops the whole commit.
            foreach (IVersion v in contribution)
            {
                RmValidator.Validate(v, this.contributionContext.ConfigurationSource);
            }

            CommitStatus status = this.EhrServer.CommitContribution(sessionId, new HierObjectId(ehrId), committal, contribution.ToArray<IVersion>());
            // Only CompositionBuilder entries are disposed, and with false because the work was
            // committed. The entries remain in the context.
            if (status == CommitStatus.Succeeded)
            {
                foreach (ICompositionBuilder cb in this.contributionContext.Values)
                {
                    CompositionBuilder compBuilder = cb as CompositionBuilder;
                    if (compBuilder != null)
                    {
                        compBuilder.Dispose(false);
                    }
                }
                return;
            }
            // Any status other than Succeeded becomes an exception that carries the status name.
            throw new ApplicationException("Commit did not succeed.  (Commit status: " + status.ToString() + ")");
        }

        /// <summary>
        /// Returns a copy of the context's keys, so changing the array leaves the context
        /// unchanged.
        /// </summary>
        public HierObjectId[] Compositions
        {
            get
            {
                List<HierObjectId> keys = new List<HierObjectId>(this.contributionContext.Keys);
                return keys.ToArray();
            }
        }

        /// <summary>
        /// Returns null instead of throwing when no builder is registered for the id.
        /// </summary>
        public ICompositionBuilder GetCompositionBuilder(HierObjectId objectId)
        {
            if (contributionContext.ContainsKey(objectId))
            {
                return contributionContext[objectId];
            }
            return null;
        }

        /// <summary>
        /// CreateVersion has to run before registration, because AddContributionComposition reads
        /// the key from builder.Version.OwnerId.
        /// </summary>
        public ICompositionBuilder CreateComposition(string templateId)
        {
            Check.Require(!String.IsNullOrEmpty(templateId), "template ID must not be null or empty");

            CompositionBuilder builder = new CompositionBuilder(this.contributionContext);
            builder.CreateVersion(templateId);
            AddContributionComposition(builder);
            return builder;
        }

        /// <summary>
        /// The same steps as the template-only overload, but seeded with an existing composition
        /// and run inside a tracing scope, which also covers the precondition checks.
        /// </summary>
        public ICompositionBuilder CreateComposition(string templateId, Composition composition)
        {
            using (OceanTracer traceableContext = new OceanTracer("CreateComposition"))
            {

                Check.Require(!String.IsNullOrEmpty(templateId), "template ID must not be null or empty");
                Check.Require(composition != null, "composition must not be null");

                CompositionBuilder builder = new CompositionBuilder(this.contributionContext);
                builder.CreateVersion(templateId, composition);
                AddContributionComposition(builder);
                return builder;
            }
        }

        /// <summary>
        /// Entries are keyed by the version's owner id, so each composition object appears at most
        /// once per contribution as far as the context's Add allows. The bridge also uses this
        /// method to register builders it constructs itself.
        /// </summary>
        public void AddContributionComposition(ICompositionBuilder builder)
        {
            Check.Require(builder != null, "compositionBuilder must not be null");

            this.contributionContext.Add(builder.Version.OwnerId, builder);
        }

        /// <summary>
        /// precedingVersionUid is not checked here; it is passed on to ModifyVersion as given.
        /// </summary>
        public ICompositionBuilder ModifyComposition(string templateId, string precedingVersionUid, Composition composition)
        {
            Check.Require(!String.IsNullOrEmpty(templateId), "template ID must not be null or empty");
            Check.Require(composition != null, "composition must not be null");

            CompositionBuilder builder = new CompositionBuilder(contributionContext);
            builder.ModifyVersion(templateId, precedingVersionUid, composition);
            AddContributionComposition(builder);
            return builder;
        }

        /// <summary>
        /// This overload and the ones that follow differ only in what the new builder receives.
        /// Each is registered the same way as a created composition.
        /// </summary>
        public ICompositionBuilder ModifyComposition(IVersion compositionVersion)
        {
            CompositionBuilder builder = new CompositionBuilder(contributionContext);
            builder.ModifyComposition(compositionVersion);
            AddContributionComposition(builder);
            return builder;
        }

        public ICompositionBuilder ModifyComposition(IVersion compositionVersion, string templateId)
        {
            CompositionBuilder builder = new CompositionBuilder(contributionContext);
            builder.ModifyComposition(compositionVersion, templateId);
            AddContributionComposition(builder);
            return builder;
        }
        
        public ICompositionBuilder ModifyComposition(ObjectVersionId precedingVersionUid, string templateId)
        {
            CompositionBuilder builder = new CompositionBuilder(contributionContext);
            builder.ModifyComposition(precedingVersionUid, templateId);
            AddContributionComposition(builder);
            return builder;
        }

        /// <summary>
        /// A deletion is recorded as a builder entry like any other change, so it is committed or
        /// rolled back together with the rest of the contribution.
        /// </summary>
        public ICompositionBuilder DeleteComposition(ObjectVersionId precedingVersionUid)
        {
            CompositionBuilder builder = new CompositionBuilder(contributionContext);
            builder.DeleteComposition(precedingVersionUid);
            AddContributionComposition(builder);
            return builder;
        }

        /// <summary>
        /// The id must already be registered. A CompositionBuilder is disposed as rolled back, and
        /// only after its Version is confirmed non-null. Builders of any other type are removed
        /// without being disposed.
        /// </summary>
        public void RevertComposition(HierObjectId objectId)
        {
            Check.Require(objectId != null, "objectId must not be null.");
            Check.Require(contributionContext.ContainsKey(objectId), "Contribution does not contain composition builder with id " + objectId.Value);

            CompositionBuilder builder = this.contributionContext[objectId] as CompositionBuilder;
            if (builder != null)
            {
                if (builder.Version == null)
                {
                    throw new ApplicationException("compositionBuilder.Version must not be null.");
                }
                builder.Dispose(true);
            }
            contributionContext.Remove(objectId);
        }

        /// <summary>
        /// Builders are disposed as rolled back but stay registered in the context.
        /// </summary>
        public void Rollback()
        {
            CompositionBuilder builder;
            foreach (ICompositionBuilder cb in this.contributionContext.Values)
            {
                builder = cb as CompositionBuilder;
                if (builder != null)
                {
                    builder.Dispose(true);
                }
            }
        }


        #region IDisposable Members

        /// <summary>
        /// Dispose has no commit-aware path: it always runs Rollback over every CompositionBuilder
        /// still in the context.
        /// </summary>
        public void Dispose()
        {
            Rollback();
        }

        #endregion
    }
}
