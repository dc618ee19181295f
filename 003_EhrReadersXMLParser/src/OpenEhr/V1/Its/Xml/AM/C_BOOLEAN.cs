/*
 * Stores two flags for a boolean constraint. Neither has a Specified companion, so both are always
 * written and a missing element reads as false; a document with neither element yields both flags
 * false.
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
	public partial class C_BOOLEAN : C_PRIMITIVE {

		private bool true_validField;

		private bool false_validField;

		public bool true_valid {
			get {
				return this.true_validField;
			}
			set {
				this.true_validField = value;
			}
		}

		public bool false_valid {
			get {
				return this.false_validField;
			}
			set {
				this.false_validField = value;
			}
		}
	}
}
