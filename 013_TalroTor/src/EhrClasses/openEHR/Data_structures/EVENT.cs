/*
 * Holds an event's time, data and state, resolving their openEHR attribute names and giving a copy
 * its own data, state and time.
 */
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>An event of a history: its time, data and state.</summary>
	public class EVENT : PathedObject
	{
		public DV_DATE_TIME Time { get; set; }
		public ITEM_STRUCTURE Data { get; set; }
		public ITEM_STRUCTURE State { get; set; }

		public override EHR_OBJECT[] ContainedObjects()
		{
			// Time is a data value, not a structure, so only data and state are returned.
			return OBSERVATION.Structures(Data, State);
		}

		internal override object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				case "time": return Time;
				case "data": return Data;
				case "state": return State;
				default: return base.AttributeValue(a_attribute);
			}
		}

		protected override void CopyContents()
		{
			Data = CopyChild(Data);
			State = CopyChild(State);
			// The time is cloned rather than shared, and only when one is set.
			if (Time != null)
				Time = (DV_DATE_TIME)Time.Clone();
		}
	}
}
