/*
 * Holds a reference from a template node to a query or terminology: three optional strings that
 * the XML serializer reads and writes as attributes of the element, in the template namespace,
 * where a missing attribute leaves its property null.
 */
namespace EhrReaders.Template
{

	using System.ComponentModel;
	using System.Diagnostics;
	using System.Xml.Serialization;
	using System;

	[Serializable()]
	[DesignerCategory("code")]
	[DebuggerStepThrough()]
	[XmlType(Namespace="openEHR/v1/Template")]
	public partial class binding {

		private string queryNameField;

		private string terminologyIDField;

		private string terminologyLangField;

		[XmlAttribute()]
		public string queryName {
			get {
				return this.queryNameField;
			}
			set {
				this.queryNameField = value;
			}
		}

		[XmlAttribute()]
		public string terminologyID {
			get {
				return this.terminologyIDField;
			}
			set {
				this.terminologyIDField = value;
			}
		}

		[XmlAttribute()]
		public string terminologyLang {
			get {
				return this.terminologyLangField;
			}
			set {
				this.terminologyLangField = value;
			}
		}
	}
}
