/*
 * Builds, fills and sends an EHR extract for the session named by a ticket, holding the extract on
 * that session's current EHR between calls. The constructor picks the extract service once from
 * the settings. CreateExtract must run first for a ticket, since AddComposition and SendExtract
 * require the current EHR to hold an extract. SendExtract hands the extract to the service and
 * then disposes it from the EHR.
 */
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.EhrGateApi;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.EhrGateApi.Security;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Composition;
using DesignByContract;
using TalroTor.OpenEhrV1.Extract.EhrExtract;
using TalroTor.EhrExtract;
using TalroTor.OpenEhrV1;

namespace TalroTor.EhrGate.ExtractManager
{
	/// <summary>
	/// This class provides methods to manage EHR extracts for the EhrGate session 
	/// created provider implementation
	/// </summary>
	class ExtractManager
	{
		/// <summary>
		/// Initializes a new instance of the class <see cref="ExtractManager"/>
		/// </summary>
		public ExtractManager(EhrGateSettings ehrGateSettings)
		{
			Check.Require(ehrGateSettings != null, "ehrGateSettings must not be null");

			// A null or empty provider name falls back to the parameterless service factory call.
			if (string.IsNullOrEmpty(ehrGateSettings.ExtractServiceProvider))
				extractService = ExtractServiceFactory.CreateExtractService();
			else
				extractService = ExtractServiceFactory.CreateExtractService(ehrGateSettings.ExtractServiceProvider);
		}
	
		internal HierObjectId CreateExtract(string sessionTicket, ObjectId subjectId, string subjectIdNamespace)
		{
			Check.Require(subjectId != null, "subjectId must not be null");
			Check.Require(!string.IsNullOrEmpty(subjectIdNamespace), "subjectIdNamespace must not be null or empty");

			PartyIdentified subject = OpenEhrFactory.PersonIdentified(null, subjectIdNamespace, subjectId);
			Session session = SessionManager.Instance[sessionTicket];
			Extract extract = session.CurrentEhr.CreateExtract(subject);
			return extract.Uid;
		}

		internal void AddComposition(string sessionTicket, UidBasedId uid, string versionTime)
		{
			Session session = SessionManager.Instance[sessionTicket];
			Extract extract = session.CurrentEhr.EhrExtract;
			Check.Require(extract != null, "extract must not be null or empty");

			XVersionedObject<Composition> composition;
			ObjectVersionId objversiondid = uid as ObjectVersionId;
			// An ObjectVersionId already names one version, so versionTime is ignored; any other
			// uid is cast to HierObjectId and needs versionTime to choose the version.
			if (objversiondid != null)
			{
				composition = session.CurrentEhr.RetrieveComposition(objversiondid);
			}
			else
			{ 
				Check.Require(!string.IsNullOrEmpty(versionTime), "versionTime must not be null or empty");
				composition = session.CurrentEhr.RetrieveComposition(uid as HierObjectId, versionTime);
			}
			
			// Compositions go into the first chapter's content, so the extract must have at least
			// one chapter.
			EhrExtractContent ehrExtractContent = extract.Chapters[0].Content as EhrExtractContent;
			ehrExtractContent.AddComposition(composition);
		}

		internal void SendExtract(string sessionTicket)
		{
			Session session = SessionManager.Instance[sessionTicket];
			Extract extract = session.CurrentEhr.EhrExtract;
			Check.Require(extract != null, "extract must not be null or empty");

			extractService.SendExtract(extract);
			// Disposal runs only after SendExtract returns, so an exception while sending leaves
			// the extract in place.
			session.CurrentEhr.DisposeExtract();
		}

		/// <summary>
		/// Set once in the constructor and used by every session this manager serves.
		/// </summary>
		IExtractService extractService;

	}
}
