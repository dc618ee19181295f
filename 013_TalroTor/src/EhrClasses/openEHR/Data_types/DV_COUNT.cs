/*
 * Stores a whole-number count read from text. SetFromString strips any leading magnitude status
 * through the base class, parses the rest as an invariant-culture int and checks it against the
 * count constraint. It then stores the count and raises OnValueChanged.
 */
using System.Globalization;
using DesignByContract;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>A count, checked against the limits of its constraint.</summary>
	public class DV_COUNT : DV_QUANTIFIED
	{
		private int _magnitude;

		public DV_COUNT() : this(new CONSTRAINT_COUNT())
		{
		}

		public DV_COUNT(CONSTRAINT_COUNT a_constraint) : base(a_constraint)
		{
		}

		public new CONSTRAINT_COUNT DataConstraint
		{
			get { return (CONSTRAINT_COUNT)base.DataConstraint; }
			set { base.DataConstraint = value; }
		}

		public override void SetFromString(string a_value)
		{
			Check.Require(a_value != null, "count must not be null.");
			int magnitude;
			// For example, "<= 12" keeps "<=" as the magnitude status and parses 12, while "1.5"
			// fails because the Integer style allows no decimal point.
			Check.Require(int.TryParse(TakeMagnitudeStatus(a_value), NumberStyles.Integer, CultureInfo.InvariantCulture, out magnitude), "'" + a_value + "' is not a count.");
			Check.Require(DataConstraint == null || DataConstraint.Contains(magnitude), "count " + a_value + " is not allowed by the constraint.");
			_magnitude = magnitude;
			OnValueChanged();
		}
	}
}
