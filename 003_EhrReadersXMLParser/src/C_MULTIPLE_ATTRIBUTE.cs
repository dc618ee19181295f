namespace EhrReaders.XMLParser
{

	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="openEHR/v1/Archetype")]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public partial class C_MULTIPLE_ATTRIBUTE : C_ATTRIBUTE {

		private CARDINALITY cardinalityField;

		public CARDINALITY cardinality {
			get {
				return this.cardinalityField;
			}
			set {
				this.cardinalityField = value;
			}
		}
	}
}
