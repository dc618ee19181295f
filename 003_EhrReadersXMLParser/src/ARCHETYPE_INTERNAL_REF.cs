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
	public partial class ARCHETYPE_INTERNAL_REF : C_OBJECT {
		#region Private Members
		private string target_pathField;
		#endregion

		#region Public Properties
		public string target_path {
			get {
				return this.target_pathField;
			}
			set {
				this.target_pathField = value;
			}
		}
		#endregion
	}
}
