/*
 * Abstract base of expression nodes; the XmlInclude list lets the serializer pick the concrete
 * node class from xsi:type on read and write that attribute on output. Each node carries a type
 * string kept as plain text.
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
	[XmlInclude(typeof(EXPR_LEAF))]
	[XmlInclude(typeof(EXPR_OPERATOR))]
	[XmlInclude(typeof(EXPR_UNARY_OPERATOR))]
	[XmlInclude(typeof(EXPR_BINARY_OPERATOR))]
	public abstract partial class EXPR_ITEM {

		private string typeField;

		public string type {
			get {
				return this.typeField;
			}
			set {
				this.typeField = value;
			}
		}
	}
}
