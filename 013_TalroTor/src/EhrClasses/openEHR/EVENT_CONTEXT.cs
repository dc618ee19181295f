using EhrClasses.openEHR.Data_structures;

namespace EhrClasses.openEHR
{
	/// <summary>The context of a clinical session, with its other context structure.</summary>
	public class EVENT_CONTEXT : PathedObject
	{
		public ITEM_STRUCTURE OtherContext { get; set; }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return OtherContext == null ? new EHR_OBJECT[0] : new EHR_OBJECT[] { OtherContext };
		}

		protected override void CopyContents()
		{
			if (OtherContext != null)
				OtherContext = (ITEM_STRUCTURE)OtherContext.Clone(this, OtherContext.PathPrefix);
		}
	}
}
