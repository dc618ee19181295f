using System.Globalization;
using DesignByContract;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>
	/// A proportion: numerator, denominator and kind. Its text form gives the kind: numerator% for
	/// a percentage, the numerator alone for a unitary proportion, numerator:denominator for a
	/// ratio and numerator/denominator for a fraction.
	/// </summary>
	public class DV_PROPORTION : DV_QUANTIFIED
	{
		private double _numerator;
		private double _denominator = 1;
		private ProportionKind _type = ProportionKind.RATIO;
		private int _precision = -1;
		private bool _hasValue;

		public DV_PROPORTION() : this(new CONSTRAINT_PROPORTION())
		{
		}

		public DV_PROPORTION(CONSTRAINT_PROPORTION a_constraint) : base(a_constraint)
		{
		}

		public double Numerator { get { return _numerator; } }
		public double Denominator { get { return _denominator; } }

		public ProportionKind Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public int Precision
		{
			get { return _precision; }
			set { _precision = value; }
		}

		public override void SetFromString(string a_value)
		{
			Check.Require(!string.IsNullOrEmpty(a_value), "proportion must not be empty.");
			string s = TakeMagnitudeStatus(a_value);
			double numerator, denominator = 1;
			string[] parts = s.TrimEnd('%').Split('/', ':');
			Check.Require(double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out numerator), "'" + a_value + "' is not a proportion.");
			if (parts.Length > 1)
				Check.Require(double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out denominator), "'" + a_value + "' is not a proportion.");
			if (s.EndsWith("%"))
			{
				denominator = 100;
				_type = ProportionKind.PERCENT;
			}
			else
				_type = parts.Length == 1 ? ProportionKind.UNITARY : s.Contains(":") ? ProportionKind.RATIO : ProportionKind.FRACTION;
			_numerator = numerator;
			_denominator = denominator;
			_hasValue = true;
			OnValueChanged();
		}

		/// <summary>Whether no proportion has been given.</summary>
		public override bool isNull()
		{
			return !_hasValue;
		}
	}
}
