namespace EhrClasses
{
	/// <summary>A clinical statement of a composition.</summary>
	public abstract class ENTRY : CONTENT_ITEM
	{
	}
}
