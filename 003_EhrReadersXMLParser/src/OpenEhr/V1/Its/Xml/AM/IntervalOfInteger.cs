/*
 * Integer interval whose bounds are value types and so cannot be null; each bound has a Specified
 * flag that tells whether it was present.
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
	public partial class IntervalOfInteger : Interval {

		private int lowerField;

		/// <summary>
		/// With only an upper bound of 10 in the XML, upper is 10 and upperSpecified is true, while
		/// lower stays 0 and this flag stays false; test the flag instead of treating 0 as a bound.
		/// </summary>
		private bool lowerSpecifiedField;

		private int upperField;

		private bool upperSpecifiedField;

		public int lower {
			get {
				return this.lowerField;
			}
			set {
				this.lowerField = value;
			}
		}

		[XmlIgnore()]
		public bool lowerSpecified {
			get {
				return this.lowerSpecifiedField;
			}
			set {
				this.lowerSpecifiedField = value;
			}
		}

		public int upper {
			get {
				return this.upperField;
			}
			set {
				this.upperField = value;
			}
		}

		[XmlIgnore()]
		public bool upperSpecified {
			get {
				return this.upperSpecifiedField;
			}
			set {
				this.upperSpecifiedField = value;
			}
		}
	}
}
