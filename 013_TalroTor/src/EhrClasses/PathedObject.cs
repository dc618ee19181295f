namespace EhrClasses
{
	/// <summary>An object of a structure that has a place, and so a path, under its parent.</summary>
	public abstract class PathedObject : EHR_OBJECT
	{
	}
}
