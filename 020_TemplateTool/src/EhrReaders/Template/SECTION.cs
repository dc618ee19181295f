/*
 * Content item that nests further content items, such as sections or entries. They are written in
 * order as repeated Item elements directly under the section.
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
	public partial class SECTION : content_item {

		private content_item[] ItemField;

		[XmlElement("Item")]
		public content_item[] Item {
			get {
				return this.ItemField;
			}
			set {
				this.ItemField = value;
			}
		}
	}
}
