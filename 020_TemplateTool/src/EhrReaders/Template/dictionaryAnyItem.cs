/*
 * Pairs a string key with a value whose XML form is not fixed to one type.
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
	public partial class dictionaryAnyItem {

		private string keyField;

		private object ItemField;

		public string key {
			get {
				return this.keyField;
			}
			set {
				this.keyField = value;
			}
		}

		/// <summary>
		/// A child element named value is read as a string; any other element is kept whole as an
		/// XML node object.
		/// </summary>
		[XmlAnyElement()]
		[XmlElement("value", typeof(string))]
		public object Item {
			get {
				return this.ItemField;
			}
			set {
				this.ItemField = value;
			}
		}
	}
}
