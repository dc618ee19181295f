/*
 * Bounds the magnitude of a quantity in one unit, with inclusive flags and a precision as text.
 * The numeric bounds are doubles paired with Specified flags, which is how the serializer tells an
 * absent bound from zero.
 */
namespace EhrReaders.Template
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="openEHR/v1/Template")]
	public partial class quantityUnitConstraint {

		private string unitField;

		private double minMagnitudeField;

		/// <summary>
		/// The serializer writes minMagnitude only while this is true and sets it true when it
		/// reads the element; for example, a minimum of 0 with this false is not written and reads
		/// back as unset. maxMagnitudeSpecified works the same way for maxMagnitude.
		/// </summary>
		private bool minMagnitudeSpecifiedField;

		private double maxMagnitudeField;

		private bool maxMagnitudeSpecifiedField;

		private bool includesMinimumField;

		private bool includesMaximumField;

		/// <summary>
		/// Precision stays text and is not parsed here.
		/// </summary>
		private string precisionField;

		public string unit {
			get {
				return this.unitField;
			}
			set {
				this.unitField = value;
			}
		}

		public double minMagnitude {
			get {
				return this.minMagnitudeField;
			}
			set {
				this.minMagnitudeField = value;
			}
		}

		[XmlIgnore()]
		public bool minMagnitudeSpecified {
			get {
				return this.minMagnitudeSpecifiedField;
			}
			set {
				this.minMagnitudeSpecifiedField = value;
			}
		}

		public double maxMagnitude {
			get {
				return this.maxMagnitudeField;
			}
			set {
				this.maxMagnitudeField = value;
			}
		}

		[XmlIgnore()]
		public bool maxMagnitudeSpecified {
			get {
				return this.maxMagnitudeSpecifiedField;
			}
			set {
				this.maxMagnitudeSpecifiedField = value;
			}
		}

		public bool includesMinimum {
			get {
				return this.includesMinimumField;
			}
			set {
				this.includesMinimumField = value;
			}
		}

		public bool includesMaximum {
			get {
				return this.includesMaximumField;
			}
			set {
				this.includesMaximumField = value;
			}
		}

		public string precision {
			get {
				return this.precisionField;
			}
			set {
				this.precisionField = value;
			}
		}
	}
}
