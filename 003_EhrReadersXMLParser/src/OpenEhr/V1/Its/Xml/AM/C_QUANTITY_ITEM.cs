/*
 * Describes one units string with optional ranges for magnitude and precision. It does not derive
 * from C_PRIMITIVE and is not among that class's XmlInclude types.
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
	public partial class C_QUANTITY_ITEM {

		private IntervalOfReal magnitudeField;

		/// <summary>
		/// An integer interval whose bounds are written only when their Specified flags are set.
		/// </summary>
		private IntervalOfInteger precisionField;

		private string unitsField;

		public IntervalOfReal magnitude {
			get {
				return this.magnitudeField;
			}
			set {
				this.magnitudeField = value;
			}
		}

		public IntervalOfInteger precision {
			get {
				return this.precisionField;
			}
			set {
				this.precisionField = value;
			}
		}

		public string units {
			get {
				return this.unitsField;
			}
			set {
				this.unitsField = value;
			}
		}
	}
}
