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
	[XmlInclude(typeof(C_ORDINAL))]
	[XmlInclude(typeof(C_QUANTITY))]
	[XmlInclude(typeof(C_DV_QUANTITY))]
	[XmlInclude(typeof(C_DV_ORDINAL))]
	[XmlInclude(typeof(C_CODE_PHRASE))]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public abstract class C_DOMAIN_TYPE : C_OBJECT {
	}
}
