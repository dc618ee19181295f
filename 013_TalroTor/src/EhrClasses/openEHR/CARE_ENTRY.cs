namespace EhrClasses.openEHR
{
	/// <summary>An entry about the care of the subject: observation, evaluation, instruction or action.</summary>
	public abstract class CARE_ENTRY : ENTRY
	{
	}
}
