using System.Collections;
using System.Collections.Generic;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>A text, checked against its text constraint, with its term mappings and formatting.</summary>
	public class DV_TEXT : DATA_VALUE
	{
		private string _text;
		private string _hyperlink;
		private string _formatting;
		private CODE_PHRASE _language;
		private CODE_PHRASE _encoding;
		private List<TERM_MAPPING> _mappings = new List<TERM_MAPPING>();

		public DV_TEXT() : this(new CONSTRAINT_TEXT(CONSTRAINT_TEXT.TextConstraintType.Unconstrained))
		{
		}

		public DV_TEXT(CONSTRAINT_TEXT a_constraint) : base(a_constraint)
		{
		}

		public DV_TEXT(string a_text) : this()
		{
			_text = a_text;
		}

		public new CONSTRAINT_TEXT DataConstraint
		{
			get { return (CONSTRAINT_TEXT)base.DataConstraint; }
			set { base.DataConstraint = value; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		/// <summary>The texts the constraint limits this text to.</summary>
		public ArrayList AllowedValues
		{
			get { return DataConstraint.AllowedValues; }
		}

		public string Hyperlink
		{
			get { return _hyperlink; }
			set { _hyperlink = value; }
		}

		public string Formatting
		{
			get { return _formatting; }
			set { _formatting = value; }
		}

		public CODE_PHRASE Language
		{
			get { return _language; }
			set { _language = value; }
		}

		public CODE_PHRASE Encoding
		{
			get { return _encoding; }
			set { _encoding = value; }
		}

		public List<TERM_MAPPING> Mappings
		{
			get { return _mappings; }
		}

		public bool HasMappings()
		{
			return _mappings.Count > 0;
		}

		public void AddMapping(TERM_MAPPING a_mapping)
		{
			_mappings.Add(a_mapping);
		}

		/// <summary>Whether the text constraint allows this text.</summary>
		public bool isAllowedValue(string a_text)
		{
			return DataConstraint == null || DataConstraint.IsAllowed(a_text);
		}

		/// <summary>Any non-empty text is a valid text form.</summary>
		public static bool ValidStringFormat(string a_text)
		{
			return !string.IsNullOrEmpty(a_text);
		}

		public override void SetFromString(string a_text)
		{
			DesignByContract.Check.Require(isAllowedValue(a_text), "value is not allowed: " + a_text);
			_text = a_text;
			OnValueChanged();
		}

		/// <summary>
		/// The name given to an object: the old name with its text changed, keeping its constraint,
		/// or a new text when there was none.
		/// </summary>
		public static DV_TEXT ConvertText(DV_TEXT a_old, string a_text)
		{
			if (a_old == null)
				return new DV_TEXT(a_text);
			DV_TEXT text = (DV_TEXT)a_old.Clone();
			text._text = a_text;
			return text;
		}

		protected override void CopyContents()
		{
			_mappings = new List<TERM_MAPPING>(_mappings);
		}

		public override bool isNull()
		{
			return string.IsNullOrEmpty(_text);
		}

		public override string ToString()
		{
			return _text;
		}
	}
}
