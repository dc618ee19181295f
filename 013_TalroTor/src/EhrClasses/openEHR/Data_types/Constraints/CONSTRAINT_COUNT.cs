/*
 * Holds the integer limits a count must lie within: SetLimitsFromString fills one shared
 * Limits<int> from interval text, the properties read its bounds, and Contains tests a count
 * against them.
 */
using System.Globalization;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>The limits of a count.</summary>
	public class CONSTRAINT_COUNT : CONSTRAINT
	{
		private readonly Limits<int> _limits = new Limits<int>();

		public CONSTRAINT_COUNT() : base(ConstraintType.COUNT)
		{
		}

		public bool HasMinimumValue { get { return _limits.HasLower; } }
		public bool HasMaximumValue { get { return _limits.HasUpper; } }
		public bool IncludesMinimum { get { return _limits.IncludesLower; } }
		public bool IncludesMaximum { get { return _limits.IncludesUpper; } }
		public int MinimumValue { get { return _limits.Lower; } }
		public int MaximumValue { get { return _limits.Upper; } }

		/// <summary>Sets the limits from an interval text, as CONSTRAINT_QUANTITY_UNIT does.</summary>
		public void SetLimitsFromString(string a_range)
		{
			// Parsing uses the invariant culture and integer style, so "1,000" or "1.5" makes
			// int.Parse throw, while "0..*" gives only a lower limit of 0.
			_limits.Parse(a_range, s => int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture));
		}

		internal bool Contains(int a_count)
		{
			return _limits.Contains(a_count);
		}
	}
}
