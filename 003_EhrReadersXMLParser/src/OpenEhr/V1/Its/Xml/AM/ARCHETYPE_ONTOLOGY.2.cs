namespace OpenEhr.V1.Its.Xml.AM
{
	using System.Xml.Serialization;

	public partial class ARCHETYPE_ONTOLOGY {

		/// <summary>The archetype's nodes bound to codes of external terminologies.</summary>
		[XmlElement("term_bindings")]
		public TermBindingSet[] term_bindings { get; set; }
	}
}
