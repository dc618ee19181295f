using System.Collections.Generic;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>
	/// A history of events from its origin, as an observation records them, with its period,
	/// duration and summary.
	/// </summary>
	public class HISTORY : PathedObject
	{
		private EhrList<EVENT> _events;

		public HISTORY()
		{
			_events = new EhrList<EVENT>(this, "events");
		}

		public DV_DATE_TIME Origin { get; set; }
		public DV_DURATION Period { get; set; }
		public DV_DURATION Duration { get; set; }
		public ITEM_STRUCTURE Summary { get; set; }

		public EhrList<EVENT> Events { get { return _events; } }

		/// <summary>
		/// Makes every event of the history one in use, patterns included, each placed under the
		/// history, so all of them are shown.
		/// </summary>
		public void PopulateAllEvents()
		{
			foreach (EVENT e in _events)
			{
				e.Parent = this;
				e.PathPrefix = "events";
				if (e.Status == ObjectStatus.Prototype)
					e.Status = ObjectStatus.Normal;
			}
		}

		public override EHR_OBJECT[] ContainedObjects()
		{
			List<EHR_OBJECT> objects = new List<EHR_OBJECT>(_events.ToArray());
			if (Summary != null)
				objects.Add(Summary);
			return objects.ToArray();
		}

		internal override object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				case "origin": return Origin;
				case "period": return Period;
				case "duration": return Duration;
				case "summary": return Summary;
				case "events": return _events;
				default: return base.AttributeValue(a_attribute);
			}
		}

		protected override void CopyContents()
		{
			_events = _events.CopyFor(this);
			Summary = CopyChild(Summary);
		}
	}
}
