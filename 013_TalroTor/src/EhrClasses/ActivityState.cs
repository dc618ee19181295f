namespace EhrClasses
{
	/// <summary>Whether the record objects of an object have yet to be generated from it.</summary>
	public enum ActivityState
	{
		Ungenerated
	}
}
