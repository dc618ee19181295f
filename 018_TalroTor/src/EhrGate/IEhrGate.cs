/*
 * Declares the contract of a gateway to electronic health records built on openEHR reference model
 * types: sessions, EHR creation and selection, contributions, composition editing and reading, AQL
 * query registration and execution, and named result sets. Editing methods hand back
 * ICompositionBuilder objects, while query and lookup methods hand back EhrGateApi.IResultSet
 * instances keyed by caller-chosen string ids. The interface holds no state and fixes no call
 * order itself. Members without identifying parameters, such as CloseSession, HasCurrentEhr and
 * RollbackContribution, can only act on whatever the implementing object holds.
 */
using System;
using System.Configuration;
using TalroTor.Logging;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using TalroTor.Common;
using Lanrafen.KnowledgeRepositoryClient;
using TalroTor.Common.Caching;
using TalroTor.EhrGate;
using TalroTor.EhrGate.ArchetypedBuilder;
using TalroTor.EhrExtract;
using TalroTor.EhrBank;
using TalroTor.EhrBank.VirtualEhrApi;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Support.Assumed;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.AM.Archetype;
using TalroTor.OpenEhrV1.OperationalTemplate;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.OpenEhrV1.DataTypes.Uri;
using TalroTor.OpenEhrV1.Terminology;

namespace TalroTor.EhrGate
{
	/// <summary>
	/// Enterprise Library's object builder reads these two attributes to pick EhrGateCustomFactory
	/// for building implementations from configuration and DefaultNameRetriever for resolving the
	/// configuration name.
	/// </summary>
	[CustomFactory(typeof(EhrGateCustomFactory))]
    [ConfigurationNameMapper(typeof(DefaultNameRetriever))]
	public interface IEhrGate
	{
		//
		// properties
        //
        EhrGateData Configuration { get;}
        
		//
		// security methods
		//
		// authenticate (register) user
		string AuthenticateUser(string userId, string credentials);
		/// <summary>
		/// Takes no parameters, so its result can depend only on the implementing object, not on
		/// the arguments of an earlier call.
		/// </summary>
		string AuthenticationMessage();

		// open & close session
		string OpenSession(string userId, string authenticationToken);
		/// <summary>
		/// Has a setter as well as a getter, so callers can assign a ticket and not only read one.
		/// </summary>
		string SessionTicket {get; set;}
		void CloseSession();
		bool IsEhrGateSession(string sessionTicket);
		bool HasEhrBankSession();

        // open session to EhrBank without an opened EhrGate session
        void ReopenSession(string userId, string authenticationToken);
        /// <summary>
        /// Unlike the overload above, this one takes no user id or token, so it relies on what the
        /// implementing object already holds.
        /// </summary>
        void ReopenSession();

		//
		// EHR methods
		//

		// create & open & use operations
		HierObjectId CreateEhr(ObjectId subjectId, string subjectNamespace, PartyProxy committer);
		HierObjectId CreateEhr(PartyProxy committer);
        HierObjectId CreateEhr(EhrStatus ehrStatus, PartyProxy committer, PartyRef gatekeeper);
		// find an EHR
		HierObjectId FindEhr(string subjectId, string subjectIdNamespace);
		
		// open existing EHR
		void OpenEhr(HierObjectId ehrId);
		void UseEhr(HierObjectId ehrId);
		void UpdateEhr();
		
		// current ehr
		HierObjectId CurrentEhr {get;}
		bool HasCurrentEhr();
		
		// specific EHR open & close operations
		bool IsOpenEhr(HierObjectId ehrId);
		void CloseEhr(HierObjectId ehrId);
		
		//
		// contribution methods
		//
		string CreateContribution();
		bool HasContribution();
		/// <summary>
		/// The property has no setter, but List&lt;T&gt; is mutable, so a caller holding the
		/// returned list can still add or remove items unless an implementation returns a copy.
		/// </summary>
		List<HierObjectId> ContributionCompositions {get;}
		
		/// <summary>
		/// changeType is a DvCodedText here; IEhrGate2 adds an overload taking AuditChangeType, and
		/// the compiler picks between them by the argument's static type.
		/// </summary>
		void CommitContribution(PartyProxy committer, string comment, DvCodedText changeType);
		void RollbackContribution();
		string GetSubjectId(HierObjectId ehrId, string subjectIdNamespace);
		
		//
		// composition(-related) methods
		//

		ICompositionBuilder CreateComposition(string templateId);
		ICompositionBuilder CreateComposition(string templateId, Composition composition);
		ICompositionBuilder CreateComposition(Composition composition);
		ICompositionBuilder ModifyComposition(HierObjectId compositionId);
		ICompositionBuilder ModifyComposition(HierObjectId compositionId, string templateId);
		ICompositionBuilder ModifyComposition(HierObjectId compositionId, string templateId, bool populateComposition);		
		/// <summary>
		/// These two overloads identify the target by the preceding version's ObjectVersionId
		/// rather than by the composition's HierObjectId, and take a Composition instance.
		/// </summary>
		ICompositionBuilder ModifyComposition(ObjectVersionId precedingVersionUid, string templateId, Composition composition);
		ICompositionBuilder ModifyComposition(ObjectVersionId precedingVersionUid, Composition composition);

	// top-level compositions methods
		void DeleteComposition(HierObjectId compositionId);
		void RevertComposition(HierObjectId compositionId);
        DvEhrUri UriOfItem(Locatable item);
        DvEhrUri UriOfItem(Locatable item, string versionTime);
        ObjectRef ObjectRefOfItem(Locatable item, bool versionSpecific);

		// get views into compositions
		TalroTor.EhrGateApi.IResultSet GetCandidateCompositions(string resultsId, string[] compositionPaths, ArchetypeId compositionArchetypeId, string compositionCriteria);
        TalroTor.EhrGateApi.IResultSet GetCandidateCompositions(string resultsId, string[] compositionPaths, ArchetypeId compositionArchetypeId, string[] compositionCriteria);
		string[] QueryCompositions(string queryId);
		
		// get open content
		IComposition GetComposition(ObjectVersionId versionUid);
		IComposition GetComposition(HierObjectId compositionId, string versionTime);
		IComposition GetComposition(HierObjectId compositionId);
        TalroTor.EhrGateApi.VersionedComposition GetVersionedComposition(HierObjectId compositionId);
		bool HasComposition(HierObjectId compositionId);
		
		// get encapsulated content
		DvEncapsulated GetOriginalContent(ObjectVersionId versionUid);
		
		//
		// aql query methods
		//
		void RegisterQuery(string queryId, string queryStatement);
		bool  HasRegisteredQuery(string queryId);
		void CreateQuery(string queryId);
		bool HasQuery(string queryId);
		void SetQueryStatement(string queryId, string statement);
		void SetQueryParameter(string queryId, string name, string value);
		/// <summary>
		/// Calls to this overload raise a compiler warning carrying the message shown; it returns
		/// an int, while RunQuery returns nothing.
		/// </summary>
		[Obsolete("Use RunQuery")]
		int ExecuteQuery(string queryId);
		void RunQuery(string queryId);
		
		void RunQuery(string queryId, string queryStatement);
		void RunQuery(string queryId, string queryStatement, string timeCommitted);
		
		TalroTor.EhrGateApi.IResultSet ExecuteQuery(string resultSetId, string queryStatement);
		TalroTor.EhrGateApi.IResultSet ExecuteQuery(string resultSetId, string queryStatement, string timeCommitted);
		/// <summary>
		/// Overload resolution separates this from the (string, string) form above only by the type
		/// of the second argument, bool versus string.
		/// </summary>
		TalroTor.EhrGateApi.IResultSet ExecuteQuery(string queryId, bool replaceResults);
        TalroTor.EhrGateApi.IResultSet ExecuteQuery(string queryId, bool replaceResults, string queryStatement);

		// retrieving results
		TalroTor.EhrGateApi.IResultSet RetrieveResults(string queryId, int maxToRetrieve);
		
        TalroTor.EhrGateApi.IResultSet RetrieveResults(string queryId, string resultsId, bool replaceResults);
		bool HasQueryResults(string queryId);
		void ReleaseQueryResults(string queryId);
		
		//
		// results retrieval
		//
		TalroTor.EhrGateApi.IResultSet GetResults(string resultsId);
		bool HasResults(string resultsId);
		void RemoveResults(string resultsId);
		
		//
		// EHR extract
		//
		HierObjectId SendExtract(ObjectId subjectId, string subjectIdNamespace, UidBasedId[] uids, string versionTime);
	}
}
