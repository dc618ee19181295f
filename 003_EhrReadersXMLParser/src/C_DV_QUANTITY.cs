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
	public partial class C_DV_QUANTITY : C_DOMAIN_TYPE {

		private CODE_PHRASE propertyField;

		private C_QUANTITY_ITEM[] listField;

		public CODE_PHRASE property {
			get {
				return this.propertyField;
			}
			set {
				this.propertyField = value;
			}
		}

		[XmlElement("list")]
		public C_QUANTITY_ITEM[] list {
			get {
				return this.listField;
			}
			set {
				this.listField = value;
			}
		}
	}
}
