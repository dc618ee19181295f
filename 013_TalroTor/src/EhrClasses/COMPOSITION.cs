using System.Collections.Generic;
using System.Text;
using EhrClasses.openEHR;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_types;

namespace EhrClasses
{
	/// <summary>
	/// A composition: its category, composer, language, territory, context and content, and the
	/// template it was made from. A persistent composition (e.g. a problem list) has no context.
	/// </summary>
	public class COMPOSITION : PathedObject, iContainer<CONTENT_ITEM>
	{
		private EhrList<CONTENT_ITEM> _content;

		public COMPOSITION()
		{
			_content = new EhrList<CONTENT_ITEM>(this, "content");
		}

		public DV_CODED_TEXT Category { get; set; }
		public EVENT_CONTEXT Context { get; set; }
		public PARTY_PROXY Composer { get; set; }
		public CODE_PHRASE Language { get; set; }
		public CODE_PHRASE Territory { get; set; }
		public TEMPLATE_ID TemplateId { get; set; }
		public string RmVersion { get; set; }

		/// <summary>Whether the category is persistent (openEHR code 431).</summary>
		public bool IsPersistent
		{
			get { return Category != null && Category.DefiningCode != null && Category.DefiningCode.CodeString == "431"; }
		}

		public EhrList<CONTENT_ITEM> Content { get { return _content; } }

		public EhrList<CONTENT_ITEM> Items { get { return _content; } }

		/// <summary>The paths of the archetyped objects in the composition, by archetype id.</summary>
		public ArchetypeIndex IndexOfArchetypes
		{
			get { return new ArchetypeIndex(this); }
		}

		/// <summary>The content; the context stands apart.</summary>
		public override EHR_OBJECT[] ContainedObjects()
		{
			return _content.ToArray();
		}

		internal override object AttributeValue(string a_attribute)
		{
			switch (a_attribute)
			{
				case "content": return _content;
				case "context": return Context;
				case "category": return Category;
				case "composer": return Composer;
				case "language": return Language;
				case "territory": return Territory;
				default: return base.AttributeValue(a_attribute);
			}
		}

		/// <summary>Whether every object in use occurs as often as its occurrences allow.</summary>
		public bool Validate()
		{
			return ValidationMessage().Length == 0;
		}

		/// <summary>One line for each object in use that occurs too seldom or too often; empty when valid.</summary>
		public string ValidationMessage()
		{
			StringBuilder message = new StringBuilder();
			Check(this, message);
			return message.ToString();
		}

		private static void Check(EHR_OBJECT a_object, StringBuilder a_message)
		{
			Dictionary<string, EHR_OBJECT> seen = new Dictionary<string, EHR_OBJECT>();
			foreach (EHR_OBJECT child in a_object.ContainedObjects())
			{
				if (child == null || child.Status == ObjectStatus.Deleted)
					continue;
				string key = child.PathPrefix + "[" + child.PathId + "]";
				if (seen.ContainsKey(key))
					continue;
				seen.Add(key, child);
				int count = a_object.CountOfItems(child.PathId);
				// an absent object of a single-valued attribute (e.g. protocol) leaves the attribute out
				if (count == 0 && !(a_object.AttributeValue(child.PathPrefix) is IEhrList))
					continue;
				if (count < child.Occurrences.MinVal || (child.Occurrences.HasMaxVal && count > child.Occurrences.MaxVal))
					a_message.AppendLine(string.Format("{0} occurs {1} times, allowed {2}", child.Path, count, child.Occurrences));
				if (child.Status != ObjectStatus.Prototype)
					Check(child, a_message);
			}
		}

		protected override void CopyContents()
		{
			_content = _content.CopyFor(this);
			Context = CopyChild(Context);
		}
	}
}
