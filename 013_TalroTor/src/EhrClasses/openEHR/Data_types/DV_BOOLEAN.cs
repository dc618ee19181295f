/*
 * Boolean data value whose text form sets the value and raises ValueChanged.
 */
using DesignByContract;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>A boolean; its text form is true or false.</summary>
	public class DV_BOOLEAN : DATA_VALUE
	{
		private bool _value;

		public DV_BOOLEAN() : this(new CONSTRAINT_BOOLEAN())
		{
		}

		public DV_BOOLEAN(CONSTRAINT_BOOLEAN a_constraint) : base(a_constraint)
		{
		}

		public override void SetFromString(string a_value)
		{
			// TryParse ignores case and surrounding spaces, so " True " is accepted; ValueChanged
			// is raised after the check.
			Check.Require(bool.TryParse(a_value, out _value), "'" + a_value + "' is not a boolean.");
			OnValueChanged();
		}
	}
}
