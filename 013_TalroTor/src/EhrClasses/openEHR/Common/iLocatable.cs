namespace EhrClasses.openEHR.Common
{
	/// <summary>An object that can be found by path in the record.</summary>
	public interface iLocatable
	{
	}
}
