namespace OpenEhr.V1.Its.Xml.RM
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	/// <summary>
	/// The openEHR XML schema's PARTY_REF, a parameter or result type of the obsolete
	/// TalroTor.EhrBank.IEhrServer.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public partial class PARTY_REF : OBJECT_REF {
	}
}
