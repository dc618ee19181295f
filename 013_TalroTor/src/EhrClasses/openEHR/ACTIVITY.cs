using EhrClasses.openEHR.Data_structures;

namespace EhrClasses.openEHR
{
	/// <summary>One activity of an instruction, described by its description.</summary>
	public class ACTIVITY : PathedObject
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
