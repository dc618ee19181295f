namespace EhrClasses.openEHR.Data_types
{
	/// <summary>The kinds of proportion of the reference model, with their codes 0 to 4.</summary>
	public enum ProportionKind
	{
		RATIO = 0,
		UNITARY = 1,
		PERCENT = 2,
		FRACTION = 3,
		RATE = 4
	}
}
