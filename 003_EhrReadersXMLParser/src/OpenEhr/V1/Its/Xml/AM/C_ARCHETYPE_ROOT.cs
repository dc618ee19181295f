/*
 * Extends C_COMPLEX_OBJECT with the identity of the archetype or template it roots and the term
 * definitions that go with it; the serializer writes inherited members before these.
 */
namespace OpenEhr.V1.Its.Xml.AM
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public partial class C_ARCHETYPE_ROOT : C_COMPLEX_OBJECT {

		private ARCHETYPE_ID archetype_idField;

		private TEMPLATE_ID template_idField;

		private ARCHETYPE_TERM[] term_definitionsField;

		public ARCHETYPE_ID archetype_id {
			get {
				return this.archetype_idField;
			}
			set {
				this.archetype_idField = value;
			}
		}

		public TEMPLATE_ID template_id {
			get {
				return this.template_idField;
			}
			set {
				this.template_idField = value;
			}
		}

		/// <summary>
		/// A flat list of ARCHETYPE_TERM entries, unlike the ontology's CodeDefinitionSet groups
		/// that add a language attribute; each entry is a sibling term_definitions element.
		/// </summary>
		[XmlElement("term_definitions")]
		public ARCHETYPE_TERM[] term_definitions {
			get {
				return this.term_definitionsField;
			}
			set {
				this.term_definitionsField = value;
			}
		}
	}
}
