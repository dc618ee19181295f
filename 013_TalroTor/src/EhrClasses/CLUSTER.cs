/*
 * Keeps a cluster's child items in an EhrList owned by it under the "items" attribute, and
 * supplies them both to traversal and to path lookup by attribute name.
 */
namespace EhrClasses
{
	/// <summary>An item holding further items.</summary>
	public class CLUSTER : ITEM, iContainer<ITEM>
	{
		private EhrList<ITEM> _items;

		public CLUSTER()
		{
			_items = new EhrList<ITEM>(this, "items");
		}

		public EhrList<ITEM> Items { get { return _items; } }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return _items.ToArray();
		}

		internal override object AttributeValue(string a_attribute)
		{
			return a_attribute == "items" ? _items : base.AttributeValue(a_attribute);
		}

		protected override void CopyContents()
		{
			// Without this step a clone would share its original's list, because MemberwiseClone
			// copies only the reference.
			_items = _items.CopyFor(this);
		}
	}
}
