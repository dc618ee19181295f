/*
 * Declares a session-based openEHR server contract. Callers open a session from credentials or an
 * IIdentity, pass its id as the first argument of every call except GetSystemId, and then close
 * it. Commits go through CommitContribution with an array of versions and report a CommitStatus.
 * Queries either run and return an IResultSet at once, or run under a queryId that the caller
 * supplies, whose results are later fetched, checked and released.
 */
using System.Collections.Generic;
using System.Security.Principal;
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
    /// Provide all openEHR services to both Access and Commit Processes.
    /// </summary>
    [CustomFactory(typeof(EhrServerCustomFactory))]
    [ConfigurationNameMapper(typeof(DefaultNameRetriever))]
    public interface IOpenEhrServer
    {
        #region Session

        /// <summary>
        /// Takes no session id, so it can be called before OpenSession.
        /// </summary>
        string GetSystemId();
        string OpenSession(string userId, string credentials);
        string OpenSession(IIdentity identity);
        void CloseSession(string sessionId);
        bool IsOpenSession(string sessionId);

        #endregion

        #region EHR

        HierObjectId CreateEhr(string sessionId, EhrStatus ehrStatus, 
            AuditDetails commitAudit, PartyRef gatekeeper);
        
        /// <summary>
        /// FindEhr takes a PartySelf and returns one id, while FindEHRs takes a PartyRef and
        /// returns a list.
        /// </summary>
        HierObjectId FindEhr(string sessionId, PartySelf subject);
        IList<HierObjectId> FindEHRs(string sessionId, PartyRef subjectRef);
        string GetSubjectId(string sessionId, HierObjectId ehrId, string idNamespace);
        
        EHR GetEhr(string sessionId, HierObjectId ehrId);

        #endregion

        #region Composition

        CommitStatus CommitContribution(string sessionId, HierObjectId ehrId,
            AuditDetails commitAudit, IVersion[] versions);

        IResultSet GetCandidateCompositions(string sessionId, HierObjectId ehrId, 
            string[] compositionPaths, ArchetypeId compositionArchetypeId, string[] compositionCriteria);

        /// <summary>
        /// includeOriginalContent selects whether the returned composition carries its original
        /// content; GetOriginalContent returns that content on its own.
        /// </summary>
        XVersionedObject<Composition> GetComposition(
            string sessionId, ObjectVersionId versionUid, bool includeOriginalContent);

        XVersionedObject<Composition> GetComposition(string sessionId,
            HierObjectId objectId, string versionTime, bool includeOriginalContent);

        DvEncapsulated GetOriginalContent(string sessionId, ObjectVersionId versionUid);

        /// <summary>
        /// Takes an array of object ids and returns an array; allVersions applies to every id in
        /// the call.
        /// </summary>
        XVersionedObject<Composition>[] GetCompositions(string sessionId, HierObjectId[] objectIds, bool allVersions);
        
        #endregion

        #region Directory

        XVersionedObject<Folder> GetDirectory(string sessionId, HierObjectId uid, string versionTime);
        
        #endregion

        #region EhrStatus

        /// <summary>
        /// Unlike IEhrService, the overload that takes a version time here still returns an
        /// XVersionedObject rather than a single Version.
        /// </summary>
        XVersionedObject<EhrStatus> GetEhrStatus(string sessionId, HierObjectId uid, string versionTime);

        XVersionedObject<EhrStatus>[] GetEhrStatus(string sessionId, IEnumerable<HierObjectId> ehrIds);

        #endregion
        
        #region Query

        IResultSet RunAndRetrieveQuery(string sessionId, string queryStatement);
        IResultSet ExcecuteQuery(string sessionId, string queryStatement, string timeCommitted);

        /// <summary>
        /// RunQuery returns nothing, so its results are reached later through the same queryId
        /// passed to RetreiveResults, HasResults and ReleaseResults.
        /// </summary>
        void RunQuery(string sessionId, string queryId, string queryStatement);
        void RunQuery(string sessionId, string queryId, string queryStatement, string timeCommitted);
        IResultSet RetreiveResults(string sessionId, string queryId, int maxResults);
        bool HasResults(string sessionId, string queryId);
        void ReleaseResults(string sessionId, string queryId);

        /// <summary>
        /// Also runs under a queryId, narrowed by a commit-time interval and a set of lifecycle
        /// states.
        /// </summary>
        void RunExtract(string sessionId, string queryId, string queryStatement,
            DvInterval<DvDateTime> commitTimeInterval, IEnumerable<DvCodedText> lifecycleStates);
        
        #endregion
    }
}
