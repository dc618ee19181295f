namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>Constraint on an interval whose bounds are both constrained by one constraint.</summary>
	public class CONSTRAINT_GENERIC_INTERVAL<T> : CONSTRAINT_INTERVAL where T : CONSTRAINT, new()
	{
		public CONSTRAINT_GENERIC_INTERVAL() : this(new T())
		{
		}

		public CONSTRAINT_GENERIC_INTERVAL(CONSTRAINT a_bound) : base(a_bound, a_bound)
		{
		}
	}
}
