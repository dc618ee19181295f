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
	public partial class RESOURCE_DESCRIPTION_ITEM {

		private CODE_PHRASE languageField;

		private string purposeField;

		private string[] keywordsField;

		private string useField;

		private string misuseField;

		private string copyrightField;

		private StringDictionaryItem[] original_resource_uriField;

		public CODE_PHRASE language {
			get {
				return this.languageField;
			}
			set {
				this.languageField = value;
			}
		}

		public string purpose {
			get {
				return this.purposeField;
			}
			set {
				this.purposeField = value;
			}
		}

		/// <summary>
		/// Each string comes out as its own keywords element, so three keywords give three sibling
		/// keywords elements rather than one list element.
		/// </summary>
		[XmlElement("keywords")]
		public string[] keywords {
			get {
				return this.keywordsField;
			}
			set {
				this.keywordsField = value;
			}
		}

		public string use {
			get {
				return this.useField;
			}
			set {
				this.useField = value;
			}
		}

		public string misuse {
			get {
				return this.misuseField;
			}
			set {
				this.misuseField = value;
			}
		}

		public string copyright {
			get {
				return this.copyrightField;
			}
			set {
				this.copyrightField = value;
			}
		}

		/// <summary>
		/// Each entry pairs an id attribute with the URI text, the same shape as original_author in
		/// RESOURCE_DESCRIPTION.
		/// </summary>
		[XmlElement("original_resource_uri")]
		public StringDictionaryItem[] original_resource_uri {
			get {
				return this.original_resource_uriField;
			}
			set {
				this.original_resource_uriField = value;
			}
		}
	}
}
