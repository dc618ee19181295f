using System.Globalization;
using DesignByContract;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>
	/// A quantity: magnitude and units, checked against the units and limits of its constraint.
	/// Its text form is the magnitude, a space and the units, e.g. 120 mm[Hg].
	/// </summary>
	public class DV_QUANTITY : DV_QUANTIFIED
	{
		private double _magnitude;
		private string _units;
		private int _precision = -1;

		public DV_QUANTITY() : this(new CONSTRAINT_QUANTITY())
		{
		}

		public DV_QUANTITY(CONSTRAINT_QUANTITY a_constraint) : base(a_constraint)
		{
		}

		public new CONSTRAINT_QUANTITY DataConstraint
		{
			get { return (CONSTRAINT_QUANTITY)base.DataConstraint; }
			set { base.DataConstraint = value; }
		}

		/// <summary>Decimal places of the magnitude; -1 when not given, 0 for a whole number.</summary>
		public int Precision
		{
			get { return _precision; }
			set { _precision = value; }
		}

		public override void SetFromString(string a_value)
		{
			Check.Require(!string.IsNullOrEmpty(a_value), "quantity must not be empty.");
			string s = TakeMagnitudeStatus(a_value);
			int space = s.IndexOf(' ');
			string number = space < 0 ? s : s.Substring(0, space);
			string units = space < 0 ? "" : s.Substring(space + 1).Trim();
			double magnitude;
			Check.Require(double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out magnitude), "'" + a_value + "' is not a quantity.");
			Check.Require(DataConstraint == null || DataConstraint.IsAllowed(magnitude, units), "quantity " + a_value + " is not allowed by the constraint.");
			_magnitude = magnitude;
			_units = units;
			OnValueChanged();
		}

		/// <summary>Whether no quantity has been given: units are set with every magnitude.</summary>
		public override bool isNull()
		{
			return _units == null;
		}

		public override string ToString()
		{
			return _magnitude.ToString("R", CultureInfo.InvariantCulture) + " " + _units;
		}
	}
}
