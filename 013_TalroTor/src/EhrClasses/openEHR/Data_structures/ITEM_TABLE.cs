namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>A table, its rows being clusters.</summary>
	public class ITEM_TABLE : ITEM_STRUCTURE
	{
		public ITEM_TABLE() : base("rows")
		{
		}
	}
}
