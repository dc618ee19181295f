/*
 * Pairs a string key with a string value, both read and written as child elements named key and
 * value; either is null when its element is absent.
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
	public partial class dictionaryItem {

		private string keyField;

		private string valueField;

		public string key {
			get {
				return this.keyField;
			}
			set {
				this.keyField = value;
			}
		}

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
