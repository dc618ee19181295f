/*
 * Constrains a duration by pattern text, by an IntervalOfDuration range, or by both; the
 * serializer copies either as read and leaves out whichever is null.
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
	public partial class C_DURATION : C_PRIMITIVE {

		private string patternField;

		private IntervalOfDuration rangeField;

		public string pattern {
			get {
				return this.patternField;
			}
			set {
				this.patternField = value;
			}
		}

		public IntervalOfDuration range {
			get {
				return this.rangeField;
			}
			set {
				this.rangeField = value;
			}
		}
	}
}
