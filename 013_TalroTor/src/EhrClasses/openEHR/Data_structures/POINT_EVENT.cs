using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>
	/// An event at a point in time, optionally at a fixed offset from the history's origin; it may
	/// be allowed to become an interval event.
	/// </summary>
	public class POINT_EVENT : EVENT
	{
		public bool IntervalSubAllowed { get; set; }
		public DV_DURATION Offset { get; set; }

		public bool HasFixedOffset()
		{
			return Offset != null && Offset.HasValue;
		}
	}
}
