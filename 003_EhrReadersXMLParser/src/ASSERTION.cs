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
	public partial class ASSERTION {

		private string tagField;

		private string string_expressionField;

		private EXPR_ITEM expressionField;

		private ASSERTION_VARIABLE[] variablesField;

		#region Public Properties
		public string tag {
			get {
				return this.tagField;
			}
			set {
				this.tagField = value;
			}
		}

		public string string_expression {
			get {
				return this.string_expressionField;
			}
			set {
				this.string_expressionField = value;
			}
		}

		public EXPR_ITEM expression {
			get {
				return this.expressionField;
			}
			set {
				this.expressionField = value;
			}
		}

		[XmlElement("variables")]
		public ASSERTION_VARIABLE[] variables {
			get {
				return this.variablesField;
			}
			set {
				this.variablesField = value;
			}
		}
		#endregion
	}
}
