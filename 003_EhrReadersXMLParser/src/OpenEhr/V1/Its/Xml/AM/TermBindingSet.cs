namespace OpenEhr.V1.Its.Xml.AM
{
	using System;
	using System.Xml.Serialization;

	/// <summary>The term bindings of an archetype's ontology to one terminology, as the openEHR v1 archetype schema has them.</summary>
	[Serializable()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public partial class TermBindingSet {

		[XmlElement("items")]
		public TERM_BINDING_ITEM[] items { get; set; }

		[XmlAttribute()]
		public string terminology { get; set; }
	}
}
