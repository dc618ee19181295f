/*
 * Date interval whose bounds are held as strings exactly as read, so ordering or range checks need
 * the caller to parse them; a missing bound stays null.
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
	public partial class IntervalOfDate : Interval {

		private string lowerField;

		private string upperField;

		public string lower {
			get {
				return this.lowerField;
			}
			set {
				this.lowerField = value;
			}
		}

		public string upper {
			get {
				return this.upperField;
			}
			set {
				this.upperField = value;
			}
		}
	}
}
