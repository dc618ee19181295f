/*
 * Constrains an integer by a list of values, by an IntervalOfInteger range, or by both.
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
	public partial class C_INTEGER : C_PRIMITIVE {

		private int[] listField;

		private IntervalOfInteger rangeField;

		/// <summary>
		/// Each value becomes its own list element, so a list of 1, 2 and 3 is written as three
		/// sibling list elements.
		/// </summary>
		[XmlElement("list")]
		public int[] list {
			get {
				return this.listField;
			}
			set {
				this.listField = value;
			}
		}

		public IntervalOfInteger range {
			get {
				return this.rangeField;
			}
			set {
				this.rangeField = value;
			}
		}
	}
}
