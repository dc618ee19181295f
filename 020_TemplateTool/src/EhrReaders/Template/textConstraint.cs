/*
 * Restricts a text value by included and excluded value lists and an optional terminology binding,
 * with two attribute flags that default to true.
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
	public partial class textConstraint : valueConstraint {

		private string[] includedValuesField;

		private string[] excludedValuesField;

		/// <summary>
		/// Binding for a terminology query, written as a child element.
		/// </summary>
		private binding termQueryIdField;

		private bool limitToListField;

		private bool allowTerminologyLookUpField;

		/// <summary>
		/// Both flags start true so that an absent attribute reads as true: with DefaultValue(true)
		/// the serializer omits a true value when writing, and without this constructor such an
		/// omitted attribute would read back as false.
		/// </summary>
		public textConstraint() {
			this.limitToListField = true;
			this.allowTerminologyLookUpField = true;
		}

		[XmlElement("includedValues")]
		public string[] includedValues {
			get {
				return this.includedValuesField;
			}
			set {
				this.includedValuesField = value;
			}
		}

		[XmlElement("excludedValues")]
		public string[] excludedValues {
			get {
				return this.excludedValuesField;
			}
			set {
				this.excludedValuesField = value;
			}
		}

		public binding termQueryId {
			get {
				return this.termQueryIdField;
			}
			set {
				this.termQueryIdField = value;
			}
		}

		[XmlAttribute()]
		[DefaultValue(true)]
		public bool limitToList {
			get {
				return this.limitToListField;
			}
			set {
				this.limitToListField = value;
			}
		}

		[XmlAttribute()]
		[DefaultValue(true)]
		public bool allowTerminologyLookUp {
			get {
				return this.allowTerminologyLookUpField;
			}
			set {
				this.allowTerminologyLookUpField = value;
			}
		}
	}
}
