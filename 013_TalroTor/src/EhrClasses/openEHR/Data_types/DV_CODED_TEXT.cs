using System.Text.RegularExpressions;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>
	/// A text with the code it stands for. Its text form is terminology::code|text| (brackets
	/// around the code and the text part may be left off).
	/// </summary>
	public class DV_CODED_TEXT : DV_TEXT
	{
		private static readonly Regex _syntax = new Regex(
			@"^\[?(?<terminology>[^:\[\]|]+)::(?<code>[^|\]]+)\]?(\|(?<text>[^|]*)\|?)?$");

		private CODE_PHRASE _definingCode;

		public DV_CODED_TEXT() : this(new CONSTRAINT_TEXT(CONSTRAINT_TEXT.TextConstraintType.Coded))
		{
		}

		public DV_CODED_TEXT(CONSTRAINT_TEXT a_constraint) : base(a_constraint)
		{
		}

		public DV_CODED_TEXT(string a_text, CODE_PHRASE a_definingCode) : this()
		{
			Text = a_text;
			_definingCode = a_definingCode;
		}

		/// <summary>A coded text of a terminology, with the terminology's version when not empty.</summary>
		public DV_CODED_TEXT(string a_text, string a_code, string a_terminology, string a_terminologyVersion)
			: this(a_text, new CODE_PHRASE(a_code, string.IsNullOrEmpty(a_terminologyVersion) ? a_terminology : a_terminology + "(" + a_terminologyVersion + ")"))
		{
		}

		public CODE_PHRASE DefiningCode
		{
			get { return _definingCode; }
		}

		public static new bool ValidStringFormat(string a_value)
		{
			return a_value != null && _syntax.IsMatch(a_value.Trim());
		}

		/// <summary>Sets code and text from the text form; a form without text keeps the code as text.</summary>
		public override void SetFromString(string a_value)
		{
			DesignByContract.Check.Require(ValidStringFormat(a_value), "'" + a_value + "' is not a coded text.");
			Match m = _syntax.Match(a_value.Trim());
			CODE_PHRASE code = new CODE_PHRASE(m.Groups["code"].Value, m.Groups["terminology"].Value);
			string text = m.Groups["text"].Success && m.Groups["text"].Value.Length > 0 ? m.Groups["text"].Value : code.CodeString;
			DesignByContract.Check.Require(isAllowedValue(code.ToString()) || isAllowedValue(text), "value is not allowed: " + a_value);
			_definingCode = code;
			Text = text;
			OnValueChanged();
		}

		/// <summary>The text the code is shown as.</summary>
		public string ToText()
		{
			return Text;
		}
	}
}
