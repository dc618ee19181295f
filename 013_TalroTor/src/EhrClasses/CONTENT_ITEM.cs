namespace EhrClasses
{
	/// <summary>Content of a composition: a section or an entry.</summary>
	public abstract class CONTENT_ITEM : PathedObject
	{
	}
}
