using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.ChangeControl
{
	/// <summary>
	/// A version of an object: its id, the version it follows, the audit of its commit, the
	/// contribution it was committed in, its lifecycle state (complete unless set) and its data.
	/// </summary>
	public abstract class VERSION
	{
		private readonly AUDIT_DETAILS _commitAudit = new AUDIT_DETAILS();
		private readonly DV_CODED_TEXT _lifeCycleState = new DV_CODED_TEXT("complete", "532", "openehr", "");

		public OBJECT_VERSION_ID UID { get; set; }
		public OBJECT_VERSION_ID PrecedingVersionUID { get; set; }
		public OBJECT_REF Contribution { get; set; }
		public EHR_OBJECT Data { get; set; }

		public AUDIT_DETAILS CommitAudit
		{
			get { return _commitAudit; }
		}

		public DV_CODED_TEXT LifeCycleState
		{
			get { return _lifeCycleState; }
		}
	}
}
