namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>A list of elements.</summary>
	public class ITEM_LIST : ITEM_STRUCTURE
	{
		public ITEM_LIST() : base("items")
		{
		}
	}
}
