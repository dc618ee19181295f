using System.Collections.Generic;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Common
{
	/// <summary>
	/// Where data fed in from another system came from: the audits of the originating and feeder
	/// systems, the ids the items had there and the original content.
	/// </summary>
	public class FEEDER_AUDIT
	{
		private readonly List<DV_IDENTIFIER> _originatingSystemItemIDs = new List<DV_IDENTIFIER>();
		private readonly List<DV_IDENTIFIER> _feederSystemItemIDs = new List<DV_IDENTIFIER>();

		public FEEDER_AUDIT_DETAILS OriginatingSystemAudit { get; set; }
		public FEEDER_AUDIT_DETAILS FeederSystemAudit { get; set; }
		public DV_ENCAPSULATED OriginalContent { get; set; }

		public List<DV_IDENTIFIER> OriginatingSystemItemIDs { get { return _originatingSystemItemIDs; } }
		public List<DV_IDENTIFIER> FeederSystemItemIDs { get { return _feederSystemItemIDs; } }
	}
}
