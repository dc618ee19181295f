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
	[GeneratedCode("xsd", "2.0.50727.42")]
	public partial class C_DV_ORDINAL : C_DOMAIN_TYPE {
		#region Private Members
		private ORDINAL[] listField;

		private ORDINAL assumed_valueField;
		#endregion

		#region Public Properties
		[XmlElement("list")]
		public ORDINAL[] list {
			get {
				return this.listField;
			}
			set {
				this.listField = value;
			}
		}

		public ORDINAL assumed_value {
			get {
				return this.assumed_valueField;
			}
			set {
				this.assumed_valueField = value;
			}
		}
		#endregion
	}
}
