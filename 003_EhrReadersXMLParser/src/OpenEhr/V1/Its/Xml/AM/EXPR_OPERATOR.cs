/*
 * Abstract operator node that adds an OPERATOR_KIND and a precedence flag to EXPR_ITEM.
 */
namespace OpenEhr.V1.Its.Xml.AM
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="http://schemas.openehr.org/v1")]
	public abstract partial class EXPR_OPERATOR : EXPR_ITEM {

		private OPERATOR_KIND operatorField;

		private bool precedence_overriddenField;

		/// <summary>
		/// The @ only escapes the C# keyword, so the XML element is still named operator.
		/// </summary>
		public OPERATOR_KIND @operator {
			get {
				return this.operatorField;
			}
			set {
				this.operatorField = value;
			}
		}

		/// <summary>
		/// No Specified companion, so this flag is always written and reads as false when missing.
		/// </summary>
		public bool precedence_overridden {
			get {
				return this.precedence_overriddenField;
			}
			set {
				this.precedence_overriddenField = value;
			}
		}
	}
}
