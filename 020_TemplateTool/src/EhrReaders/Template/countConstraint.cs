/*
 * Bounds a count value: minimum and maximum magnitudes as text, and whether each bound is
 * inclusive. All four members are child elements; the magnitudes read as null and the two flags as
 * false when their elements are absent.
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
	public partial class countConstraint : valueConstraint {

		/// <summary>
		/// Kept as text, so nothing parses or compares the bounds here.
		/// </summary>
		private string minMagnitudeField;

		private string maxMagnitudeField;

		private bool includesMinimumField;

		private bool includesMaximumField;

		public string minMagnitude {
			get {
				return this.minMagnitudeField;
			}
			set {
				this.minMagnitudeField = value;
			}
		}

		public string maxMagnitude {
			get {
				return this.maxMagnitudeField;
			}
			set {
				this.maxMagnitudeField = value;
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
	}
}
