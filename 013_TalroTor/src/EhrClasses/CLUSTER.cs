namespace EhrClasses
{
	/// <summary>An item holding further items.</summary>
	public class CLUSTER : ITEM, iContainer<ITEM>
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
