namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>Constraint on an identifier; any identifier is allowed.</summary>
	public class CONSTRAINT_IDENTIFIER : CONSTRAINT
	{
		public CONSTRAINT_IDENTIFIER() : base(ConstraintType.IDENTIFIER)
		{
		}
	}
}
