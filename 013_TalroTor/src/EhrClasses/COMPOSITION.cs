using EhrClasses.openEHR;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses
{
	/// <summary>
	/// A composition: its category, context and content. A persistent composition (e.g. a
	/// problem list) has no context.
	/// </summary>
	public class COMPOSITION : PathedObject, iContainer<CONTENT_ITEM>
	{
		private EhrList<CONTENT_ITEM> _content = new EhrList<CONTENT_ITEM>();

		public DV_CODED_TEXT Category { get; set; }
		public EVENT_CONTEXT Context { get; set; }

		/// <summary>Whether the category is persistent (openEHR code 431).</summary>
		public bool IsPersistent
		{
			get { return Category != null && Category.DefiningCode != null && Category.DefiningCode.CodeString == "431"; }
		}

		public EhrList<CONTENT_ITEM> Content { get { return _content; } }

		public EhrList<CONTENT_ITEM> Items { get { return _content; } }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return _content.ToArray();
		}

		protected override void CopyContents()
		{
			_content = CopyList(_content, this);
		}
	}
}
