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
	[XmlInclude(typeof(C_STRING))]
	[XmlInclude(typeof(C_INTEGER))]
	[XmlInclude(typeof(C_REAL))]
	[XmlInclude(typeof(C_BOOLEAN))]
	[XmlInclude(typeof(C_DATE))]
	[XmlInclude(typeof(C_DATE_TIME))]
	[XmlInclude(typeof(C_TIME))]
	[XmlInclude(typeof(C_DURATION))]
	public abstract partial class C_PRIMITIVE {
	}
}
