/*
 * Context of a composition: an other-context structure, items and rules as repeated child
 * elements, and a hide_on_form flag. It does not derive from archetyped, so it has no archetype
 * id, path or name attributes.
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
	public partial class EVENT_CONTEXT {

		private ITEM_STRUCTURE OtherContextField;

		private ITEM[] ItemsField;

		private statement[] RuleField;

		private bool hide_on_formField;

		private bool hide_on_formSpecifiedField;

		public ITEM_STRUCTURE OtherContext {
			get {
				return this.OtherContextField;
			}
			set {
				this.OtherContextField = value;
			}
		}

		[XmlElement("Items")]
		public ITEM[] Items {
			get {
				return this.ItemsField;
			}
			set {
				this.ItemsField = value;
			}
		}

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
		/// Written as a child element rather than the attribute used on ITEM. It is only written
		/// when hide_on_formSpecified is true.
		/// </summary>
		public bool hide_on_form {
			get {
				return this.hide_on_formField;
			}
			set {
				this.hide_on_formField = value;
			}
		}

		/// <summary>
		/// XmlSerializer's Specified pairing: set it true to save hide_on_form, even when false.
		/// Reading sets it true only if the element was present.
		/// </summary>
		[XmlIgnore()]
		public bool hide_on_formSpecified {
			get {
				return this.hide_on_formSpecifiedField;
			}
			set {
				this.hide_on_formSpecifiedField = value;
			}
		}
	}
}
