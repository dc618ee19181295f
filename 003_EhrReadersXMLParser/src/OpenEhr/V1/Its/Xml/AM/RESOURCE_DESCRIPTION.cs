/*
 * Describes a resource: authors and other details as id-keyed strings, contributors, a lifecycle
 * state and per-language items. Each array is marked XmlElement, so its entries appear as repeated
 * sibling elements named like the property, with no wrapping element. A null array writes none.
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
	public partial class RESOURCE_DESCRIPTION {

		private StringDictionaryItem[] original_authorField;

		private string[] other_contributorsField;

		private string lifecycle_stateField;

		private RESOURCE_DESCRIPTION_ITEM[] detailsField;

		private StringDictionaryItem[] other_detailsField;

		/// <summary>
		/// For example, two authors become two original_author elements, each with an id attribute
		/// and text, read back through StringDictionaryItem.
		/// </summary>
		[XmlElement("original_author")]
		public StringDictionaryItem[] original_author {
			get {
				return this.original_authorField;
			}
			set {
				this.original_authorField = value;
			}
		}

		[XmlElement("other_contributors")]
		public string[] other_contributors {
			get {
				return this.other_contributorsField;
			}
			set {
				this.other_contributorsField = value;
			}
		}

		public string lifecycle_state {
			get {
				return this.lifecycle_stateField;
			}
			set {
				this.lifecycle_stateField = value;
			}
		}

		[XmlElement("details")]
		public RESOURCE_DESCRIPTION_ITEM[] details {
			get {
				return this.detailsField;
			}
			set {
				this.detailsField = value;
			}
		}

		[XmlElement("other_details")]
		public StringDictionaryItem[] other_details {
			get {
				return this.other_detailsField;
			}
			set {
				this.other_detailsField = value;
			}
		}
	}
}
