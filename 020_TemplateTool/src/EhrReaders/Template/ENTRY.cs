/*
 * Abstract base of the action, admin, evaluation, instruction and observation entries. It holds
 * their items, written unwrapped as repeated Items elements, and a subject-of-care text
 * constraint.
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
	public abstract partial class ENTRY : content_item {

		private ITEM[] ItemsField;

		private textConstraint SubjectOfCareField;

		[XmlElement("Items")]
		public ITEM[] Items {
			get {
				return this.ItemsField;
			}
			set {
				this.ItemsField = value;
			}
		}

		public textConstraint SubjectOfCare {
			get {
				return this.SubjectOfCareField;
			}
			set {
				this.SubjectOfCareField = value;
			}
		}
	}
}
