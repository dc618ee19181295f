using System.Collections;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>
	/// Constraint on a text: free text, a fixed list of texts or coded texts, or codes drawn from a
	/// terminology query.
	/// </summary>
	public class CONSTRAINT_TEXT : CONSTRAINT
	{
		public enum TextConstraintType
		{
			Unconstrained,
			Text,
			Coded,
			TermSetOnly,
			Terminology,
			QueryOnly
		}

		private TextConstraintType _textType;
		private ArrayList _allowedValues = new ArrayList();
		private string _queryId;
		private string _terminologyId;

		public CONSTRAINT_TEXT(TextConstraintType a_type) : base(ConstraintType.TEXT)
		{
			_textType = a_type;
		}

		public TextConstraintType TextType
		{
			get { return _textType; }
			set { _textType = value; }
		}

		/// <summary>CODED_TEXT for coded and term set constraints, otherwise TEXT.</summary>
		public override ConstraintType DataConstraintType
		{
			get
			{
				return _textType == TextConstraintType.Coded || _textType == TextConstraintType.TermSetOnly
					? ConstraintType.CODED_TEXT : ConstraintType.TEXT;
			}
		}

		/// <summary>The texts (DV_TEXT or DV_CODED_TEXT) a value is limited to; empty for no list.</summary>
		public ArrayList AllowedValues
		{
			get { return _allowedValues; }
			set { _allowedValues = value ?? new ArrayList(); }
		}

		public string QueryId
		{
			get { return _queryId; }
			set { _queryId = value; }
		}

		public string TerminologyId
		{
			get { return _terminologyId; }
			set { _terminologyId = value; }
		}

		/// <summary>
		/// Whether a text may be given: any text when unconstrained or without a list, otherwise
		/// only one of the allowed values, matched on its text or, for coded values, on its code.
		/// </summary>
		internal bool IsAllowed(string a_text)
		{
			if (_textType == TextConstraintType.Unconstrained || _allowedValues.Count == 0)
				return true;
			foreach (DV_TEXT allowed in _allowedValues)
			{
				if (allowed.Text == a_text)
					return true;
				DV_CODED_TEXT coded = allowed as DV_CODED_TEXT;
				if (coded != null && coded.DefiningCode != null && coded.DefiningCode.ToString() == a_text)
					return true;
			}
			return false;
		}

		internal override CONSTRAINT Copy()
		{
			CONSTRAINT_TEXT copy = (CONSTRAINT_TEXT)base.Copy();
			copy._allowedValues = new ArrayList(_allowedValues);
			return copy;
		}
	}
}
