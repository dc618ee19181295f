using System;
using System.Globalization;
using System.Text.RegularExpressions;
using DesignByContract;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>
	/// A date, time or date and time in ISO 8601 form, as its constraint asks; partial dates and
	/// times (e.g. 2008-03) are allowed.
	/// </summary>
	public class DV_DATE_TIME : DV_QUANTIFIED
	{
		private const string Date = @"\d{4}(-?\d{2}(-?\d{2})?)?";
		private const string Time = @"\d{2}(:?\d{2}(:?\d{2}([.,]\d+)?)?)?(Z|[+-]\d{2}(:?\d{2})?)?";
		private static readonly Regex _date = new Regex("^" + Date + "$");
		private static readonly Regex _time = new Regex("^T?" + Time + "$");
		private static readonly Regex _dateTime = new Regex("^" + Date + "(T" + Time + ")?$");

		private string _value;

		public DV_DATE_TIME() : this(new CONSTRAINT_DATE_TIME())
		{
		}

		public DV_DATE_TIME(CONSTRAINT_DATE_TIME a_constraint) : base(a_constraint)
		{
		}

		public override void SetFromString(string a_value)
		{
			Regex syntax = _dateTime;
			CONSTRAINT_DATE_TIME constraint = DataConstraint as CONSTRAINT_DATE_TIME;
			if (constraint != null && constraint.Kind == CONSTRAINT_DATE_TIME.DATE_TIME_Type.DATE)
				syntax = _date;
			else if (constraint != null && constraint.Kind == CONSTRAINT_DATE_TIME.DATE_TIME_Type.TIME)
				syntax = _time;
			Check.Require(a_value != null && syntax.IsMatch(a_value), "'" + a_value + "' is not a valid " + (constraint == null ? "date/time" : constraint.ConstraintTypeAsString()) + ".");
			_value = a_value;
			OnValueChanged();
		}

		/// <summary>The date/time in ISO 8601 form.</summary>
		public string Value
		{
			get { return _value; }
		}

		public override string ToString()
		{
			return _value;
		}

		/// <summary>Whether a is later than b; false when either has no value.</summary>
		public static bool operator >(DV_DATE_TIME a, DV_DATE_TIME b)
		{
			return HaveValues(a, b) && a.Instant() > b.Instant();
		}

		/// <summary>Whether a is earlier than b; false when either has no value.</summary>
		public static bool operator <(DV_DATE_TIME a, DV_DATE_TIME b)
		{
			return HaveValues(a, b) && a.Instant() < b.Instant();
		}

		private static bool HaveValues(DV_DATE_TIME a, DV_DATE_TIME b)
		{
			return !ReferenceEquals(a, null) && !ReferenceEquals(b, null) && a._value != null && b._value != null;
		}

		/// <summary>The instant the value stands for; a partial date is taken at its start, a time on day one.</summary>
		private DateTimeOffset Instant()
		{
			string s = _value;
			if (_time.IsMatch(s) && !_date.IsMatch(s))
				s = "0001-01-01T" + s.TrimStart('T');
			int dateEnd = s.IndexOf('T') < 0 ? s.Length : s.IndexOf('T');
			string date = s.Substring(0, dateEnd);
			if (date.Length == 4)
				date += "-01-01";
			else if (date.Length == 7)
				date += "-01";
			return DateTimeOffset.Parse(date + s.Substring(dateEnd), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
		}
	}
}
