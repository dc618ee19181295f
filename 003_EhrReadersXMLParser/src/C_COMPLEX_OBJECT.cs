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
	[XmlInclude(typeof(C_ARCHETYPE_ROOT))]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public partial class C_COMPLEX_OBJECT : C_OBJECT {

		private C_ATTRIBUTE[] attributesField;

		[XmlElement("attributes")]
		public C_ATTRIBUTE[] attributes {
			get {
				return this.attributesField;
			}
			set {
				this.attributesField = value;
			}
		}
	}
}
