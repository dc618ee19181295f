/*
 * Annotations attached to one template path, given by the path attribute, with their entries held
 * as dictionary items.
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
	public partial class RESOURCE_ANNOTATIONS {

		private dictionaryAnyItem[] itemsField;

		private string pathField;

		/// <summary>
		/// Written as an items wrapper element with one item child per entry; null entries are not
		/// written.
		/// </summary>
		[XmlArrayItem("item", IsNullable=false)]
		public dictionaryAnyItem[] items {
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
