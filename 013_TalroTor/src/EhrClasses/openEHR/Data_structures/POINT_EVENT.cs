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

		/// <summary>An interval event standing where this event stands, with its name, time and data.</summary>
		public INTERVAL_EVENT ToIntervalEvent()
		{
			INTERVAL_EVENT e = new INTERVAL_EVENT();
			e.NodeID = NodeID;
			e.Meaning = Meaning;
			e.Name = Name;
			e.Occurrences = Occurrences;
			e.Status = Status;
			e.Use = Use;
			e.Parent = Parent;
			e.PathPrefix = PathPrefix;
			e.Time = Time;
			e.Data = Data;
			if (Data != null)
				Data.Parent = e;
			return e;
		}
	}
}
