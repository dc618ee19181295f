using System.Globalization;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.WorkFlow
{
	/// <summary>The state an action brought its instruction to, the transition made and the careflow step.</summary>
	public class ISM_TRANSITION : PathedObject
	{
		public InstructionState CurrentState { get; set; }
		public DV_CODED_TEXT Transition { get; set; }
		public DV_CODED_TEXT CareFlowStep { get; set; }

		/// <summary>The state of an openEHR state code, e.g. 532 completed.</summary>
		public static InstructionState GetInstructionState(string a_code)
		{
			InstructionState state = (InstructionState)int.Parse(a_code, CultureInfo.InvariantCulture);
			DesignByContract.Check.Require(System.Enum.IsDefined(typeof(InstructionState), state), a_code + " is not an instruction state code.");
			return state;
		}
	}
}
