namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>A history of events, as an observation records them.</summary>
	public class HISTORY : PathedObject
	{
		private EhrList<EVENT> _events = new EhrList<EVENT>();

		public EhrList<EVENT> Events { get { return _events; } }

		/// <summary>Places every event under this history, so each has its parent and path.</summary>
		public void PopulateAllEvents()
		{
			foreach (EVENT e in _events)
			{
				e.Parent = this;
				if (string.IsNullOrEmpty(e.PathPrefix))
					e.PathPrefix = "events";
			}
		}

		public override EHR_OBJECT[] ContainedObjects()
		{
			return _events.ToArray();
		}

		protected override void CopyContents()
		{
			_events = CopyList(_events, this);
		}
	}
}
