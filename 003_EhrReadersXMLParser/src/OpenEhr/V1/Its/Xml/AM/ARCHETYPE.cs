/*
 * Holds one archetype read from or written to XML in the openEHR v1 namespace. Because the root
 * element is named archetype, XmlSerializer can load a whole document straight into this class.
 * Each property maps to a child element of the same name, and the serializer writes them in
 * declaration order, so reordering the properties changes the output. The constraint tree sits in
 * definition and the terms it refers to sit in ontology.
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
	[XmlRoot("archetype", Namespace="http://schemas.openehr.org/v1", IsNullable=false)]
	public partial class ARCHETYPE {

		private CODE_PHRASE original_languageField;

		private RESOURCE_DESCRIPTION descriptionField;

		private ARCHETYPE_ID archetype_idField;

		private string adl_versionField;

		private string conceptField;

		/// <summary>
		/// Root of the constraint tree; null when its element is missing on read, and then nothing
		/// is written for it.
		/// </summary>
		private C_COMPLEX_OBJECT definitionField;

		private ARCHETYPE_ONTOLOGY ontologyField;

		public CODE_PHRASE original_language {
			get {
				return this.original_languageField;
			}
			set {
				this.original_languageField = value;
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

		public ARCHETYPE_ID archetype_id {
			get {
				return this.archetype_idField;
			}
			set {
				this.archetype_idField = value;
			}
		}

		public string adl_version {
			get {
				return this.adl_versionField;
			}
			set {
				this.adl_versionField = value;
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

		public C_COMPLEX_OBJECT definition {
			get {
				return this.definitionField;
			}
			set {
				this.definitionField = value;
			}
		}

		public ARCHETYPE_ONTOLOGY ontology {
			get {
				return this.ontologyField;
			}
			set {
				this.ontologyField = value;
			}
		}
	}
}
