/*
 * Holds a plain text value; the XmlInclude lets a DV_TEXT-typed member hold a DV_CODED_TEXT,
 * written with an xsi:type attribute naming the subtype.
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
	[XmlInclude(typeof(DV_CODED_TEXT))]
	public partial class DV_TEXT : DATA_VALUE {

		private string valueField;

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
