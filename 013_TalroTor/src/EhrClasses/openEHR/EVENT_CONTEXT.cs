using System.Collections;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR
{
	/// <summary>
	/// The context of a clinical session: its times, setting, place and health care facility,
	/// participations and other context structure. The start time and setting are mandatory in
	/// openEHR, so a context starts with empty ones to be set.
	/// </summary>
	public class EVENT_CONTEXT : PathedObject
	{
		public DV_DATE_TIME StartTime { get; set; } = new DV_DATE_TIME();
		public DV_DATE_TIME EndTime { get; set; }
		public DV_CODED_TEXT Setting { get; set; } = new DV_CODED_TEXT();
		public string Location { get; set; }
		public PARTY_IDENTIFIED HealthCareFacility { get; set; }
		public ArrayList Participations { get; set; }
		public ITEM_STRUCTURE OtherContext { get; set; }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return OtherContext == null ? new EHR_OBJECT[0] : new EHR_OBJECT[] { OtherContext };
		}

		internal override object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				case "start_time": return StartTime;
				case "end_time": return EndTime;
				case "setting": return Setting;
				case "location": return Location;
				case "health_care_facility": return HealthCareFacility;
				case "participations": return Participations;
				case "other_context": return OtherContext;
				default: return base.AttributeValue(a_attribute);
			}
		}

		protected override void CopyContents()
		{
			OtherContext = CopyChild(OtherContext);
			if (Participations != null)
				Participations = new ArrayList(Participations);
		}
	}
}
