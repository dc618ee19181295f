/*
 * Maps a document whose root element is template in the openEHR v1 namespace. The serializer fills
 * the five properties from child elements named like them, and a missing child leaves its property
 * null.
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
	[XmlRoot("template", Namespace="http://schemas.openehr.org/v1", IsNullable=false)]
	public partial class OPERATIONAL_TEMPLATE {

		private CODE_PHRASE languageField;

		private RESOURCE_DESCRIPTION descriptionField;

		private TEMPLATE_ID template_idField;

		private string conceptField;

		private C_ARCHETYPE_ROOT definitionField;

		/// <summary>
		/// Child elements are written in the order the properties are declared: language,
		/// description, template_id, concept, definition. Moving a property here changes the XML
		/// order.
		/// </summary>
		public CODE_PHRASE language {
			get {
				return this.languageField;
			}
			set {
				this.languageField = value;
			}
		}

		public RESOURCE_DESCRIPTION description {
			get {
				return this.descriptionField;
			}
			set {
				this.descriptionField = value;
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

		public string concept {
			get {
				return this.conceptField;
			}
			set {
				this.conceptField = value;
			}
		}

		public C_ARCHETYPE_ROOT definition {
			get {
				return this.definitionField;
			}
			set {
				this.definitionField = value;
			}
		}
	}
}
