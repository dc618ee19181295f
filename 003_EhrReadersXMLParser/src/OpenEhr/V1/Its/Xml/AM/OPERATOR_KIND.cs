/*
 * Carries one integer value element. Being a value type, it is always written, and it reads as 0
 * when the element is absent.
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
	public partial class OPERATOR_KIND {

		private int valueField;

		public int value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}
}
