/*
 * Abstract root of the archetyped template nodes, sharing rules and the attributes archetype_id,
 * concept_name, name, path, template_id and annotation. The XmlInclude list names every subtype
 * the serializer may meet where archetyped, ITEM or ITEM_STRUCTURE is declared, so
 * TEMPLATE.definition and the Items arrays can hold concrete nodes tagged with xsi:type. A new
 * subtype missing from this list makes serializing an instance of it throw
 * InvalidOperationException.
 */
namespace EhrReaders.Template
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="openEHR/v1/Template")]
	[XmlInclude(typeof(COMPOSITION))]
	[XmlInclude(typeof(content_item))]
	[XmlInclude(typeof(SECTION))]
	[XmlInclude(typeof(ENTRY))]
	[XmlInclude(typeof(OBSERVATION))]
	[XmlInclude(typeof(EVALUATION))]
	[XmlInclude(typeof(INSTRUCTION))]
	[XmlInclude(typeof(ACTION))]
	[XmlInclude(typeof(ADMIN_ENTRY))]
	[XmlInclude(typeof(ITEM))]
	[XmlInclude(typeof(CLUSTER))]
	[XmlInclude(typeof(ELEMENT))]
	[XmlInclude(typeof(ITEM_STRUCTURE))]
	[XmlInclude(typeof(ITEM_SINGLE))]
	[XmlInclude(typeof(ITEM_LIST))]
	[XmlInclude(typeof(ITEM_TREE))]
	[XmlInclude(typeof(ITEM_TABLE))]
	public abstract partial class archetyped {

		/// <summary>
		/// Written as repeated Rule elements. As base-class members, they come before the child
		/// elements of subclasses.
		/// </summary>
		private statement[] RuleField;

		private string archetype_idField;

		private string concept_nameField;

		private string nameField;

		private string pathField;

		private string template_idField;

		private string annotationField;

		[XmlElement("Rule")]
		public statement[] Rule {
			get {
				return this.RuleField;
			}
			set {
				this.RuleField = value;
			}
		}

		/// <summary>
		/// Each string attribute here is written only when non-null.
		/// </summary>
		[XmlAttribute()]
		public string archetype_id {
			get {
				return this.archetype_idField;
			}
			set {
				this.archetype_idField = value;
			}
		}

		[XmlAttribute()]
		public string concept_name {
			get {
				return this.concept_nameField;
			}
			set {
				this.concept_nameField = value;
			}
		}

		[XmlAttribute()]
		public string name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}

		[XmlAttribute()]
		public string path {
			get {
				return this.pathField;
			}
			set {
				this.pathField = value;
			}
		}

		[XmlAttribute()]
		public string template_id {
			get {
				return this.template_idField;
			}
			set {
				this.template_idField = value;
			}
		}

		[XmlAttribute()]
		public string annotation {
			get {
				return this.annotationField;
			}
			set {
				this.annotationField = value;
			}
		}
	}
}
