/*
 * One id and value pair of a view constraint. The id is written as an attribute and the value as a
 * child element, both as plain strings that are never parsed.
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
	public partial class T_VIEWConstraintsItems {

		private string valueField;

		private string idField;

		public string value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}

		[XmlAttribute()]
		public string id {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
	}
}
