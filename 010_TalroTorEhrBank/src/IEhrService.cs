/*
 * Declares the contract of a sessionless openEHR record service. It covers creating, finding and
 * deleting EHRs, reading and committing EHR status, compositions and the directory folder, and
 * running queries. Reads come in pairs: overloads that take a version time or an ObjectVersionId
 * return one Version, while those that take only a HierObjectId return an XVersionedObject. Each
 * read also has a bulk form over a sequence of ids. Queries either return an IResultSet at once,
 * or RunQuery returns a string that GetResults, HasResults and ReleaseResults take as their
 * queryId.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.EhrBank
{
    /// <summary>
    /// Enterprise Library's object builder creates implementations through EhrServiceCustomFactory,
    /// and DefaultNameRetriever maps a request that gives no name to the configured default.
    /// </summary>
    [CustomFactory(typeof(EhrServiceCustomFactory))]
    [ConfigurationNameMapper(typeof(DefaultNameRetriever))]
    public interface IEhrService
    {
        string GetSystemId();
        HierObjectId CreateEHR(EhrStatus ehrStatus, AuditDetails commitAudit);
        /// <summary>
        /// Returns one id for the subject, while FindEHRs returns a sequence of ids, so callers
        /// that may meet more than one EHR per subject use FindEHRs.
        /// </summary>
        HierObjectId FindEHR(PartyRef subject);
        [Obsolete("Use FindEHR(PartyRef)")]
        HierObjectId FindEHR(PartySelf subject);
        IEnumerable<HierObjectId> FindEHRs(PartyRef subject);
        [Obsolete("Use GetEhrStatus")]
        string GetSubjectId(HierObjectId ehrId, string idNamespace);
        void CommitEHRStatus(HierObjectId ehrId, AuditDetails commitAudit, OriginalVersion<EhrStatus> ehrStatus);
        void DeleteEHR(HierObjectId ehrId, AuditDetails commitAudit);
        Version<EhrStatus> GetEHRStatus(HierObjectId ehrId, string versionTime);      // null for time => latest
        XVersionedObject<EhrStatus> GetEHRStatus(HierObjectId ehrId);
        IEnumerable<XVersionedObject<EhrStatus>> GetEHRStatus(IEnumerable<HierObjectId> ehrIds);
        IEnumerable<Version<EhrStatus>> GetEHRStatus(IEnumerable<HierObjectId> ehrIds, string versionTime);
        /// <summary>
        /// Returns matches as an IResultSet rather than as versions; the GetCompositions overloads
        /// below return the versions themselves for the same archetype and criteria.
        /// </summary>
        IResultSet FindCompositions(HierObjectId ehrId, IEnumerable<string> compositionPaths, ArchetypeId compositionArchetypeId, IEnumerable<string> compositionCriteria);
        IEnumerable<Version<Composition>> GetCompositions(HierObjectId ehrId, ArchetypeId compositionArchetype, IEnumerable<string> compositionCriteria, string versionTime);
        IEnumerable<XVersionedObject<Composition>> GetCompositions(HierObjectId ehrId, ArchetypeId compositionArchetype, IEnumerable<string> compositionCriteria);
        Version<Composition> GetComposition(HierObjectId objectId, string versionTime);
        Version<Composition> GetComposition(ObjectVersionId versionUid);
        XVersionedObject<Composition> GetComposition(HierObjectId objectId);
        IEnumerable<Version<Composition>> GetCompositions(IEnumerable<HierObjectId> objectIds, string versionTime);
        IEnumerable<Version<Composition>> GetCompositions(IEnumerable<ObjectVersionId> versionUids);
        IEnumerable<XVersionedObject<Composition>> GetCompositions(IEnumerable<HierObjectId> objectIds);
        DvEncapsulated GetOriginalContent(ObjectVersionId versionUid);
        void CommitCompositions(HierObjectId ehrId, AuditDetails commitAudit, IEnumerable<OriginalVersion<Composition>> compositions);
        /// <summary>
        /// ContributeVersion and ContributeVersions collect versions under a contributionUid chosen
        /// by the caller, and CommitContribution with that same uid then commits them to one EHR.
        /// </summary>
        void ContributeVersion<T>(string contributionUid, OriginalVersion<T> version) where T : class;
        void ContributeVersions<T>(string contributionUid, IEnumerable<OriginalVersion<T>> versions) where T : class;
        void CommitContribution(string contributionUid, HierObjectId ehrId, AuditDetails commitAudit);
        // Commit the contributed collection, commitAudit should be null or else the supplied audit
        // is used instead of the audit used at the point that the versions were contributed.
        void CommitContribution(HierObjectId ehrId, AuditDetails commitAudit, IEnumerable<IVersion> versions);
        /// <summary>
        /// The directory is a versioned Folder, with the same pair of overloads as compositions:
        /// one takes a version time, and one returns the XVersionedObject.
        /// </summary>
        Version<Folder> GetDirectory(HierObjectId ehrId, string versionTime);
        XVersionedObject<Folder> GetDirectory(HierObjectId ehrId);
        void CommitDirectory(HierObjectId ehrId, AuditDetails commitAudit, OriginalVersion<Folder> directory);
        IResultSet ExecuteQuery(string queryStatement, string timeCommitted);
        string RunQuery(string queryStatement, string timeCommitted);
        string RunQuery(string queryStatement, DvInterval<DvDateTime> timeCommitted, IEnumerable<DvCodedText> lifecycleStatus);
        IResultSet GetResults(string queryId, int maxResults);
        bool HasResults(string queryId);
        void ReleaseResults(string queryId);
    }
}
