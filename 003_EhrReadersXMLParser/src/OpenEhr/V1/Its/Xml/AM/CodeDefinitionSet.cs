/*
 * Groups ARCHETYPE_TERM entries under one language, given by the language attribute; the ontology
 * holds arrays of these sets for both term and constraint definitions.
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
	public partial class CodeDefinitionSet {

		private ARCHETYPE_TERM[] itemsField;

		private string languageField;

		/// <summary>
		/// Entries are repeated items elements without a wrapper.
		/// </summary>
		[XmlElement("items")]
		public ARCHETYPE_TERM[] items {
			get {
				return this.itemsField;
			}
			set {
				this.itemsField = value;
			}
		}

		[XmlAttribute()]
		public string language {
			get {
				return this.languageField;
			}
			set {
				this.languageField = value;
			}
		}
	}
}
