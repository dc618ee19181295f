namespace OpenEhr.V1.Its.Xml.RM
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	/// <summary>
	/// The openEHR XML schema's OBJECT_VERSION_ID, as the obsolete TalroTor.EhrBank.IEhrServer names it; it
	/// has no members that the project reads or sets.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public partial class OBJECT_VERSION_ID {
	}
}
