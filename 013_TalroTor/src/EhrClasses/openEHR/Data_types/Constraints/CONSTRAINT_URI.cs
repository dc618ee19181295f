namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>Constraint on a URI, saying whether it must be an EHR URI (ehr: scheme).</summary>
	public class CONSTRAINT_URI : CONSTRAINT
	{
		private bool _isEhrUri;

		public CONSTRAINT_URI() : base(ConstraintType.URI)
		{
		}

		public bool IsEhrUri
		{
			get { return _isEhrUri; }
		}
	}
}
