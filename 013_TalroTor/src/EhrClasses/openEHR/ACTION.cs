using EhrClasses.openEHR.Data_structures;

namespace EhrClasses.openEHR
{
	/// <summary>Something done, described by its description.</summary>
	public class ACTION : CARE_ENTRY
	{
		public ITEM_STRUCTURE Description { get; set; }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return Description == null ? new EHR_OBJECT[0] : new EHR_OBJECT[] { Description };
		}

		protected override void CopyContents()
		{
			if (Description != null)
				Description = (ITEM_STRUCTURE)Description.Clone(this, Description.PathPrefix);
		}
	}
}
