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
	public partial class CARDINALITY {

		private bool is_orderedField;

		private bool is_uniqueField;

		private IntervalOfInteger intervalField;


		public CARDINALITY() {
			this.is_orderedField = false;
			this.is_uniqueField = false;
		}

		public bool is_ordered {
			get {
				return this.is_orderedField;
			}
			set {
				this.is_orderedField = value;
			}
		}

		public bool is_unique {
			get {
				return this.is_uniqueField;
			}
			set {
				this.is_uniqueField = value;
			}
		}

		public IntervalOfInteger interval {
			get {
				return this.intervalField;
			}
			set {
				this.intervalField = value;
			}
		}
	}
}
