/*
 * Attaches constraints and settings to a node named by path: a value constraint, text constraints
 * for the node's name and null flavour, an event constraint, a condition and a query binding as
 * child elements, and name, min, max, three flags, default and annotation as attributes.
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
	public partial class statement {

		/// <summary>
		/// Typed as the abstract valueConstraint, so the serializer records which included subtype
		/// it holds and recreates that subtype on read.
		/// </summary>
		private valueConstraint constraintField;

		/// <summary>
		/// Both text constraints are textConstraint instances, whose constructor sets limitToList
		/// and allowTerminologyLookUp to true when the serializer creates them.
		/// </summary>
		private textConstraint nameConstraintField;

		private textConstraint nullFlavourConstraintField;

		private eventType eventConstraintField;

		private condition conditionalNodeField;

		private binding queryIdField;

		private string pathField;

		private string nameField;

		/// <summary>
		/// Occurrence bounds are kept as text; nothing here parses them.
		/// </summary>
		private string minField;

		private string maxField;

		private bool hide_on_formField;

		/// <summary>
		/// The serializer writes hide_on_form only while this is true and sets it when it reads the
		/// attribute, so an explicit false in the file is kept and written back, unlike
		/// content_item, which omits a false.
		/// </summary>
		private bool hide_on_formSpecifiedField;

		private bool cloneField;

		/// <summary>
		/// clone and exclusive follow the same rule: each is written only while its Specified
		/// partner is true.
		/// </summary>
		private bool cloneSpecifiedField;

		private bool exclusiveField;

		private bool exclusiveSpecifiedField;

		private string defaultField;

		private string annotationField;

		public valueConstraint constraint {
			get {
				return this.constraintField;
			}
			set {
				this.constraintField = value;
			}
		}

		public textConstraint nameConstraint {
			get {
				return this.nameConstraintField;
			}
			set {
				this.nameConstraintField = value;
			}
		}

		public textConstraint nullFlavourConstraint {
			get {
				return this.nullFlavourConstraintField;
			}
			set {
				this.nullFlavourConstraintField = value;
			}
		}

		public eventType eventConstraint {
			get {
				return this.eventConstraintField;
			}
			set {
				this.eventConstraintField = value;
			}
		}

		public condition conditionalNode {
			get {
				return this.conditionalNodeField;
			}
			set {
				this.conditionalNodeField = value;
			}
		}

		public binding queryId {
			get {
				return this.queryIdField;
			}
			set {
				this.queryIdField = value;
			}
		}

		[XmlAttribute()]
		public string path {
			get {
				return this.pathField;
			}
			set {
				this.pathField = value;
			}
		}

		[XmlAttribute()]
		public string name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}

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

		[XmlAttribute()]
		public bool hide_on_form {
			get {
				return this.hide_on_formField;
			}
			set {
				this.hide_on_formField = value;
			}
		}

		[XmlIgnore()]
		public bool hide_on_formSpecified {
			get {
				return this.hide_on_formSpecifiedField;
			}
			set {
				this.hide_on_formSpecifiedField = value;
			}
		}

		[XmlAttribute()]
		public bool clone {
			get {
				return this.cloneField;
			}
			set {
				this.cloneField = value;
			}
		}

		[XmlIgnore()]
		public bool cloneSpecified {
			get {
				return this.cloneSpecifiedField;
			}
			set {
				this.cloneSpecifiedField = value;
			}
		}

		[XmlAttribute()]
		public bool exclusive {
			get {
				return this.exclusiveField;
			}
			set {
				this.exclusiveField = value;
			}
		}

		[XmlIgnore()]
		public bool exclusiveSpecified {
			get {
				return this.exclusiveSpecifiedField;
			}
			set {
				this.exclusiveSpecifiedField = value;
			}
		}

		/// <summary>
		/// The @ lets the C# keyword serve as a name; the XML attribute is named default.
		/// </summary>
		[XmlAttribute()]
		public string @default {
			get {
				return this.defaultField;
			}
			set {
				this.defaultField = value;
			}
		}

		[XmlAttribute()]
		public string annotation {
			get {
				return this.annotationField;
			}
			set {
				this.annotationField = value;
			}
		}
	}
}
