using System.Collections.Generic;
using DesignByContract;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>
	/// Constraint on a duration: the ADL pattern of allowed units (e.g. PYMWDTHMS, the letters
	/// after T being time units) and an optional range of ISO 8601 durations.
	/// </summary>
	public class CONSTRAINT_DURATION : CONSTRAINT
	{
		private string _pattern = "PYMWDTHMS";
		private string _minimum;
		private string _maximum;
		private bool _includesMinimum = true;
		private bool _includesMaximum = true;

		public CONSTRAINT_DURATION() : base(ConstraintType.DURATION)
		{
		}

		public string Pattern
		{
			get { return _pattern; }
			set { _pattern = value; }
		}

		public string Minimum { get { return _minimum; } }
		public string Maximum { get { return _maximum; } }

		public bool HasMinimum()
		{
			return !string.IsNullOrEmpty(_minimum);
		}

		public bool HasMaximum()
		{
			return !string.IsNullOrEmpty(_maximum);
		}

		public bool HasRangeConstraint()
		{
			return HasMinimum() || HasMaximum();
		}

		/// <summary>The unit letters of the pattern before T: Y, M, W, D.</summary>
		public string[] AllowedPeriodUnits()
		{
			return Letters(PatternPart(0));
		}

		/// <summary>The unit letters of the pattern after T: H, M, S.</summary>
		public string[] AllowedTimeUnits()
		{
			return Letters(PatternPart(1));
		}

		private string PatternPart(int a_index)
		{
			string p = (_pattern ?? "").TrimStart('P');
			string[] parts = p.Split('T');
			return a_index < parts.Length ? parts[a_index] : "";
		}

		private static string[] Letters(string a_part)
		{
			List<string> letters = new List<string>();
			foreach (char c in a_part)
			{
				if (char.IsLetter(c))
					letters.Add(char.ToUpperInvariant(c).ToString());
			}
			return letters.ToArray();
		}

		/// <summary>Whether a limit is a valid ISO 8601 duration.</summary>
		public bool ValidRangeValue(string a_value)
		{
			return DV_DURATION.ValidStringFormat(a_value);
		}

		/// <summary>Sets the range; an empty limit leaves that end open.</summary>
		public void SetRange(string a_minimum, string a_maximum, bool a_includesMinimum, bool a_includesMaximum)
		{
			Check.Require(string.IsNullOrEmpty(a_minimum) || ValidRangeValue(a_minimum), "minimum must be a duration.");
			Check.Require(string.IsNullOrEmpty(a_maximum) || ValidRangeValue(a_maximum), "maximum must be a duration.");
			_minimum = a_minimum;
			_maximum = a_maximum;
			_includesMinimum = a_includesMinimum;
			_includesMaximum = a_includesMaximum;
		}
	}
}
