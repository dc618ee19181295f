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
	[XmlInclude(typeof(C_ORDINAL))]
	[XmlInclude(typeof(C_CODE_PHRASE))]
	[XmlInclude(typeof(C_QUANTITY))]
	[XmlInclude(typeof(C_DV_QUANTITY))]
	[XmlInclude(typeof(C_DV_ORDINAL))]
	[XmlInclude(typeof(C_PRIMITIVE_OBJECT))]
	[XmlInclude(typeof(CONSTRAINT_REF))]
	[XmlInclude(typeof(ARCHETYPE_INTERNAL_REF))]
	[XmlInclude(typeof(ARCHETYPE_SLOT))]
	[XmlInclude(typeof(C_DOMAIN_TYPE))]
	[XmlInclude(typeof(C_COMPLEX_OBJECT))]

	[GeneratedCode("xsd", "2.0.50727.42")]
	public abstract partial class C_OBJECT : ARCHETYPE_CONSTRAINT {

		private string rm_type_nameField;

		private IntervalOfInteger occurrencesField;

		private string node_idField;


		public string rm_type_name {
			get {
				return this.rm_type_nameField;
			}
			set {
				this.rm_type_nameField = value;
			}
		}

				public IntervalOfInteger occurrences {
			get {
				return this.occurrencesField;
			}
			set {
				this.occurrencesField = value;
			}
		}

		#region Public Properties
		public string node_id {
			get {
				return this.node_idField;
			}
			set {
				this.node_idField = value;
			}
		}
		#endregion
	}
}
