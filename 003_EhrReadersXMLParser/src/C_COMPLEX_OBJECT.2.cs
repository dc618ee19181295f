namespace OpenEhr.V1.Its.Xml.AM
{

	using System.Xml.Serialization;

	[XmlInclude(typeof(C_ARCHETYPE_ROOT))]
	public partial class C_COMPLEX_OBJECT {
	}
}
