/*
 * Models an interval of two DV_ORDERED bounds, each with an included flag and an unbounded flag.
 * Constructors build the bounds from a CONSTRAINT_INTERVAL's lower and upper constraints, or take
 * given bounds and form a new CONSTRAINT_INTERVAL from their constraints. SetFromString reads the
 * named parts of the text form and rebuilds each bound it finds through Bound, so the bound keeps
 * its earlier constraint.
 */
using System.Text.RegularExpressions;
using DesignByContract;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>
	/// An interval of ordered values, each end included or not, or unbounded. Its text form is
	/// lower{..}upper{..}includes_lower{true|false}includes_upper{true|false}, an absent bound
	/// being unbounded.
	/// </summary>
	public class DV_INTERVAL<T> : DATA_VALUE, iInterval where T : DV_ORDERED, new()
	{
		/// <summary>
		/// Each match is one name{value} part whose value cannot contain '}'. Text between parts is
		/// ignored, so parts may come in any order, e.g. "upper{10}lower{2}".
		/// </summary>
		private static readonly Regex _part = new Regex(@"(?<name>lower|upper|includes_lower|includes_upper)\{(?<value>[^}]*)\}");

		private T _lower;
		private T _upper;
		/// <summary>
		/// Both ends start included. A text form without includes_* parts leaves these flags as
		/// they were.
		/// </summary>
		private bool _lowerIncluded = true;
		private bool _upperIncluded = true;
		private bool _lowerUnbounded;
		private bool _upperUnbounded;

		public DV_INTERVAL() : this(new T(), new T())
		{
		}

		public DV_INTERVAL(CONSTRAINT a_constraint) : base(a_constraint)
		{
			CONSTRAINT_INTERVAL ci = a_constraint as CONSTRAINT_INTERVAL;
			_lower = Bound(ci == null ? null : ci.Lower);
			_upper = Bound(ci == null ? null : ci.Upper);
		}

		public DV_INTERVAL(T a_lower, T a_upper)
			: base(new CONSTRAINT_INTERVAL(a_lower == null ? null : a_lower.DataConstraint, a_upper == null ? null : a_upper.DataConstraint))
		{
			_lower = a_lower;
			_upper = a_upper;
		}

		/// <summary>Upper end first, then lower, each with whether it is included or unbounded.</summary>
		public DV_INTERVAL(T a_upper, bool a_upperIncluded, bool a_upperUnbounded, T a_lower, bool a_lowerIncluded, bool a_lowerUnbounded)
			: this(a_lower, a_upper)
		{
			_upperIncluded = a_upperIncluded;
			_upperUnbounded = a_upperUnbounded;
			_lowerIncluded = a_lowerIncluded;
			_lowerUnbounded = a_lowerUnbounded;
		}

		/// <summary>
		/// Makes a default T and puts in the constraint only when one is given, so a null keeps
		/// whatever constraint T's parameterless constructor sets.
		/// </summary>
		private static T Bound(CONSTRAINT a_constraint)
		{
			T bound = new T();
			if (a_constraint != null)
				bound.DataConstraint = a_constraint;
			return bound;
		}

		public DV_ORDERED LowerDvOrdered()
		{
			return _lower;
		}

		/// <summary>Whether the bounds of this interval are of the kind.</summary>
		public override bool isAllowedDataType(CONSTRAINT.ConstraintType a_type)
		{
			// Compares the kind reported by the CONSTRAINT_INTERVAL with the requested type. An
			// interval without such a constraint allows no type.
			CONSTRAINT_INTERVAL ci = DataConstraint as CONSTRAINT_INTERVAL;
			return ci != null && ci.TypeOfInterval() == a_type;
		}

		public override void SetFromString(string a_value)
		{
			Check.Require(a_value != null && _part.IsMatch(a_value), "'" + a_value + "' is not an interval.");
			// Both ends are reset to unbounded on every parse, so an end missing from the text
			// becomes unbounded even if it was set before. For example, "lower{2}" leaves the
			// upper end unbounded.
			_lowerUnbounded = _upperUnbounded = true;
			foreach (Match m in _part.Matches(a_value))
			{
				string value = m.Groups["value"].Value;
				switch (m.Groups["name"].Value)
				{
					case "lower":
						// A fresh T carrying the previous bound's constraint is parsed, so the
						// constraint carries over while the earlier bound object is left
						// untouched.
						_lower = Bound(_lower == null ? null : _lower.DataConstraint);
						_lower.SetFromString(value);
						_lowerUnbounded = false;
						break;
					case "upper":
						_upper = Bound(_upper == null ? null : _upper.DataConstraint);
						_upper.SetFromString(value);
						_upperUnbounded = false;
						break;
					case "includes_lower":
						// bool.Parse accepts "true" or "false" in any letter case and throws on
						// anything else.
						_lowerIncluded = bool.Parse(value);
						break;
					case "includes_upper":
						_upperIncluded = bool.Parse(value);
						break;
				}
			}
			OnValueChanged();
		}
	}
}
