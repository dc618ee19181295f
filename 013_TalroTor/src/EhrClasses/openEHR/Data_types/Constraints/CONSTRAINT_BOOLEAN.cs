namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>Constraint on a boolean; any true or false is allowed.</summary>
	public class CONSTRAINT_BOOLEAN : CONSTRAINT
	{
		public CONSTRAINT_BOOLEAN() : base(ConstraintType.BOOLEAN)
		{
		}
	}
}
