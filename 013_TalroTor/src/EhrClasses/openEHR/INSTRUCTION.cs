/*
 * Care entry holding a narrative and a list of activities. The constructor ties that list to this
 * entry under the name "activities". Contained objects list the activities first, then the
 * protocol if present. On copying, the list is rebuilt for the copy.
 */
using System.Collections.Generic;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR
{
	/// <summary>An instruction of things to be done: its narrative and its activities.</summary>
	public class INSTRUCTION : CARE_ENTRY
	{
		private EhrList<ACTIVITY> _activities;

		public INSTRUCTION()
		{
			_activities = new EhrList<ACTIVITY>(this, "activities");
		}

		public DV_TEXT Narrative { get; set; }

		public EhrList<ACTIVITY> Activities { get { return _activities; } }

		public override EHR_OBJECT[] ContainedObjects()
		{
			List<EHR_OBJECT> objects = new List<EHR_OBJECT>(_activities.ToArray());
			objects.AddRange(OBSERVATION.Structures(Protocol));
			return objects.ToArray();
		}

		internal override object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				case "activities": return _activities;
				case "narrative": return Narrative;
				default: return base.AttributeValue(a_attribute);
			}
		}

		protected override void CopyContents()
		{
			base.CopyContents();
			// CopyFor is given the copy itself, just as the constructor ties the list to its
			// owner, so the copy does not share the source's list.
			_activities = _activities.CopyFor(this);
		}
	}
}
