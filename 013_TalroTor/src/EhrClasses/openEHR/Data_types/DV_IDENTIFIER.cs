using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>An identifier issued to a person or thing: the id, its type, issuer and assigner.</summary>
	public class DV_IDENTIFIER : DATA_VALUE
	{
		private string _id;
		private string _type;
		private string _issuer;
		private string _assigner;

		public DV_IDENTIFIER() : this(new CONSTRAINT_IDENTIFIER())
		{
		}

		public DV_IDENTIFIER(CONSTRAINT_IDENTIFIER a_constraint) : base(a_constraint)
		{
		}

		public string Id { get { return _id; } set { _id = value; } }
		public string Type { get { return _type; } set { _type = value; } }
		public string Issuer { get { return _issuer; } set { _issuer = value; } }
		public string Assigner { get { return _assigner; } set { _assigner = value; } }
	}
}
