namespace OpenEhr.V1.Its.Xml.RM
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml;
	using System.Xml.Serialization;
	using System;

	/// <summary>
	/// The openEHR XML schema's PARTY_PROXY: its elements as the XML has them.
	/// </summary>
	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public abstract partial class PARTY_PROXY {
		private XmlElement[] anyField;
		private XmlAttribute[] anyAttrField;

		/// <remarks>The elements of the type's attributes, as the XML has them.</remarks>
		[XmlAnyElement()]
		public XmlElement[] Any {
			get {
				return this.anyField;
			}
			set {
				this.anyField = value;
			}
		}

		/// <remarks>The type's XML attributes (archetype_node_id), as the XML has them.</remarks>
		[XmlAnyAttribute()]
		public XmlAttribute[] AnyAttr {
			get {
				return this.anyAttrField;
			}
			set {
				this.anyAttrField = value;
			}
		}
	}
}
