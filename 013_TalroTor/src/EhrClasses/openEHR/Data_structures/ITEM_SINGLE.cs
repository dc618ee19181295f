/*
 * Passes "item" to the base structure, where list and tree pass "items".
 */
namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>A single element.</summary>
	public class ITEM_SINGLE : ITEM_STRUCTURE
	{
		public ITEM_SINGLE() : base("item")
		{
		}
	}
}
