/*
 * Groups content items in an EhrList owned by the section under the "items" attribute, and exposes
 * that list for attribute lookup and containment.
 */
namespace EhrClasses
{
	/// <summary>A heading under which content is grouped.</summary>
	public class SECTION : CONTENT_ITEM, iContainer<CONTENT_ITEM>
	{
		private EhrList<CONTENT_ITEM> _items;

		public SECTION()
		{
			_items = new EhrList<CONTENT_ITEM>(this, "items");
		}

		public EhrList<CONTENT_ITEM> Items { get { return _items; } }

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
			// Gives this section its own list, with each item cloned and owned by it.
			_items = _items.CopyFor(this);
		}
	}
}
