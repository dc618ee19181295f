/*
 * Holds an absolute URI as text. It accepts only strings that System.Uri judges to be well-formed
 * absolute URIs, and the string constructor runs the same check. ToString returns the stored text
 * unchanged.
 */
using System;
using DesignByContract;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>A URI (RFC 3986) referring to a resource.</summary>
	public class DV_URI : DATA_VALUE
	{
		private string _value;

		public DV_URI() : this(new CONSTRAINT_URI())
		{
		}

		public DV_URI(CONSTRAINT_URI a_constraint) : base(a_constraint)
		{
		}

		public DV_URI(string a_value) : this()
		{
			SetFromString(a_value);
		}

		public override void SetFromString(string a_value)
		{
			Check.Require(Uri.IsWellFormedUriString(a_value, UriKind.Absolute), "'" + a_value + "' is not a URI.");
			_value = a_value;
			OnValueChanged();
		}

		public override string ToString()
		{
			return _value;
		}
	}
}
