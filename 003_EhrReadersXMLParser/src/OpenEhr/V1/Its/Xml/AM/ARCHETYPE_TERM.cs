/*
 * Holds one term: its code as an XML attribute and its text as repeated items elements, one
 * StringDictionaryItem each.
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
	public partial class ARCHETYPE_TERM {

		private StringDictionaryItem[] itemsField;

		private string codeField;

		[XmlElement("items")]
		public StringDictionaryItem[] items {
			get {
				return this.itemsField;
			}
			set {
				this.itemsField = value;
			}
		}

		/// <summary>
		/// Written as an attribute, so a null code leaves the attribute out entirely.
		/// </summary>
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
