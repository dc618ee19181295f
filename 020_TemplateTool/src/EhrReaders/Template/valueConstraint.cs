/*
 * Abstract base of every value constraint, holding the value type as an attribute. The XmlInclude
 * list names eight subtypes so the serializer can write and read them where a valueConstraint is
 * expected, marking each with its type.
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
	[XmlInclude(typeof(textConstraint))]
	[XmlInclude(typeof(quantityConstraint))]
	[XmlInclude(typeof(countConstraint))]
	[XmlInclude(typeof(durationConstraint))]
	[XmlInclude(typeof(parsableConstraint))]
	[XmlInclude(typeof(ordinalConstraint))]
	[XmlInclude(typeof(multipleConstraint))]
	[XmlInclude(typeof(dateConstraint))]
	public abstract partial class valueConstraint {

		private string valueTypeField;

		[XmlAttribute()]
		public string valueType {
			get {
				return this.valueTypeField;
			}
			set {
				this.valueTypeField = value;
			}
		}
	}
}
