/*
 * Models an action entry with its time, description, state transition and instruction details,
 * mapping openEHR attribute names onto them and giving a copy its own owned children.
 */
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.WorkFlow;

namespace EhrClasses.openEHR
{
	/// <summary>
	/// Something done: when, its description, the state transition it made and the instruction
	/// activity it carried out.
	/// </summary>
	public class ACTION : CARE_ENTRY
	{
		public DV_DATE_TIME DateTime { get; set; }
		public ITEM_STRUCTURE Description { get; set; }
		public ISM_TRANSITION IsmTransition { get; set; }
		public INSTRUCTION_DETAILS InstructionDetails { get; set; }

		public override EHR_OBJECT[] ContainedObjects()
		{
			// Only the description and protocol count as contained structures; the time,
			// transition and instruction details do not.
			return OBSERVATION.Structures(Description, Protocol);
		}

		internal override object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				// The openEHR attribute "time" is held in the DateTime property.
				case "time": return DateTime;
				case "description": return Description;
				case "ism_transition": return IsmTransition;
				case "instruction_details": return InstructionDetails;
				default: return base.AttributeValue(a_attribute);
			}
		}

		protected override void CopyContents()
		{
			// The care entry's step runs first, giving the copy its own protocol before the
			// description and transition are copied.
			base.CopyContents();
			Description = CopyChild(Description);
			IsmTransition = CopyChild(IsmTransition);
		}
	}
}
