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
	public partial class C_PRIMITIVE_OBJECT : C_OBJECT {

		private C_PRIMITIVE itemField;

		public C_PRIMITIVE item {
			get {
				return this.itemField;
			}
			set {
				this.itemField = value;
			}
		}
	}
}
