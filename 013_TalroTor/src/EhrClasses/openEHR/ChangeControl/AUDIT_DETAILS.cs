using System.Globalization;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.ChangeControl
{
	/// <summary>Audit of a commit: the system committed to, who committed and the kind of change.</summary>
	public class AUDIT_DETAILS
	{
		public string SystemID { get; set; }
		public PARTY_PROXY Committer { get; set; }
		public DV_CODED_TEXT ChangeType { get; private set; }

		/// <summary>Sets the change type as its openEHR coded text, e.g. 249 creation.</summary>
		public void SetChangeType(ChangeType a_changeType)
		{
			ChangeType = new DV_CODED_TEXT(a_changeType.ToString().ToLower(CultureInfo.InvariantCulture),
				((int)a_changeType).ToString(CultureInfo.InvariantCulture), "openehr", "");
		}
	}
}
