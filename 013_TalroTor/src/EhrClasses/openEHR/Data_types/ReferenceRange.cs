using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>A reference range of an ordered value: its meaning and the interval of values.</summary>
	public class ReferenceRange
	{
		private readonly CONSTRAINT.ConstraintType _type;
		private readonly DV_TEXT _meaning = new DV_TEXT();
		private DATA_VALUE _range;

		/// <summary>A range for values of the kind.</summary>
		public ReferenceRange(CONSTRAINT.ConstraintType a_type)
		{
			_type = a_type;
		}

		public DV_TEXT Meaning
		{
			get { return _meaning; }
		}

		public void SetRange(iInterval a_range)
		{
			DesignByContract.Check.Require(a_range.LowerDvOrdered() == null || a_range.LowerDvOrdered().DataConstraint == null
				|| a_range.LowerDvOrdered().DataConstraint.DataConstraintType == _type, "range must be of the values' kind.");
			_range = (DATA_VALUE)a_range;
		}
	}
}
