/*
 * View constraints for one path: the path is written as an attribute and its entries as repeated
 * items elements.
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
	public partial class T_VIEWConstraints {

		private T_VIEWConstraintsItems[] itemsField;

		private string pathField;

		/// <summary>
		/// Unlike RESOURCE_ANNOTATIONS.items, these have no wrapper element.
		/// </summary>
		[XmlElement("items")]
		public T_VIEWConstraintsItems[] items {
			get {
				return this.itemsField;
			}
			set {
				this.itemsField = value;
			}
		}

		[XmlAttribute()]
		public string path {
			get {
				return this.pathField;
			}
			set {
				this.pathField = value;
			}
		}
	}
}
