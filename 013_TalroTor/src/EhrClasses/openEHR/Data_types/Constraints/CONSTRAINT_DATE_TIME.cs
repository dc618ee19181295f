namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>
	/// Constraint on a date/time, by an ADL pattern such as yyyy-mm-dd or yyyy-??-??T??:??:??; the
	/// pattern decides whether a date, a time or a date and time is wanted.
	/// </summary>
	public class CONSTRAINT_DATE_TIME : CONSTRAINT
	{
		public enum DATE_TIME_Type
		{
			DATE_TIME,
			DATE,
			TIME
		}

		private readonly string _pattern;

		public CONSTRAINT_DATE_TIME() : this("yyyy-??-??T??:??:??")
		{
		}

		public CONSTRAINT_DATE_TIME(string a_pattern) : base(ConstraintType.DATE_TIME)
		{
			_pattern = a_pattern;
		}

		internal DATE_TIME_Type Kind
		{
			get
			{
				if (_pattern.IndexOf('T') > -1)
					return DATE_TIME_Type.DATE_TIME;
				if (_pattern.StartsWith("h") || _pattern.StartsWith("H"))
					return DATE_TIME_Type.TIME;
				return DATE_TIME_Type.DATE;
			}
		}

		public override ConstraintType DataConstraintType
		{
			get
			{
				switch (Kind)
				{
					case DATE_TIME_Type.DATE: return ConstraintType.DATE;
					case DATE_TIME_Type.TIME: return ConstraintType.TIME;
					default: return ConstraintType.DATE_TIME;
				}
			}
		}
	}
}
