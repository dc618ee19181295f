namespace OpenEhr.V1.Its.Xml.AM
{

	using System.CodeDom.Compiler;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	[XmlInclude(typeof(C_COMPLEX_OBJECT))]
	[XmlInclude(typeof(C_DOMAIN_TYPE))]
	[XmlInclude(typeof(CONSTRAINT_REF))]
	[XmlInclude(typeof(C_DV_ORDINAL))]
	[XmlInclude(typeof(C_CODE_PHRASE))]
	[XmlInclude(typeof(C_PRIMITIVE_OBJECT))]
	[XmlInclude(typeof(C_ATTRIBUTE))]
	[XmlInclude(typeof(ARCHETYPE_INTERNAL_REF))]
	[XmlInclude(typeof(C_ORDINAL))]
	[XmlInclude(typeof(C_QUANTITY))]
	[XmlInclude(typeof(C_DV_QUANTITY))]
	[XmlInclude(typeof(C_SINGLE_ATTRIBUTE))]
	[XmlInclude(typeof(C_MULTIPLE_ATTRIBUTE))]
	[XmlInclude(typeof(ARCHETYPE_SLOT))]
	[XmlInclude(typeof(C_OBJECT))]

	[GeneratedCode("xsd", "2.0.50727.42")]
	public abstract partial class ARCHETYPE_CONSTRAINT {

		private bool any_allowedField;

		public ARCHETYPE_CONSTRAINT() {
			this.any_allowedField = false;
		}

		[DefaultValue(false)]
		public bool any_allowed {
			get {
				return this.any_allowedField;
			}
			set {
				this.any_allowedField = value;
			}
		}
	}
}
