/*
 * Instruction entry that adds activity descriptions, one item structure per activity. They are
 * written as repeated activityDescription elements without a wrapper.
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
	public partial class INSTRUCTION : ENTRY {

		private ITEM_STRUCTURE[] activityDescriptionField;

		[XmlElement("activityDescription")]
		public ITEM_STRUCTURE[] activityDescription {
			get {
				return this.activityDescriptionField;
			}
			set {
				this.activityDescriptionField = value;
			}
		}
	}
}
