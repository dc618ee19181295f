/*
 * Groups constraint binding items under the terminology named in its attribute. Finding a binding
 * therefore means picking the set by terminology and then the item by its code attribute.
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
	public partial class ConstraintBindingSet {

		private CONSTRAINT_BINDING_ITEM[] itemsField;

		private string terminologyField;

		[XmlElement("items")]
		public CONSTRAINT_BINDING_ITEM[] items {
			get {
				return this.itemsField;
			}
			set {
				this.itemsField = value;
			}
		}

		[XmlAttribute()]
		public string terminology {
			get {
				return this.terminologyField;
			}
			set {
				this.terminologyField = value;
			}
		}
	}
}
