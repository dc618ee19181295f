/*
 * Constrains a real number by a list of values, by an IntervalOfReal range, or by both.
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
	public partial class C_REAL : C_PRIMITIVE {

		/// <summary>
		/// Values are single precision, so a listed 0.1 is stored as the nearest float; each value
		/// is written as its own list element.
		/// </summary>
		private float[] listField;

		private IntervalOfReal rangeField;

		[XmlElement("list")]
		public float[] list {
			get {
				return this.listField;
			}
			set {
				this.listField = value;
			}
		}

		public IntervalOfReal range {
			get {
				return this.rangeField;
			}
			set {
				this.rangeField = value;
			}
		}
	}
}
