/*
 * Maps one constraint code, held in the code attribute, to a value element.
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
	public partial class CONSTRAINT_BINDING_ITEM {

		private string valueField;

		private string codeField;

		/// <summary>
		/// Declared with the xs:anyURI data type for the schema, while the property keeps the text
		/// as a plain string.
		/// </summary>
		[XmlElement(DataType="anyURI")]
		public string value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}

		[XmlAttribute()]
		public string code {
			get {
				return this.codeField;
			}
			set {
				this.codeField = value;
			}
		}
	}
}
