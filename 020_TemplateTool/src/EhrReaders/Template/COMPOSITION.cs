/*
 * Archetyped node that holds content items as repeated Content elements, in array order, and an
 * optional event context as one Context element.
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
	public partial class COMPOSITION : archetyped {

		private content_item[] ContentField;

		private EVENT_CONTEXT ContextField;

		/// <summary>
		/// The array has no wrapper, so a null or empty array writes no Content element at all.
		/// </summary>
		[XmlElement("Content")]
		public content_item[] Content {
			get {
				return this.ContentField;
			}
			set {
				this.ContentField = value;
			}
		}

		public EVENT_CONTEXT Context {
			get {
				return this.ContextField;
			}
			set {
				this.ContextField = value;
			}
		}
	}
}
