using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>Rules that tie the events of a history to its origin.</summary>
	public static class EventList
	{
		/// <summary>A history without an origin takes the time of the event added to it as origin.</summary>
		public static void ProcessOriginTime(EVENT a_event)
		{
			HISTORY history = a_event.Parent as HISTORY;
			if (history == null || a_event.Time == null || (history.Origin != null && history.Origin.Value != null))
				return;
			history.Origin = (DV_DATE_TIME)a_event.Time.Clone();
		}
	}
}
