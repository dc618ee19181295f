using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR
{
	/// <summary>
	/// One activity of an instruction: its description, its timing and the archetypes of the
	/// actions that carry it out.
	/// </summary>
	public class ACTIVITY : PathedObject
	{
		public ITEM_STRUCTURE Description { get; set; }
		public DV_PARSABLE Timing { get; set; }
		public string ActionArchetypeId { get; set; }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return OBSERVATION.Structures(Description);
		}

		internal override object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				case "description": return Description;
				case "timing": return Timing;
				default: return base.AttributeValue(a_attribute);
			}
		}

		protected override void CopyContents()
		{
			Description = CopyChild(Description);
		}
	}
}
