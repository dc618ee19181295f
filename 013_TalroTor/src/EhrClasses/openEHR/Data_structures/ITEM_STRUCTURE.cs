namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>A data structure of items: a tree, list, table or single item.</summary>
	public abstract class ITEM_STRUCTURE : PathedObject, iContainer<ITEM>
	{
		private EhrList<ITEM> _items = new EhrList<ITEM>();

		public EhrList<ITEM> Items { get { return _items; } }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return _items.ToArray();
		}

		protected override void CopyContents()
		{
			_items = CopyList(_items, this);
		}
	}
}
