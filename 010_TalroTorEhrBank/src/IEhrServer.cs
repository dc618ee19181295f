using System;
using System.Collections.Generic;

using OpenEhr.V1.Its.Xml.AM;
using OpenEhr.V1.Its.Xml.RM;

namespace TalroTor.EhrBank
{
    /// <summary>
    /// Provides EHR CRUD operations
    /// </summary>
    [Obsolete("Use IOpenEhrServer")]
    public interface IEhrServer
    {
        /// <summary>
        /// Returns the session id that every other call on this contract takes as its first
        /// argument.
        /// </summary>
        string OpenSession(string userId, string credentials);

        void CloseSession(string sessionId);

        void OpenTransaction(string sessionId);

        /// <summary>
        /// Ends the session's open transaction; the action says how it ends.
        /// </summary>
        void CloseTransaction(string sessionId, ActionType action);

        bool HasTransaction(string sessionId);

        /// <summary>
        /// The versions, the audit and the EHR id are passed as one contribution, and the outcome
        /// is reported through the returned status.
        /// </summary>
        CommitStatus CommitContribution(string sessionId, HIER_OBJECT_ID ehrId, AUDIT_DETAILS audit, List<ORIGINAL_VERSION> versions);

        /// <summary>
        /// Execute the query and return the number of obtained results
        /// </summary>
        int RunQuery(string sessionId, string queryId, string queryStatement);

        /// <summary>
        /// Retrieve the query results into a result set
        /// Note: this process can be heavy with memory consumption/throughput.
        /// Do not call this method unless you really intend to get all the results
        /// and have enough memory for it.
        /// </summary>
        /// <param name="maxResults">the maximum number of results to be retrived within a call</param>
        IResultSet RetreiveResults(string sessionId, string queryId, int maxResults);
        /// <summary>
        /// Takes the same session and query id that were passed to RunQuery.
        /// </summary>
        bool HasResult(string sessionId, string queryId);

        HIER_OBJECT_ID FindEhrId(string sessionId, string subjectId, string subjectIdNamespace);

        /// <summary>
        /// Moves through the session's results by offset, relative to the point named by fromWhere.
        /// </summary>
        void SeekResult(string sessionId, int offset, OffsetPoint fromWhere);
        /// <summary>
        /// Call this once the results of a query are no longer needed, so the server can release
        /// them.
        /// </summary>
        void ReleaseResult(string sessionId, string queryId);

        string GetSubjectId(string sessionId, HIER_OBJECT_ID ehrId, string subjectIdNamespace);

        string GetSystemId();

        bool IsValidSession(string sessionId);

        DV_ENCAPSULATED GetOriginalContent(string sessionId, OBJECT_VERSION_ID compositionUid);

        /// <summary>
        /// Check if the composition has original content by returning the normalized form.
        /// </summary>
        /// <remarks>
        /// If the 2nd parameter of GetComposition is <em>false</em>, the original content is removed
        /// from the result if applicable. Otherwise, if the 2nd parameter is <em>true</em>, the original
        /// content is kept.
        /// If there is no original content, <em>false</em> is returned
        /// </remarks>
        bool HasOriginalContent(string sessionId, OBJECT_VERSION_ID compositionUid);

        [Obsolete("Use GetComposition(string, ObjectVersionId, bool")]
        VERSION GetComposition(string sessionId, OBJECT_VERSION_ID compositionUid, bool includeOriginalContent);
        
        /// <summary>
        /// Newer overload; it uses the TalroTor object model instead of the XML binding types.
        /// </summary>
        TalroTor.OpenEhrV1.Extract.Common.XVersionedObject<TalroTor.OpenEhrV1.Composition.Composition> GetComposition(
            string sessionId, TalroTor.OpenEhrV1.Support.Identification.ObjectVersionId versionUid, bool includeOriginalContent);

        [Obsolete("Use GetComposition(string, HierObjectId, string, bool)")]
        VERSION GetLatestTrunkComposition(string sessionId, HIER_OBJECT_ID uid, bool includeOriginalContent);
        
        [Obsolete("Use GetComposition(string, HierObjectId, string, bool)")]
        VERSION GetLatestComposition(string sessionId, HIER_OBJECT_ID uid, bool includeOriginalContent);
        
        [Obsolete("Use GetComposition(string, HierObjectId, string, bool)")]
        List<VERSION> GetAllCompositions(string sessionId, HIER_OBJECT_ID uid, bool includeOriginalContent);
        
        VERSION EhrStatusLatestTrunkVersion(string sessionId, HIER_OBJECT_ID ehrId);

        /// <summary>
        /// Selects a version of the object by versionTime, instead of naming an exact version id.
        /// </summary>
        TalroTor.OpenEhrV1.Extract.Common.XVersionedObject<TalroTor.OpenEhrV1.Composition.Composition> GetComposition(
            string sessionId, TalroTor.OpenEhrV1.Support.Identification.HierObjectId uid, string versionTime, bool includeOriginalContent);

        IResultSet GetCandidateCompositions(string sessionId, HIER_OBJECT_ID ehrId, List<string> compositionPaths, ARCHETYPE_ID compositionArchetypeId, string compositionCriteria);

        /// <summary>
        /// Same search as the overload above, but it takes several criteria strings instead of one.
        /// </summary>
        IResultSet GetCandidateCompositions(string sessionId, HIER_OBJECT_ID ehrId, List<string> compositionPaths, ARCHETYPE_ID compositionArchetypeId, string[] compositionCriteria);

        /// <summary>
        /// Runs the statement and returns its results in one call, with no query id to track.
        /// </summary>
        IResultSet RunAndRetrieveQuery(string sessionId, string queryStatement);

        HIER_OBJECT_ID CreateEhr(string sessionId, EHR_STATUS ehrStatus, AUDIT_DETAILS auditDetails, PARTY_REF gatekeeper);
    }
}
