namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>The constraint of a value of any data type.</summary>
	internal class CONSTRAINT_ANY : CONSTRAINT
	{
		internal CONSTRAINT_ANY() : base(ConstraintType.ANY)
		{
		}
	}
}
