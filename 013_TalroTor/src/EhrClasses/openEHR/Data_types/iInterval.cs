namespace EhrClasses.openEHR.Data_types
{
	/// <summary>An interval of ordered values, whatever their type.</summary>
	public interface iInterval
	{
		DV_ORDERED LowerDvOrdered();
	}
}
