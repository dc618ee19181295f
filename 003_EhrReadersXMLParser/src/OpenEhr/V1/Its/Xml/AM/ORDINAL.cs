/*
 * Pairs an integer value with a coded symbol text.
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
	public partial class ORDINAL {

		private int valueField;

		private DV_CODED_TEXT symbolField;

		/// <summary>
		/// value is always serialized, so 0 yields a value element of 0, while a null symbol writes
		/// no element.
		/// </summary>
		public int value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}

		public DV_CODED_TEXT symbol {
			get {
				return this.symbolField;
			}
			set {
				this.symbolField = value;
			}
		}
	}
}
