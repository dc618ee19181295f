/*
 * Abstract base of clusters and elements. It adds a name constraint, a condition, and the
 * hide_on_form, min and max attributes to the archetyped identifiers.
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
	public abstract partial class ITEM : archetyped {

		private textConstraint nameConstraintField;

		private condition ConditionalField;

		private bool hide_on_formField;

		private string minField;

		private string maxField;

		public textConstraint nameConstraint {
			get {
				return this.nameConstraintField;
			}
			set {
				this.nameConstraintField = value;
			}
		}

		public condition Conditional {
			get {
				return this.ConditionalField;
			}
			set {
				this.ConditionalField = value;
			}
		}

		/// <summary>
		/// DefaultValue(false) makes the serializer omit the attribute when false, so a missing
		/// attribute reads back as false.
		/// </summary>
		[XmlAttribute()]
		[DefaultValue(false)]
		public bool hide_on_form {
			get {
				return this.hide_on_formField;
			}
			set {
				this.hide_on_formField = value;
			}
		}

		/// <summary>
		/// Kept as raw text and never parsed to numbers here; null leaves the attribute out, as it
		/// does for max.
		/// </summary>
		[XmlAttribute()]
		public string min {
			get {
				return this.minField;
			}
			set {
				this.minField = value;
			}
		}

		[XmlAttribute()]
		public string max {
			get {
				return this.maxField;
			}
			set {
				this.maxField = value;
			}
		}
	}
}
