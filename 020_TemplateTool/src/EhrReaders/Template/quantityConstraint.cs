/*
 * Restricts a quantity by the units it includes or excludes and by magnitude bounds given per
 * unit. Each array becomes repeated child elements with no wrapper.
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
	public partial class quantityConstraint : valueConstraint {

		private string[] includedUnitsField;

		private string[] excludedUnitsField;

		private quantityUnitConstraint[] unitMagnitudeField;

		[XmlElement("includedUnits")]
		public string[] includedUnits {
			get {
				return this.includedUnitsField;
			}
			set {
				this.includedUnitsField = value;
			}
		}

		[XmlElement("excludedUnits")]
		public string[] excludedUnits {
			get {
				return this.excludedUnitsField;
			}
			set {
				this.excludedUnitsField = value;
			}
		}

		/// <summary>
		/// Each item is written as a unitMagnitude element holding one quantityUnitConstraint, so
		/// ranges are stated unit by unit.
		/// </summary>
		[XmlElement("unitMagnitude")]
		public quantityUnitConstraint[] unitMagnitude {
			get {
				return this.unitMagnitudeField;
			}
			set {
				this.unitMagnitudeField = value;
			}
		}
	}
}
