using EhrClasses.openEHR.Data_types.Constraints;
using EhrReaders.Template;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace TemplateTool
{
	/// <summary>
	/// Represents the functionality to get any value which is present inside the ComplexObjectConstraints.
	/// </summary>
	public class MultipleValueConstraintProperty : ValueConstraintProperty
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public MultipleValueConstraintProperty() {}

	}
}
