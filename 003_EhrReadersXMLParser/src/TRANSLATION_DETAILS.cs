namespace EhrReaders.XMLParser
{

	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="openEHR/v1/Archetype")]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public partial class TRANSLATION_DETAILS {

		private CODE_PHRASE languageField;

		private dictionaryItem[] authorField;

		private string accreditationField;

		private dictionaryItem[] other_detailsField;

		public CODE_PHRASE language {
			get {
				return this.languageField;
			}
			set {
				this.languageField = value;
			}
		}

		[XmlArrayItem("item", IsNullable=false)]
		public dictionaryItem[] author {
			get {
				return this.authorField;
			}
			set {
				this.authorField = value;
			}
		}

		public string accreditation {
			get {
				return this.accreditationField;
			}
			set {
				this.accreditationField = value;
			}
		}

		[XmlArrayItem("item", IsNullable=false)]
		public dictionaryItem[] other_details {
			get {
				return this.other_detailsField;
			}
			set {
				this.other_detailsField = value;
			}
		}
	}
}
