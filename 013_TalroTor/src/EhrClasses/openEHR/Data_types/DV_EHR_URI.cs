using DesignByContract;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>A URI of the ehr: scheme, referring to an item in an EHR.</summary>
	public class DV_EHR_URI : DV_URI
	{
		public DV_EHR_URI() : this(new CONSTRAINT_URI())
		{
		}

		public DV_EHR_URI(CONSTRAINT_URI a_constraint) : base(a_constraint)
		{
		}

		public override void SetFromString(string a_value)
		{
			Check.Require(a_value != null && a_value.StartsWith("ehr:"), "'" + a_value + "' is not an EHR URI.");
			base.SetFromString(a_value);
		}
	}
}
