namespace OpenEhr.V1.Its.Xml.RM
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml;
	using System.Xml.Serialization;
	using System;

	/// <summary>
	/// The openEHR XML schema's DV_CODED_TEXT: a text with the code that defines it.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public partial class DV_CODED_TEXT : DV_TEXT {
		private CODE_PHRASE defining_codeField;

		/// <remarks/>
		[XmlElement()]
		public CODE_PHRASE defining_code {
			get {
				return this.defining_codeField;
			}
			set {
				this.defining_codeField = value;
			}
		}
	}
}
