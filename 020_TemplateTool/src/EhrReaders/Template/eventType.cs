/*
 * Constrains an event: its allowed type, a width or offset as text, and a list of included
 * aggregations. The list is written as repeated includedAggregations elements with no wrapper
 * element, one per array item.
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
	public partial class eventType {

		private string allowedTypeField;

		private string widthOrOffsetField;

		private string[] includedAggregationsField;

		public string allowedType {
			get {
				return this.allowedTypeField;
			}
			set {
				this.allowedTypeField = value;
			}
		}

		public string widthOrOffset {
			get {
				return this.widthOrOffsetField;
			}
			set {
				this.widthOrOffsetField = value;
			}
		}

		/// <summary>
		/// A null array writes no element.
		/// </summary>
		[XmlElement("includedAggregations")]
		public string[] includedAggregations {
			get {
				return this.includedAggregationsField;
			}
			set {
				this.includedAggregationsField = value;
			}
		}
	}
}
