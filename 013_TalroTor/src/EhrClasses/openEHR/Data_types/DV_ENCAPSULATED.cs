/*
 * Base for encapsulated data values. It adds only a character set and a language, as plain
 * settable code phrases, and passes its constraint unchanged to DATA_VALUE.
 */
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_types
{
	/// <summary>Encapsulated data: its character set and language.</summary>
	public abstract class DV_ENCAPSULATED : DATA_VALUE
	{
		private CODE_PHRASE _charSet;
		private CODE_PHRASE _language;

		protected DV_ENCAPSULATED(CONSTRAINT a_constraint) : base(a_constraint)
		{
		}

		public CODE_PHRASE CharSet { get { return _charSet; } set { _charSet = value; } }
		public CODE_PHRASE Language { get { return _language; } set { _language = value; } }
	}
}
