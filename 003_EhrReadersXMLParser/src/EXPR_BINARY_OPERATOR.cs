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
	public partial class EXPR_BINARY_OPERATOR : EXPR_OPERATOR {
		
		private EXPR_ITEM left_operandField;
		
		private EXPR_ITEM right_operandField;
		
		public EXPR_ITEM left_operand {
			get {
				return this.left_operandField;
			}
			set {
				this.left_operandField = value;
			}
		}
		
		public EXPR_ITEM right_operand {
			get {
				return this.right_operandField;
			}
			set {
				this.right_operandField = value;
			}
		}
	}
}
