using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Common
{
	/// <summary>Audit of a system data was fed through: the system, its location, provider, subject, time and version.</summary>
	public class FEEDER_AUDIT_DETAILS
	{
		public string SystemID { get; set; }
		public PARTY_IDENTIFIED Location { get; set; }
		public PARTY_IDENTIFIED Provider { get; set; }
		public PARTY_PROXY Subject { get; set; }
		public DV_DATE_TIME Time { get; set; }
		public string Version { get; set; }
	}
}
