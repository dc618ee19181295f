/*
 * Keeps an ISO 8601 duration as its text. Every write, through IsoDuration or SetFromString, is
 * matched against one regex before it is stored and announced with OnValueChanged. HasValue and
 * isNull only test whether any text has been stored.
 */
using System.Text.RegularExpressions;
using DesignByContract;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>A duration in ISO 8601 form, e.g. P1Y2M, PT30M or P2W.</summary>
	public class DV_DURATION : DV_QUANTIFIED
	{
		/// <summary>
		/// The lookaheads require a digit right after P, or T followed by a digit, and a digit
		/// right after T. So "-P1DT2H" matches, while "P", "PT" and "P1DT" do not.
		/// </summary>
		private static readonly Regex _syntax = new Regex(
			@"^-?P(?=\d|T\d)(\d+Y)?(\d+M)?(\d+W)?(\d+D)?(T(?=\d)(\d+H)?(\d+M)?(\d+([.,]\d+)?S)?)?$");

		private string _isoDuration;

		public DV_DURATION() : this(new CONSTRAINT_DURATION())
		{
		}

		public DV_DURATION(CONSTRAINT_DURATION a_constraint) : base(a_constraint)
		{
		}

		public new CONSTRAINT_DURATION DataConstraint
		{
			get { return (CONSTRAINT_DURATION)base.DataConstraint; }
			set { base.DataConstraint = value; }
		}

		public static bool ValidStringFormat(string a_value)
		{
			return a_value != null && _syntax.IsMatch(a_value);
		}

		public bool HasValue
		{
			get { return !string.IsNullOrEmpty(_isoDuration); }
		}

		public string IsoDuration
		{
			get { return _isoDuration; }
			// Assigning goes through SetFromString, so a malformed string fails the same
			// Check.Require as a direct parse.
			set { SetFromString(value); }
		}

		public override void SetFromString(string a_value)
		{
			Check.Require(ValidStringFormat(a_value), "'" + a_value + "' is not an ISO 8601 duration.");
			_isoDuration = a_value;
			OnValueChanged();
		}

		public override bool isNull()
		{
			return !HasValue;
		}

		public override string ToString()
		{
			return _isoDuration;
		}
	}
}
