namespace EhrClasses.openEHR.WorkFlow
{
	/// <summary>The states of the instruction state machine, valued by their openEHR terminology codes.</summary>
	public enum InstructionState
	{
		Active = 245,
		Initial = 524,
		Planned = 526,
		Postponed = 527,
		Cancelled = 528,
		Scheduled = 529,
		Suspended = 530,
		Aborted = 531,
		Completed = 532,
		Expired = 533
	}
}
