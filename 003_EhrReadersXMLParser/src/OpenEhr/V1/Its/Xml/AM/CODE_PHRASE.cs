/*
 * Pairs a terminology identifier with a code string, each a child element; ARCHETYPE uses it for
 * the original language and DV_CODED_TEXT for its defining code.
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
	public partial class CODE_PHRASE {

		private TERMINOLOGY_ID terminology_idField;

		private string code_stringField;

		public TERMINOLOGY_ID terminology_id {
			get {
				return this.terminology_idField;
			}
			set {
				this.terminology_idField = value;
			}
		}

		public string code_string {
			get {
				return this.code_stringField;
			}
			set {
				this.code_stringField = value;
			}
		}
	}
}
