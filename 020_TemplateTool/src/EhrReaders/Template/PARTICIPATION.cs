/*
 * Constraint on one participation: its name as plain text, its function and mode as text
 * constraints, and whether timing is required.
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
	public partial class PARTICIPATION {

		private string participationNameField;

		private textConstraint functionField;

		private textConstraint modeField;

		private bool timingRequiredField;

		public string participationName {
			get {
				return this.participationNameField;
			}
			set {
				this.participationNameField = value;
			}
		}

		public textConstraint function {
			get {
				return this.functionField;
			}
			set {
				this.functionField = value;
			}
		}

		public textConstraint mode {
			get {
				return this.modeField;
			}
			set {
				this.modeField = value;
			}
		}

		/// <summary>
		/// A plain bool attribute with neither DefaultValue nor a Specified partner, so it is
		/// always written as true or false. A missing attribute reads as false.
		/// </summary>
		[XmlAttribute()]
		public bool timingRequired {
			get {
				return this.timingRequiredField;
			}
			set {
				this.timingRequiredField = value;
			}
		}
	}
}
