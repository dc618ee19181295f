/*
 * Reads and writes a code phrase as terminology_id followed by code_string, in property
 * declaration order.
 */
namespace OpenEhr.V1.Its.Xml.RM
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml;
	using System.Xml.Serialization;
	using System;

	/// <summary>
	/// The openEHR XML schema's CODE_PHRASE: a code and its terminology.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public partial class CODE_PHRASE {
		/// <summary>
		/// Resolves to this namespace's TERMINOLOGY_ID. Its base keeps the identifier text in value
		/// and any other child elements in Any.
		/// </summary>
		private TERMINOLOGY_ID terminology_idField;

		/// <remarks/>
		[XmlElement()]
		public TERMINOLOGY_ID terminology_id {
			get {
				return this.terminology_idField;
			}
			set {
				this.terminology_idField = value;
			}
		}
		/// <summary>
		/// A null code_string writes no element.
		/// </summary>
		private string code_stringField;

		/// <remarks/>
		[XmlElement()]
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
