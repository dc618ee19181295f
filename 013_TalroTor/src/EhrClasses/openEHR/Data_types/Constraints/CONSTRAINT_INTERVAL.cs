namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>Constraint on an interval: the constraints of its lower and upper bounds.</summary>
	public class CONSTRAINT_INTERVAL : CONSTRAINT
	{
		private CONSTRAINT _lower;
		private CONSTRAINT _upper;

		public CONSTRAINT_INTERVAL(CONSTRAINT a_lower, CONSTRAINT a_upper) : base(ConstraintType.INTERVAL)
		{
			_lower = a_lower;
			_upper = a_upper;
		}

		public CONSTRAINT Lower
		{
			get { return _lower; }
		}

		public CONSTRAINT Upper
		{
			get { return _upper; }
		}

		/// <summary>The kind of the bounds, taken from the upper bound or else the lower.</summary>
		public ConstraintType TypeOfInterval()
		{
			CONSTRAINT bound = _upper ?? _lower;
			return bound == null ? ConstraintType.NULL : bound.DataConstraintType;
		}

		internal override CONSTRAINT Copy()
		{
			CONSTRAINT_INTERVAL copy = (CONSTRAINT_INTERVAL)base.Copy();
			copy._lower = _lower == null ? null : _lower.Copy();
			copy._upper = _upper == null ? null : _upper.Copy();
			return copy;
		}
	}
}
