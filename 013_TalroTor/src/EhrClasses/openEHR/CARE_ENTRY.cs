using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures;

namespace EhrClasses.openEHR
{
	/// <summary>
	/// An entry about the care of the subject (observation, evaluation, instruction or action),
	/// with its protocol and the guideline followed.
	/// </summary>
	public abstract class CARE_ENTRY : ENTRY
	{
		public ITEM_STRUCTURE Protocol { get; set; }
		public OBJECT_REF GuidelineID { get; set; }

		internal override object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				case "protocol": return Protocol;
				case "guideline_id": return GuidelineID;
				default: return base.AttributeValue(a_attribute);
			}
		}

		protected override void CopyContents()
		{
			base.CopyContents();
			Protocol = CopyChild(Protocol);
		}
	}
}
