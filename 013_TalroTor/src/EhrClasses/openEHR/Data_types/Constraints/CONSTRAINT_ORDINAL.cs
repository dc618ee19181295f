using System.Collections;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>Constraint on an ordinal: the ordinals (DV_ORDINAL) a value is chosen from.</summary>
	public class CONSTRAINT_ORDINAL : CONSTRAINT
	{
		private ArrayList _allowableValues = new ArrayList();

		public CONSTRAINT_ORDINAL() : base(ConstraintType.ORDINAL)
		{
		}

		public ArrayList AllowableValues
		{
			get { return _allowableValues; }
		}

		internal override CONSTRAINT Copy()
		{
			CONSTRAINT_ORDINAL copy = (CONSTRAINT_ORDINAL)base.Copy();
			copy._allowableValues = new ArrayList(_allowableValues);
			return copy;
		}
	}
}
