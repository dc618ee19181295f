/*
 * Base for the typed intervals, holding the bound flags shared by every IntervalOf class while
 * each subclass adds its own lower and upper values. The XmlInclude list lets a member typed as
 * Interval carry any of the six subclasses through xsi:type. lower_included and upper_included
 * follow the XmlSerializer Specified pattern: they are written only when their Specified flag is
 * true. The unbounded flags are always written.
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
	[XmlInclude(typeof(IntervalOfInteger))]
	[XmlInclude(typeof(IntervalOfReal))]
	[XmlInclude(typeof(IntervalOfDate))]
	[XmlInclude(typeof(IntervalOfTime))]
	[XmlInclude(typeof(IntervalOfDateTime))]
	[XmlInclude(typeof(IntervalOfDuration))]
	public abstract partial class Interval {

		private bool lower_includedField;

		private bool lower_includedSpecifiedField;

		private bool upper_includedField;

		private bool upper_includedSpecifiedField;

		/// <summary>
		/// Reads as false when its element is missing; nothing here checks it against the subclass
		/// bounds.
		/// </summary>
		private bool lower_unboundedField;

		private bool upper_unboundedField;

		public bool lower_included {
			get {
				return this.lower_includedField;
			}
			set {
				this.lower_includedField = value;
			}
		}

		[XmlIgnore()]
		public bool lower_includedSpecified {
			get {
				return this.lower_includedSpecifiedField;
			}
			set {
				this.lower_includedSpecifiedField = value;
			}
		}

		public bool upper_included {
			get {
				return this.upper_includedField;
			}
			set {
				this.upper_includedField = value;
			}
		}

		[XmlIgnore()]
		public bool upper_includedSpecified {
			get {
				return this.upper_includedSpecifiedField;
			}
			set {
				this.upper_includedSpecifiedField = value;
			}
		}

		public bool lower_unbounded {
			get {
				return this.lower_unboundedField;
			}
			set {
				this.lower_unboundedField = value;
			}
		}

		public bool upper_unbounded {
			get {
				return this.upper_unboundedField;
			}
			set {
				this.upper_unboundedField = value;
			}
		}
	}
}
