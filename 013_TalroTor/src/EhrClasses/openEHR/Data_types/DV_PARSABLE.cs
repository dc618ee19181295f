using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>Encapsulated text in a formalism, e.g. a dosage in a drug syntax.</summary>
	public class DV_PARSABLE : DV_ENCAPSULATED
	{
		public DV_PARSABLE() : this(new CONSTRAINT_PARSABLE())
		{
		}

		public DV_PARSABLE(CONSTRAINT_PARSABLE a_constraint) : base(a_constraint)
		{
		}

		public new CONSTRAINT_PARSABLE DataConstraint
		{
			get { return (CONSTRAINT_PARSABLE)base.DataConstraint; }
			set { base.DataConstraint = value; }
		}

		public string Value { get; set; }
		public string Formalism { get; set; }

		/// <summary>Whether the constraint allows the value; any formalism is allowed.</summary>
		public bool IsAllowedValue(string a_value, string a_formalism)
		{
			return DataConstraint == null || DataConstraint.IsAllowed(a_value);
		}
	}
}
