/*
 * Template node that groups items. Each child, whatever its concrete item type, is written as a
 * repeated Items element directly under the cluster, with no wrapper element.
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
	public partial class CLUSTER : ITEM {

		private ITEM[] ItemsField;

		[XmlElement("Items")]
		public ITEM[] Items {
			get {
				return this.ItemsField;
			}
			set {
				this.ItemsField = value;
			}
		}
	}
}
