/*
 * A text value that also carries a CODE_PHRASE; its defining_code element is written after the
 * inherited value element.
 */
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
	public partial class DV_CODED_TEXT : DV_TEXT {

		private CODE_PHRASE defining_codeField;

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
