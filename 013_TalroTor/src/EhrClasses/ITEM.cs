namespace EhrClasses
{
	/// <summary>An item of a data structure: a cluster or an element.</summary>
	public abstract class ITEM : PathedObject
	{
	}
}
