namespace EhrClasses
{
	/// <summary>A heading under which content is grouped.</summary>
	public class SECTION : CONTENT_ITEM, iContainer<CONTENT_ITEM>
	{
		private EhrList<CONTENT_ITEM> _items = new EhrList<CONTENT_ITEM>();

		public EhrList<CONTENT_ITEM> Items { get { return _items; } }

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
