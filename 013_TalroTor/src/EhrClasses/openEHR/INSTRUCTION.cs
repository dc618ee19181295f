namespace EhrClasses.openEHR
{
	/// <summary>An instruction of things to be done, as its activities.</summary>
	public class INSTRUCTION : CARE_ENTRY
	{
		private EhrList<ACTIVITY> _activities = new EhrList<ACTIVITY>();

		public EhrList<ACTIVITY> Activities { get { return _activities; } }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return _activities.ToArray();
		}

		protected override void CopyContents()
		{
			_activities = CopyList(_activities, this);
		}
	}
}
