using EhrClasses.openEHR.Common.Generic;

namespace EhrClasses.openEHR.WorkFlow
{
	/// <summary>The instruction and activity an action carried out.</summary>
	public class INSTRUCTION_DETAILS : PathedObject
	{
		public LOCATABLE_REF InstructionId { get; set; }
		public string ActivityID { get; set; }
	}
}
