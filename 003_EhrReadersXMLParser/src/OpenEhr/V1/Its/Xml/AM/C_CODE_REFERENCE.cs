namespace OpenEhr.V1.Its.Xml.AM
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	/// <summary>
	/// A code phrase constrained to the codes of an external terminology subset, named by URI.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public partial class C_CODE_REFERENCE : C_CODE_PHRASE {

		private string referenceSetUriField;

		public string referenceSetUri {
			get {
				return this.referenceSetUriField;
			}
			set {
				this.referenceSetUriField = value;
			}
		}
	}

	[XmlInclude(typeof(C_CODE_REFERENCE))]
	public partial class C_CODE_PHRASE {
	}
}
