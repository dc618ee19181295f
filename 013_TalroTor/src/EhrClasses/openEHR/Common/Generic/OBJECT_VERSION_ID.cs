namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>Identifier of one version of an object: object id, creating system id and version tree id separated by "::".</summary>
	public class OBJECT_VERSION_ID : UID_BASED_ID
	{
		public OBJECT_VERSION_ID(string a_value) : base(a_value)
		{
		}
	}
}
