/*
 * Constrains a string by a pattern, a list of values, or both, plus a list_open flag; nothing here
 * stops pattern and list from both being set.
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
	public partial class C_STRING : C_PRIMITIVE {

		private string patternField;

		private string[] listField;

		private bool list_openField;

		/// <summary>
		/// XmlSerializer writes list_open only when this is true and sets it true on read when the
		/// element is present, so without it a false list_open cannot be told from an absent one.
		/// </summary>
		private bool list_openSpecifiedField;

		public string pattern {
			get {
				return this.patternField;
			}
			set {
				this.patternField = value;
			}
		}

		/// <summary>
		/// Each entry becomes a sibling list element.
		/// </summary>
		[XmlElement("list")]
		public string[] list {
			get {
				return this.listField;
			}
			set {
				this.listField = value;
			}
		}

		public bool list_open {
			get {
				return this.list_openField;
			}
			set {
				this.list_openField = value;
			}
		}

		[XmlIgnore()]
		public bool list_openSpecified {
			get {
				return this.list_openSpecifiedField;
			}
			set {
				this.list_openSpecifiedField = value;
			}
		}
	}
}
