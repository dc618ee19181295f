/*
 * Holds the conditions under which a template node applies: a gender, an age range in years and an
 * archetype value. None of the members carries an attribute, so each is read and written as a
 * child element named like its property.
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
	public partial class condition {

		private string genderField;

		/// <summary>
		/// Ages are kept as text, and a missing element leaves null.
		/// </summary>
		private string minimumAgeYearsField;

		private string maximumAgeYearsField;

		private string archetypeValueField;

		public string gender {
			get {
				return this.genderField;
			}
			set {
				this.genderField = value;
			}
		}

		public string minimumAgeYears {
			get {
				return this.minimumAgeYearsField;
			}
			set {
				this.minimumAgeYearsField = value;
			}
		}

		public string maximumAgeYears {
			get {
				return this.maximumAgeYearsField;
			}
			set {
				this.maximumAgeYearsField = value;
			}
		}

		public string archetypeValue {
			get {
				return this.archetypeValueField;
			}
			set {
				this.archetypeValueField = value;
			}
		}
	}
}
