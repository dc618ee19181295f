/*
 * Stores a named variable and its definition as two plain string elements, neither parsed nor
 * checked; a null value is left out when written and stays null when its element is missing on
 * read.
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
	public partial class ASSERTION_VARIABLE {

		private string nameField;

		private string definitionField;

		public string name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}

		public string definition {
			get {
				return this.definitionField;
			}
			set {
				this.definitionField = value;
			}
		}
	}
}
