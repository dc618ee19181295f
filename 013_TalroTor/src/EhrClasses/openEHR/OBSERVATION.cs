using EhrClasses.openEHR.Data_structures;

namespace EhrClasses.openEHR
{
	/// <summary>Something observed or measured, as a history of events.</summary>
	public class OBSERVATION : CARE_ENTRY
	{
		public HISTORY Data { get; set; }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return Data == null ? new EHR_OBJECT[0] : new EHR_OBJECT[] { Data };
		}

		protected override void CopyContents()
		{
			if (Data != null)
				Data = (HISTORY)Data.Clone(this, Data.PathPrefix);
		}
	}
}
