using System;
using System.Collections.Generic;
using TalroTor;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.EhrGateApi
{
    /// <summary>
    /// The EhrGateApi record manager class is used to manage Ehr objects.
    /// </summary>
    internal class RecordManager
    {
        /// <summary>
        /// the EHR Gate Session to be used to
        /// </summary>
        private EhrGateApi.Security.Session session;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordManager"/> class.
        /// </summary>
        /// <param name="session">The EHR Gate Session to be used to record a Ehr and access its record.</param>
		public RecordManager(Security.Session session)
		{
			// Every server call below passes this session's SessionId, so a session without an ID
			// is rejected here rather than at the first call.
			Check.Require(session != null, "session must not be null");
			Check.Require(!string.IsNullOrEmpty(session.SessionId), "session ID must not be null or empty");
            this.session = session;
		}

        /// <summary>
        /// Create an EHR in the EHR system represented by this EhrGateApi.
        /// </summary>
        /// <param name="ehrStatus">The EHR status.</param>
        /// <param name="auditDetails">The audit details.</param>
        /// <param name="gatekeeper">The Party in charge of the EHR being created.</param>
        /// <returns>the Unique Ehr identifier for the new EHR.</returns>
        public TalroTor.OpenEhrV1.Support.Identification.HierObjectId CreateEhr(TalroTor.OpenEhrV1.Ehr.EhrStatus ehrStatus,
            TalroTor.OpenEhrV1.Common.Generic.AuditDetails auditDetails, TalroTor.OpenEhrV1.Support.Identification.PartyRef gatekeeper)
        {
            TalroTor.OpenEhrV1.Support.Identification.HierObjectId hierObjectId;

            // The arguments go to the server as given; nothing is checked here.
            hierObjectId = session.EhrServer.CreateEhr(this.session.SessionId, ehrStatus, auditDetails, gatekeeper);

            return hierObjectId;
        }

        /// <summary>
        /// Delete the EHR represented by this EhrGateApi.
        /// </summary>
        /// <param name="configSource">The configuration data source.</param>
        /// <param name="ehrId">The ehr ID.</param>
        /// <param name="committer">The party committing the deletion.</param>
        public void DeleteEhr(IConfigurationSource configSource, TalroTor.OpenEhrV1.Support.Identification.HierObjectId ehrId, TalroTor.OpenEhrV1.Common.Generic.PartyProxy committer)
        {
			// The version to delete is built from the latest trunk version, so the EHR ID is
			// needed to find that version and configSource is needed to build and validate it.
			Check.Require(ehrId != null, "ehrId must not be null");
			Check.Require(configSource != null, "configSource must not be null");

            TalroTor.OpenEhrV1.Ehr.VersionedEhrStatus verEhrSts; 
            //first retrieve the EhrStatus version
            if (session.HasEhrContext(ehrId.Value))
            {
                EhrContext.EhrContext ehrContext = EhrContext.EhrContextManager.Instance[EhrContext.EhrContext.EhrContextId(session.SessionId, ehrId.Value)];
                verEhrSts = ehrContext.EhrStatus;
            }
            else
            {
                // Otherwise the EHR and its status at the latest trunk version are read from the
                // server. They are wrapped so both paths give the same VersionedEhrStatus type.
                TalroTor.OpenEhrV1.Ehr.EHR ehr = session.EhrServer.GetEhr(session.SessionId, ehrId);

                // The "as" cast gives null when the status ID is not a HierObjectId, and that null
                // is passed on to the server.
                TalroTor.OpenEhrV1.Extract.Common.XVersionedObject<TalroTor.OpenEhrV1.Ehr.EhrStatus> resVerEhrSts = session.EhrServer.GetEhrStatus(session.SessionId, ehr.EhrStatus.Id as TalroTor.OpenEhrV1.Support.Identification.HierObjectId, "latest_trunk_version"); //return versioned ehrstatus

                verEhrSts = new EhrGateApi.EhrContext.ContextVersionedEhrStatus(resVerEhrSts);
            } 
                
            //delete the last trunk version
            TalroTor.OpenEhrV1.Common.ChangeControl.Version<TalroTor.OpenEhrV1.Ehr.EhrStatus> verEhrStsLastTrunk = verEhrSts.LatestTrunkVersion();
            // The server's system ID is used as the system in both the new version and the
            // contribution audit.
            string systemId = session.EhrServer.GetSystemId(); //for the audit detail
            TalroTor.OpenEhrV1.Support.Identification.HierObjectId serverSystemId = new TalroTor.OpenEhrV1.Support.Identification.HierObjectId(systemId); 

            //build the version << make the version (Ehr status) invalid >>
            TalroTor.EhrGate.ArchetypedBuilder.IEhrStatusBuilder verEhrStatBuilder = TalroTor.EhrGate.ArchetypedBuilder.EhrStatusBuilderVersion.UpdateEhrStatus(
                configSource, null, serverSystemId, TalroTor.OpenEhrV1.Support.Identification.HierObjectId.NewObjectId(),
                verEhrStsLastTrunk.Uid, TalroTor.OpenEhrV1.Terminology.AuditChangeType.Deleted, null);

            //make committer the committer
            TalroTor.OpenEhrV1.Common.ChangeControl.IVersion ver = verEhrStatBuilder.Version;
            // The builder is not given the committer, so it is set here. Validation below must see
            // the version in its final state.
            ver.CommitAudit.Committer = committer;

            //check that it is valid
            TalroTor.OpenEhrV1.RmValidator.Validate(ver, configSource);

            // The contribution audit must agree with the version: the same committer, the change
            // type Deleted, and the current time in UTC.
            TalroTor.OpenEhrV1.Common.Generic.AuditDetails audits = new TalroTor.OpenEhrV1.Common.Generic.AuditDetails(serverSystemId.Value, new TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime.DvDateTime(DateTime.UtcNow), TalroTor.OpenEhrV1.OpenEhrFactory.Instance.DvCodedText(TalroTor.OpenEhrV1.Terminology.AuditChangeType.Deleted), committer, null);

            // The deletion is committed as a contribution that holds this single version.
            TalroTor.EhrBank.CommitStatus status = session.EhrServer.CommitContribution(session.SessionId, ehrId, audits, new TalroTor.OpenEhrV1.Common.ChangeControl.IVersion[] { ver }); 

            // Any status other than OK becomes an ApplicationException that includes the status
            // text.
            if (status != TalroTor.EhrBank.CommitStatus.Succeeded)
                throw new ApplicationException("Commit DeleteEhr failed. (Commit status: " + status.ToString() + ")");
        }

        /// <summary>
        /// Finds the ehr ID for the subject ID.
        /// </summary>
        /// <param name="subjectId">The subject ID local subject ID.</param>
        /// <param name="subjectIdNamespace">The subject ID namespace (using maybe the HL7 Identifier Type Code).</param>
        /// <returns>the EHR ID for this EHR</returns>
        public string FindEhr(string subjectId, string subjectIdNamespace)
        {
            TalroTor.OpenEhrV1.Support.Identification.HierObjectId hierObjectId;
			// The subject is looked up as PartySelf with the ID type "local" in the given
			// namespace.
			hierObjectId = session.EhrServer.FindEhr(session.SessionId, TalroTor.OpenEhrV1.OpenEhrFactory.PartySelf(subjectId, "local", subjectIdNamespace));
			string uid = null;
			// When no EHR is found the result is null rather than an exception.
			if (hierObjectId != null) uid = hierObjectId.Value;
			return uid;
        }

        /// <summary>
        /// Finds the EHRs for the subject. Although in this range of current models.
        /// only one EHR should be retrieved for each subject, the underlying
        /// technology has not been constrained to one EHR per subject ID, so a 
        /// subject could be associated with multiple EHRs if required.
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <returns>the ehr IDs for the supplied subject</returns>
        public IList<TalroTor.OpenEhrV1.Support.Identification.HierObjectId> FindEHRs(TalroTor.OpenEhrV1.Support.Identification.PartyRef subject)
        {
            IList<TalroTor.OpenEhrV1.Support.Identification.HierObjectId> res;
            // More than one ID may come back for a subject. The list is returned unfiltered.
            res = session.EhrServer.FindEHRs(session.SessionId, subject);

            return res;
        }

        /// <summary>
        /// Get the subject ID for a given EHR ID and subject ID namespace;
        /// </summary>
        /// <param name="ehrId">The EHR ID.</param>
        /// <param name="subjectIdNamespace">The subject ID namespace (maybe the HL7 Identifier Type Code).</param>
        /// <returns>the subject ID</returns>
        public string GetSubjectId(string ehrId, string subjectIdNamespace)
        {
            Check.Require(!String.IsNullOrEmpty(ehrId), "The EHR ID must not be null or empty in GetSubjectId function");

            // The string ID is wrapped as a HierObjectId for the server call.
            return session.EhrServer.GetSubjectId(this.session.SessionId, new TalroTor.OpenEhrV1.Support.Identification.HierObjectId(ehrId), subjectIdNamespace);
        }
    }
}
