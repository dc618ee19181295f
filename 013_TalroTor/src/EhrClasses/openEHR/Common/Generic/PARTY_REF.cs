namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>Reference to a party in a demographic or identity service.</summary>
	public class PARTY_REF : OBJECT_REF
	{
	}
}
