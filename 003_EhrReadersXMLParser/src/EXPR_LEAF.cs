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
	public partial class EXPR_LEAF : EXPR_ITEM {
		#region Private Members
		private object itemField;
		private string reference_typeField;
		#endregion

		#region Public Properties
		public object item {
			get {
				return this.itemField;
			}
			set {
				this.itemField = value;
			}
		}

		public string reference_type {
			get {
				return this.reference_typeField;
			}
			set {
				this.reference_typeField = value;
			}
		}
		#endregion
	}
}
