/*
 * Abstract base for identifiers that hold one string as their value element; the XmlInclude
 * attributes let the serializer write and read the listed subtypes through xsi:type.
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
	[XmlInclude(typeof(ARCHETYPE_ID))]
	[XmlInclude(typeof(TERMINOLOGY_ID))]
	[XmlInclude(typeof(TEMPLATE_ID))]
	public abstract partial class OBJECT_ID {

		private string valueField;

		public string value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}
}
