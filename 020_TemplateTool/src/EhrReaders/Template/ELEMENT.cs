/*
 * Leaf item of a template. It carries one constraint on its data value and one on its null
 * flavour, each written as a child element named after the property.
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
	public partial class ELEMENT : ITEM {

		private valueConstraint datavalueConstraintField;

		private textConstraint nullFlavorConstraintField;

		/// <summary>
		/// Either constraint may be null, and then its element is left out.
		/// </summary>
		public valueConstraint datavalueConstraint {
			get {
				return this.datavalueConstraintField;
			}
			set {
				this.datavalueConstraintField = value;
			}
		}

		public textConstraint nullFlavorConstraint {
			get {
				return this.nullFlavorConstraintField;
			}
			set {
				this.nullFlavorConstraintField = value;
			}
		}
	}
}
