namespace OpenEhr.V1.Its.Xml.RM
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml;
	using System.Xml.Serialization;
	using System;

	/// <summary>
	/// The openEHR XML schema's DV_PROPORTION.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public partial class DV_PROPORTION : DATA_VALUE {
	}
}
