namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>Identifier of a terminology, its name with an optional version in brackets.</summary>
	public class TERMINOLOGY_ID : OBJECT_ID
	{
		public TERMINOLOGY_ID(string a_value) : base(a_value)
		{
		}
	}
}
