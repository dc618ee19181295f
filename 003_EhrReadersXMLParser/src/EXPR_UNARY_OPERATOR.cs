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
	public partial class EXPR_UNARY_OPERATOR : EXPR_OPERATOR {
		
		private EXPR_ITEM operandField;
		
		public EXPR_ITEM operand {
			get {
				return this.operandField;
			}
			set {
				this.operandField = value;
			}
		}
	}
}
