/*
 * Template node for an action entry. On top of the items and subject constraint it takes from
 * ENTRY, it adds one description structure, written as a child element.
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
	public partial class ACTION : ENTRY {

		private ITEM_STRUCTURE descriptionField;

		public ITEM_STRUCTURE description {
			get {
				return this.descriptionField;
			}
			set {
				this.descriptionField = value;
			}
		}
	}
}
