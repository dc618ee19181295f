namespace OpenEhr.V1.Its.Xml.RM
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml;
	using System.Xml.Serialization;
	using System;

	/// <summary>
	/// The openEHR XML schema's DV_TEXT: its text, and its other elements as the XML has them.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public partial class DV_TEXT : DATA_VALUE {
		private string valueField;

		/// <remarks/>
		[XmlElement()]
		public string value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}
}
