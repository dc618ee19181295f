using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>
	/// A party taking part in an activity, with its function, mode and time, held by the context
	/// or entry it belongs to. A participation of prototype status is the pattern of further ones.
	/// </summary>
	public class PARTICIPATION
	{
		private PathedObject _owner;

		public PARTICIPATION(PathedObject a_owner)
		{
			_owner = a_owner;
		}

		public EHR_OBJECT.ObjectStatus Status { get; set; }
		public PARTY_PROXY Performer { get; set; }
		public DV_TEXT Function { get; set; }
		public DV_CODED_TEXT Mode { get; set; }
		public DV_INTERVAL<DV_DATE_TIME> Time { get; set; }

		/// <summary>A copy held by another owner, as a new participation.</summary>
		public object Clone(PathedObject a_owner)
		{
			PARTICIPATION copy = (PARTICIPATION)MemberwiseClone();
			copy._owner = a_owner;
			copy.Status = EHR_OBJECT.ObjectStatus.Normal;
			return copy;
		}
	}
}
