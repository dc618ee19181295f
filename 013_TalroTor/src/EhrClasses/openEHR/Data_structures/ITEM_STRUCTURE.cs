/*
 * Keeps a structure's items in one list, named by the subclass's attribute ("items" or "rows"),
 * and returns that list for path lookups.
 */
namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>A data structure of items: a tree, list, table (its rows) or single item.</summary>
	public abstract class ITEM_STRUCTURE : PathedObject, iContainer<ITEM>
	{
		private EhrList<ITEM> _items;

		protected ITEM_STRUCTURE(string a_attribute)
		{
			_items = new EhrList<ITEM>(this, a_attribute);
		}

		public EhrList<ITEM> Items { get { return _items; } }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return _items.ToArray();
		}

		internal override object AttributeValue(string a_attribute)
		{
			// All three names give the same list, whichever the subclass chose; any other name
			// goes to the base lookup.
			return a_attribute == "items" || a_attribute == "rows" || a_attribute == "item" ? _items : base.AttributeValue(a_attribute);
		}

		protected override void CopyContents()
		{
			_items = _items.CopyFor(this);
		}
	}
}
