/*
 * Combines several value constraints: included type names and nested constraints, each list as
 * repeated elements without a wrapper.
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
	public partial class multipleConstraint : valueConstraint {

		private string[] includedTypesField;

		private valueConstraint[] valueTypeConstraintsField;

		[XmlElement("includedTypes")]
		public string[] includedTypes {
			get {
				return this.includedTypesField;
			}
			set {
				this.includedTypesField = value;
			}
		}

		/// <summary>
		/// Items are typed valueConstraint, so the serializer records each one's subtype, drawn
		/// from valueConstraint's XmlInclude list, and reads it back as that subtype.
		/// </summary>
		[XmlElement("valueTypeConstraints")]
		public valueConstraint[] valueTypeConstraints {
			get {
				return this.valueTypeConstraintsField;
			}
			set {
				this.valueTypeConstraintsField = value;
			}
		}
	}
}
