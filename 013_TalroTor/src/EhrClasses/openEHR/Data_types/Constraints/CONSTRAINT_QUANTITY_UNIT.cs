using System.Globalization;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>
	/// The limits of a quantity's magnitude in one unit, and its precision (-1 when not given).
	/// </summary>
	public class CONSTRAINT_QUANTITY_UNIT : CONSTRAINT
	{
		private string _unit;
		private readonly Limits<double> _limits = new Limits<double>();
		private int _precision = -1;

		public CONSTRAINT_QUANTITY_UNIT() : base(ConstraintType.QuanityUnit)
		{
		}

		public string Unit
		{
			get { return _unit; }
			set { _unit = value; }
		}

		public bool HasMinimumValue { get { return _limits.HasLower; } }
		public bool HasMaximumValue { get { return _limits.HasUpper; } }
		public bool IncludesMinimum { get { return _limits.IncludesLower; } }
		public bool IncludesMaximum { get { return _limits.IncludesUpper; } }
		public double MinimumValue { get { return _limits.Lower; } }
		public double MaximumValue { get { return _limits.Upper; } }

		public int Precision
		{
			get { return _precision; }
		}

		/// <summary>
		/// Sets the limits from an interval text: "a..b", "&gt;a..&lt;b", "&gt;=a", "&lt;b", "a",
		/// optionally between bars, with "*" or nothing for an open end.
		/// </summary>
		public void SetLimitsFromString(string a_range)
		{
			_limits.Parse(a_range, s => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture));
		}

		internal bool Contains(double a_magnitude)
		{
			return _limits.Contains(a_magnitude);
		}
	}
}
