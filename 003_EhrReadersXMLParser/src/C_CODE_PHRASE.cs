namespace OpenEhr.V1.Its.Xml.AM
{

	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public partial class C_CODE_PHRASE : C_DOMAIN_TYPE {

		private string terminologyField;

		private TERMINOLOGY_ID terminology_idField;

		private string[] code_listField;

		private string referenceField;

		private CODE_PHRASE assumed_valueField;

		#region Public Properties
		public string terminology {
			get {
				return this.terminologyField;
			}
			set {
				this.terminologyField = value;
			}
		}

		public TERMINOLOGY_ID terminology_id {
			get {
				return this.terminology_idField;
			}
			set {
				this.terminology_idField = value;
			}
		}

		[XmlElement("code_list")]
		public string[] code_list {
			get {
				return this.code_listField;
			}
			set {
				this.code_listField = value;
			}
		}

		public string reference {
			get {
				return this.referenceField;
			}
			set {
				this.referenceField = value;
			}
		}

		public CODE_PHRASE assumed_value {
			get {
				return this.assumed_valueField;
			}
			set {
				this.assumed_valueField = value;
			}
		}
		#endregion
	}
}
