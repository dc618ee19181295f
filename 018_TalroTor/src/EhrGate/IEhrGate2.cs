/*
 * Extends the gateway contract with template and archetype retrieval, EHR deletion and multi-EHR
 * lookup, a system id, path-and-mapping based query views, directory editing and EHR status
 * editing. Like the base interface it only declares signatures. Directory and status changes go
 * through the IDirectoryBuilder and IEhrStatusBuilder objects returned by the Create, Modify and
 * Amend methods.
 */
using System.Collections.Generic;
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
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Terminology;

namespace TalroTor.EhrGate
{
	/// <summary>
	/// Deriving from IEhrGate means any implementation must also supply every base member, and a
	/// reference of this type exposes both sets.
	/// </summary>
	public interface IEhrGate2: IEhrGate
	{
		//
		// new permits us to retrieve directly original op. "file"
		//
		
		OperationalTemplate GetTemplate (TemplateId templateId);
		Archetype GetArchetype (ArchetypeId archetypeId);
		void CommitContribution(PartyProxy committer, string comment, AuditChangeType changeType);
		
		//
		// EHR management

        void DeleteEhr(HierObjectId ehrId, PartyProxy committer);
        /// <summary>
        /// Returns an IList, so several EHRs may match one subject, unlike the single HierObjectId
        /// from FindEhr.
        /// </summary>
        IList<HierObjectId> FindEHRs(PartyRef subjectId);
		
		//
		// system identification
		//
		string SystemId {get;}
		
		//
		// aql query methods
		//
		TalroTor.EhrGateApi.IResultSet ExecuteQuery(string queryId, string[] itemPaths, string[] mappings, bool replaceResults);
		TalroTor.EhrGateApi.IResultSet ExecuteQuery(string queryId, string queryStatement, string[] itemPaths, string[] mappings);
		
		// retrieving results
		TalroTor.EhrGateApi.IResultSet RetrieveView(string queryId, string viewExpression, int maxToRetrieve);
		TalroTor.EhrGateApi.IResultSet RetrieveView(string queryId, string[] itemPaths, string[] mappings, int maxToRetrieve);
		Composition[] GetCompositions(IEnumerable<ObjectRef> items);
		/// <summary>
		/// Unlike the ExecuteQuery and RetrieveView overloads, itemPaths and mappings are single
		/// strings here rather than arrays.
		/// </summary>
		TalroTor.EhrGateApi.IResultSet GetCompositionView(ObjectVersionId versionUid, string itemPaths, string mappings);

		//
		// directory methods
		//
		
		bool HasDirectory();
		Folder GetDirectory();
		
		IDirectoryBuilder CreateDirectory(ArchetypeId archetypeId);
		IDirectoryBuilder CreateDirectory(Folder directory);
		IDirectoryBuilder ModifyDirectory();
		IDirectoryBuilder ModifyDirectory(Folder directory);
        IDirectoryBuilder GetDirectoryContext();
        /// <summary>
        /// GetDirectoryContext, CreateDirectory and ModifyDirectory all return IDirectoryBuilder,
        /// so an in-progress directory edit has the same type whichever way it is obtained.
        /// </summary>
        bool HasDirectoryContext();
		
		//
		// EHR status methods
		//
		
		// to read
		EhrStatus GetEhrStatus ();
		
		// to create
		IEhrStatusBuilder ModifyEhrStatus();
		IEhrStatusBuilder ModifyEhrStatus(EhrStatus ehrStatus);
		/// <summary>
		/// ModifyEhrStatus(EhrStatus) and AmendEhrStatus share the same signature and differ only
		/// by name.
		/// </summary>
		IEhrStatusBuilder AmendEhrStatus(EhrStatus ehrStatus);
		
		// to store/retrieve in progress
        IEhrStatusBuilder GetEhrStatusBuilder();
        bool HasEhrStatusBuilder();
		
	// for EhrGate2 interface
		PartySelf CurrentSubject {get;}
	}
}
