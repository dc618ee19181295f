using EhrClasses.openEHR.Data_structures;

namespace EhrClasses.openEHR
{
	/// <summary>An administrative entry.</summary>
	public class ADMIN_ENTRY : ENTRY
	{
		public ITEM_STRUCTURE Data { get; set; }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return Data == null ? new EHR_OBJECT[0] : new EHR_OBJECT[] { Data };
		}

		protected override void CopyContents()
		{
			if (Data != null)
				Data = (ITEM_STRUCTURE)Data.Clone(this, Data.PathPrefix);
		}
	}
}
