/*
 * Adapts the IOpenEhrServer calls to the EHR web service through one EhrServiceProxy, which is
 * built from the configured URL and shared by every call. The client holds no session state: a
 * caller opens a session, passes its id to each later call and closes it at the end. Most members
 * forward to one proxy operation. The rest reshape data on the way: they wrap versions for
 * serialization, join criteria, loop one call per id, or build EHR and status objects from the
 * latest trunk status version. Directory, extract and past-commit-time queries throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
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
using TalroTor.OpenEhrV1.Extract.Common.XmlSerializable;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.EhrBank.WsClient
{
    /// <summary>
    /// The openEHR server reached through the EHR web service at WebServiceUrl; each call is one
    /// SOAP operation of EhrServiceProxy.
    /// </summary>
    [ConfigurationElementType(typeof(EhrServiceClientData))]
    public class EhrServiceClient : IOpenEhrServer
    {
        /// <summary>
        /// The versionTime that asks GetVersionedComposition for the latest version on the trunk;
        /// a null versionTime asks for all versions.
        /// </summary>
        private const string LatestTrunkVersion = "latest_trunk_version";

        /// <summary>
        /// Never reassigned after the constructor, so every call goes to the same endpoint.
        /// </summary>
        private EhrServiceProxy proxy;

        /// <summary>
        /// The URL is the webServiceUrl of the configuration entry, handed over by
        /// EhrServiceClientAssembler.
        /// </summary>
        public EhrServiceClient(string webServiceUrl)
        {
            proxy = new EhrServiceProxy(webServiceUrl);
        }

        #region Session

        public string GetSystemId()
        {
            return proxy.GetSystemId();
        }

        public string OpenSession(string userId, string credentials)
        {
            return proxy.OpenSession(userId, credentials);
        }

        public string OpenSession(IIdentity identity)
        {
            // Only the identity's name is used, and the credentials are sent as null.
            return proxy.OpenSession(identity.Name, null);
        }

        public void CloseSession(string sessionId)
        {
            proxy.CloseSession(sessionId);
        }

        public bool IsOpenSession(string sessionId)
        {
            // IsOpenSession maps to the service's IsValidSession operation.
            return proxy.IsValidSession(sessionId);
        }

        #endregion

        #region EHR

        public HierObjectId CreateEhr(string sessionId, EhrStatus ehrStatus, AuditDetails commitAudit, PartyRef gatekeeper)
        {
            return proxy.CreateEhr(sessionId, ehrStatus, commitAudit, gatekeeper);
        }

        public HierObjectId FindEhr(string sessionId, PartySelf subject)
        {
            // The subject's external reference supplies both the id value and the namespace. A
            // subject with no ExternalRef fails here with NullReferenceException.
            return proxy.FindEhrId(sessionId, subject.ExternalRef.Id.Value, subject.ExternalRef.Namespace);
        }

        /// <summary>
        /// The service keeps one EHR per subject, so the list holds that EHR or is empty.
        /// </summary>
        public IList<HierObjectId> FindEHRs(string sessionId, PartyRef subjectRef)
        {
            List<HierObjectId> ehrIds = new List<HierObjectId>();
            // Uses the same lookup as FindEhr, taking the id value and namespace straight from the
            // reference.
            HierObjectId ehrId = proxy.FindEhrId(sessionId, subjectRef.Id.Value, subjectRef.Namespace);
            // A null answer means no EHR. It gives an empty list rather than a list holding null.
            if (ehrId != null)
                ehrIds.Add(ehrId);
            return ehrIds;
        }

        public string GetSubjectId(string sessionId, HierObjectId ehrId, string idNamespace)
        {
            return proxy.GetSubjectId(sessionId, ehrId, idNamespace);
        }

        /// <summary>
        /// The service has no operation for the EHR itself: it is made of the EHR's status, whose
        /// versioned object the EhrStatus reference names. The service keeps no directory.
        /// </summary>
        public EHR GetEhr(string sessionId, HierObjectId ehrId)
        {
            // Only the latest trunk status version is fetched. Its OwnerId is the id of the
            // versioned status object, not of the version.
            IVersion status = proxy.EhrStatusLatestTrunkVersion(sessionId, ehrId).Version;
            EHR ehr = new EHR();
            // Example: a status version owned by id X yields a reference to X, in namespace
            // "local", of type VERSIONED_EHR_STATUS. No other EHR member is set here.
            ehr.EhrStatus = new ObjectRef(status.OwnerId, "local", "VERSIONED_EHR_STATUS");
            return ehr;
        }

        #endregion

        #region Composition

        public CommitStatus CommitContribution(string sessionId, HierObjectId ehrId, AuditDetails commitAudit, IVersion[] versions)
        {
            // Each version is wrapped for XML serialization and the order is kept. An empty array
            // sends an empty contribution; a null array throws on Length.
            XmlSerializableOriginalVersion[] serializableVersions = new XmlSerializableOriginalVersion[versions.Length];
            for (int i = 0; i < versions.Length; i++)
                serializableVersions[i] = new XmlSerializableOriginalVersion(versions[i]);
            return proxy.CommitContribution(sessionId, ehrId, commitAudit, serializableVersions);
        }

        /// <summary>
        /// The service takes one criteria expression, so several criteria are joined with "and".
        /// </summary>
        public IResultSet GetCandidateCompositions(string sessionId, HierObjectId ehrId, string[] compositionPaths,
            ArchetypeId compositionArchetypeId, string[] compositionCriteria)
        {
            // Example: ["a", "b"] becomes "a and b". A single criterion passes unchanged, and null
            // stays null.
            string criteria = compositionCriteria == null ? null : string.Join(" and ", compositionCriteria);
            return proxy.GetCandidateCompositions(sessionId, ehrId, compositionPaths, compositionArchetypeId, criteria);
        }

        public XVersionedObject<Composition> GetComposition(string sessionId, ObjectVersionId versionUid, bool includeOriginalContent)
        {
            return proxy.GetCompositionVersion(sessionId, versionUid, includeOriginalContent);
        }

        public XVersionedObject<Composition> GetComposition(string sessionId, HierObjectId objectId, string versionTime, bool includeOriginalContent)
        {
            // versionTime goes through unchanged: LatestTrunkVersion asks for the latest trunk
            // version and null asks for all versions.
            return proxy.GetVersionedComposition(sessionId, objectId, versionTime, includeOriginalContent);
        }

        public DvEncapsulated GetOriginalContent(string sessionId, ObjectVersionId versionUid)
        {
            return proxy.GetOriginalContent(sessionId, versionUid);
        }

        public XVersionedObject<Composition>[] GetCompositions(string sessionId, HierObjectId[] objectIds, bool allVersions)
        {
            // An empty id array gives an empty result and makes no calls.
            XVersionedObject<Composition>[] versionedObjects = new XVersionedObject<Composition>[objectIds.Length];
            // Makes one SOAP call per id, in order, and never includes original content.
            // allVersions true sends a null versionTime; false sends LatestTrunkVersion.
            for (int i = 0; i < objectIds.Length; i++)
                versionedObjects[i] = proxy.GetVersionedComposition(sessionId, objectIds[i], allVersions ? null : LatestTrunkVersion, false);
            return versionedObjects;
        }

        #endregion

        #region Directory

        public XVersionedObject<Folder> GetDirectory(string sessionId, HierObjectId uid, string versionTime)
        {
            throw new NotSupportedException("The EHR service keeps no directory.");
        }

        #endregion

        #region EhrStatus

        /// <summary>
        /// The service answers with the latest trunk version of the status, the only version time
        /// its callers ask for.
        /// </summary>
        public XVersionedObject<EhrStatus> GetEhrStatus(string sessionId, HierObjectId uid, string versionTime)
        {
            // versionTime is never read, so only uid decides what is fetched. The single version
            // is then wrapped as a one-version versioned object.
            return VersionedEhrStatus(proxy.EhrStatusLatestTrunkVersion(sessionId, uid).Version);
        }

        public XVersionedObject<EhrStatus>[] GetEhrStatus(string sessionId, IEnumerable<HierObjectId> ehrIds)
        {
            List<XVersionedObject<EhrStatus>> statuses = new List<XVersionedObject<EhrStatus>>();
            foreach (HierObjectId ehrId in ehrIds)
                statuses.Add(GetEhrStatus(sessionId, ehrId, LatestTrunkVersion));
            return statuses.ToArray();
        }

        private static XVersionedObject<EhrStatus> VersionedEhrStatus(IVersion version)
        {
            XVersionedObject<EhrStatus> versionedObject = new XVersionedObject<EhrStatus>();
            // Uid is the version's owner, the versioned status object. The extract carries just
            // this one version, hence the count of 1.
            versionedObject.Uid = version.OwnerId;
            versionedObject.ExtractVersionCount = 1;
            versionedObject.Versions = new TalroTor.OpenEhrV1.Support.Assumed.List<OriginalVersion<EhrStatus>>();
            versionedObject.Versions.Add(new OriginalVersion<EhrStatus>(version));
            return versionedObject;
        }

        #endregion

        #region Query

        public IResultSet RunAndRetrieveQuery(string sessionId, string queryStatement)
        {
            return proxy.RunAndRetrieveQuery(sessionId, queryStatement);
        }

        /// <summary>
        /// The service queries the data as it is now; it has no operation for an earlier commit
        /// time.
        /// </summary>
        public IResultSet ExcecuteQuery(string sessionId, string queryStatement, string timeCommitted)
        {
            // Any non-null timeCommitted throws. null runs exactly the call RunAndRetrieveQuery
            // makes.
            if (timeCommitted != null)
                throw new NotSupportedException("The EHR service queries the current data only.");
            return proxy.RunAndRetrieveQuery(sessionId, queryStatement);
        }

        public void RunQuery(string sessionId, string queryId, string queryStatement)
        {
            proxy.RunQuery(sessionId, queryId, queryStatement);
        }

        public void RunQuery(string sessionId, string queryId, string queryStatement, string timeCommitted)
        {
            // Same rule as ExcecuteQuery: only a null timeCommitted reaches the service.
            if (timeCommitted != null)
                throw new NotSupportedException("The EHR service queries the current data only.");
            proxy.RunQuery(sessionId, queryId, queryStatement);
        }

        public IResultSet RetreiveResults(string sessionId, string queryId, int maxResults)
        {
            // maxResults passes through unchanged; HasResults calls this same operation with 0.
            return proxy.RetreiveResults(sessionId, queryId, maxResults);
        }

        /// <summary>
        /// Retrieving no rows tells how many results are left to retrieve.
        /// </summary>
        public bool HasResults(string sessionId, string queryId)
        {
            return proxy.RetreiveResults(sessionId, queryId, 0).TotalResults > 0;
        }

        public void ReleaseResults(string sessionId, string queryId)
        {
            // The service operation has the singular name ReleaseResult.
            proxy.ReleaseResult(sessionId, queryId);
        }

        public void RunExtract(string sessionId, string queryId, string queryStatement,
            DvInterval<DvDateTime> commitTimeInterval, IEnumerable<DvCodedText> lifecycleStates)
        {
            // Throws for every input; nothing is sent to the service.
            throw new NotSupportedException("The EHR service has no extract operation.");
        }

        #endregion
    }
}
