namespace EhrClasses.openEHR.ChangeControl
{
	/// <summary>A version as first committed, not a copy imported from elsewhere.</summary>
	public class ORIGINAL_VERSION : VERSION
	{
	}
}
