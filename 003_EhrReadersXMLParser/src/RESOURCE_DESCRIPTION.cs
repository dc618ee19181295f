namespace EhrReaders.Template
{

	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="openEHR/v1/Template")]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public partial class RESOURCE_DESCRIPTION {

		private dictionaryItem[] original_authorField;

		private string[] other_contributorsField;

		private string lifecycle_stateField;

		private RESOURCE_DESCRIPTION_ITEM detailsField;

		private string resource_package_uriField;

		private dictionaryItem[] other_detailsField;

		#region Public Properties
		[XmlArrayItem("item", IsNullable=false)]
		public dictionaryItem[] original_author {
			get {
				return this.original_authorField;
			}
			set {
				this.original_authorField = value;
			}
		}

		[XmlArrayItem("item", IsNullable=false)]
		public string[] other_contributors {
			get {
				return this.other_contributorsField;
			}
			set {
				this.other_contributorsField = value;
			}
		}

		public string lifecycle_state {
			get {
				return this.lifecycle_stateField;
			}
			set {
				this.lifecycle_stateField = value;
			}
		}

		[XmlElement("details")]
		public RESOURCE_DESCRIPTION_ITEM details {
			get {
				return this.detailsField;
			}
			set {
				this.detailsField = value;
			}
		}

		public string resource_package_uri {
			get {
				return this.resource_package_uriField;
			}
			set {
				this.resource_package_uriField = value;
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
