/*
 * Root of a template document, read and written as the template element in the openEHR/v1/Template
 * namespace. It holds id, name and description as child elements, repeated annotations and
 * integrity_checks elements, the archetyped definition tree, and view constraints inside a view
 * wrapper. TemplateParser reads and writes instances of it.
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
	[XmlRoot("template", Namespace="openEHR/v1/Template", IsNullable=false)]
	public partial class TEMPLATE {

		private string idField;

		private string nameField;

		private RESOURCE_DESCRIPTION descriptionField;

		private RESOURCE_ANNOTATIONS[] annotationsField;

		/// <summary>
		/// Declared as the abstract archetyped type. The concrete node, such as COMPOSITION, is
		/// recorded in the XML through xsi:type and resolved via the XmlInclude list on archetyped.
		/// </summary>
		private archetyped definitionField;

		private T_VIEWConstraints[] viewField;

		private ObjectIntegrity[] integrity_checksField;

		public string id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}

		public string name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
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

		[XmlElement("annotations")]
		public RESOURCE_ANNOTATIONS[] annotations {
			get {
				return this.annotationsField;
			}
			set {
				this.annotationsField = value;
			}
		}

		public archetyped definition {
			get {
				return this.definitionField;
			}
			set {
				this.definitionField = value;
			}
		}

		/// <summary>
		/// Each entry becomes a constraints element inside the view wrapper.
		/// </summary>
		[XmlArrayItem("constraints", IsNullable=false)]
		public T_VIEWConstraints[] view {
			get {
				return this.viewField;
			}
			set {
				this.viewField = value;
			}
		}

		/// <summary>
		/// Entries are abstract ObjectIntegrity values; ArchetypeIntegrity is the included subtype.
		/// </summary>
		[XmlElement("integrity_checks")]
		public ObjectIntegrity[] integrity_checks {
			get {
				return this.integrity_checksField;
			}
			set {
				this.integrity_checksField = value;
			}
		}
	}
}
