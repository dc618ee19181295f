namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>Constraint on a proportion; any ratio is allowed.</summary>
	public class CONSTRAINT_PROPORTION : CONSTRAINT
	{
		public CONSTRAINT_PROPORTION() : base(ConstraintType.PROPORTION)
		{
		}
	}
}
