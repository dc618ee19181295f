namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>The subject of the record.</summary>
	public class PARTY_SELF : PARTY_PROXY
	{
	}
}
