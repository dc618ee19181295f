namespace EhrClasses.openEHR.Data_types
{
	/// <summary>
	/// A mapping of a text to a code of another terminology, with how the target matches
	/// (= equivalent, &gt; broader, &lt; narrower, ? unknown) and an optional purpose.
	/// </summary>
	public class TERM_MAPPING
	{
		private readonly CODE_PHRASE _target;
		private readonly char _match;
		private DV_CODED_TEXT _purpose;

		public TERM_MAPPING(CODE_PHRASE a_target) : this(a_target, '?')
		{
		}

		public TERM_MAPPING(CODE_PHRASE a_target, char a_match)
		{
			_target = a_target;
			_match = a_match;
		}

		/// <summary>The terminology of the target code.</summary>
		public string TerminologyID
		{
			get { return _target.TerminologyID == null ? null : _target.TerminologyID.Value; }
		}

		public DV_CODED_TEXT Purpose
		{
			get { return _purpose; }
			set { _purpose = value; }
		}
	}
}
