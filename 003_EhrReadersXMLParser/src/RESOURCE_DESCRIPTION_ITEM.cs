namespace EhrReaders
{

	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;
	using EhrReaders.Template;
	using OpenEhr.V1.Its.Xml.AM;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="openEHR/v1/Template")]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public partial class RESOURCE_DESCRIPTION_ITEM {

		private CODE_PHRASE languageField;

		private string purposeField;

		private string[] keywordsField;

		private string useField;

		private string misuseField;

		private string copyrightField;

		private string original_resource_uriField;

		private dictionaryItem[] other_detailsField;

		#region Public Properties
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

		[XmlArrayItem("item", IsNullable=false)]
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

		public string original_resource_uri {
			get {
				return this.original_resource_uriField;
			}
			set {
				this.original_resource_uriField = value;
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
		#endregion
	}
}
