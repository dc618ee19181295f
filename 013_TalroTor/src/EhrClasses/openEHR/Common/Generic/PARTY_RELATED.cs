using EhrClasses.openEHR.Data_types;

namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>A party identified by its relationship to the subject of the record, e.g. mother.</summary>
	public class PARTY_RELATED : PARTY_IDENTIFIED
	{
		private DV_CODED_TEXT _relationship;

		public DV_CODED_TEXT Relationship
		{
			get { return _relationship; }
			set { _relationship = value; }
		}
	}
}
