namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>A tree of items.</summary>
	public class ITEM_TREE : ITEM_STRUCTURE
	{
		public ITEM_TREE() : base("items")
		{
		}
	}
}
