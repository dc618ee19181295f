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
	[XmlInclude(typeof(C_SINGLE_ATTRIBUTE))]
	[XmlInclude(typeof(C_MULTIPLE_ATTRIBUTE))]
	[GeneratedCode("xsd", "2.0.50727.42")]
	public abstract partial class C_ATTRIBUTE : ARCHETYPE_CONSTRAINT {

		private string rm_attribute_nameField;

		private IntervalOfInteger existenceField;

		private C_OBJECT[] childrenField;

		private string minOccursField;

		private string maxOccursField;

		public C_ATTRIBUTE() {
			this.minOccursField = "1";
			this.maxOccursField = "1";
		}

		public string rm_attribute_name {
			get {
				return this.rm_attribute_nameField;
			}
			set {
				this.rm_attribute_nameField = value;
			}
		}

		public IntervalOfInteger existence {
			get {
				return this.existenceField;
			}
			set {
				this.existenceField = value;
			}
		}

		[XmlElement("children")]
		public C_OBJECT[] children {
			get {
				return this.childrenField;
			}
			set {
				this.childrenField = value;
			}
		}

		[XmlAttribute(DataType="nonNegativeInteger")]
		[DefaultValue("1")]
		public string minOccurs {
			get {
				return this.minOccursField;
			}
			set {
				this.minOccursField = value;
			}
		}

		[XmlAttribute(DataType="positiveInteger")]
		[DefaultValue("1")]
		public string maxOccurs {
			get {
				return this.maxOccursField;
			}
			set {
				this.maxOccursField = value;
			}
		}
	}
}
