/*
 * Restricts an ordinal value by lists of included and excluded values, kept as text. Each list is
 * written as repeated elements, one per item, with no wrapper; a null list writes nothing.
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
	public partial class ordinalConstraint : valueConstraint {

		private string[] includedValuesField;

		private string[] excludedValuesField;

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
	}
}
