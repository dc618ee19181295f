namespace OpenEhr.V1.Its.Xml.AM
{
	using System;
	using System.Xml.Serialization;

	/// <summary>One node's code in the terminology of its binding set.</summary>
	[Serializable()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public partial class TERM_BINDING_ITEM {

		public CODE_PHRASE value { get; set; }

		[XmlAttribute()]
		public string code { get; set; }
	}
}
