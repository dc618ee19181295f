/*
 * One keyed string: id is an XML attribute and Value is the element's text, so an entry reads like
 * <x id="k">text</x>. The element name comes from the property that holds the entry.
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
	public partial class StringDictionaryItem {

		private string idField;

		private string ValueField;

		[XmlAttribute()]
		public string id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}

		[XmlText()]
		public string Value {
			get {
				return this.ValueField;
			}
			set {
				this.ValueField = value;
			}
		}
	}
}
