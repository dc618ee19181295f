/*
 * Groups the archetype's terminology data as flat repeated elements. Each array property uses
 * XmlElement, so its entries appear as sibling elements with no wrapper, and a null array writes
 * none. term_definitions and constraint_definitions share the CodeDefinitionSet shape, which
 * groups terms under a language attribute, while the two binding arrays tie codes to
 * terminologies.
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
	public partial class ARCHETYPE_ONTOLOGY {

		private string[] terminologies_availableField;

		private CodeDefinitionSet[] term_definitionsField;

		private CodeDefinitionSet[] constraint_definitionsField;

		private ConstraintBindingSet[] constraint_bindingsField;

		[XmlElement("terminologies_available")]
		public string[] terminologies_available {
			get {
				return this.terminologies_availableField;
			}
			set {
				this.terminologies_availableField = value;
			}
		}

		[XmlElement("term_definitions")]
		public CodeDefinitionSet[] term_definitions {
			get {
				return this.term_definitionsField;
			}
			set {
				this.term_definitionsField = value;
			}
		}

		[XmlElement("constraint_definitions")]
		public CodeDefinitionSet[] constraint_definitions {
			get {
				return this.constraint_definitionsField;
			}
			set {
				this.constraint_definitionsField = value;
			}
		}

		/// <summary>The archetype's nodes bound to codes of external terminologies.</summary>
		[XmlElement("term_bindings")]
		public TermBindingSet[] term_bindings { get; set; }

		/// <summary>
		/// Declared after term_bindings, so these elements are written after the term_bindings
		/// ones; moving either property changes that order in the output.
		/// </summary>
		[XmlElement("constraint_bindings")]
		public ConstraintBindingSet[] constraint_bindings {
			get {
				return this.constraint_bindingsField;
			}
			set {
				this.constraint_bindingsField = value;
			}
		}
	}
}
