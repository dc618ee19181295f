using System.Windows.Forms.Design;

namespace TemplateTool
{
	/// <summary>
	/// Defines the common functionality which any valueConstraint property has to implement.
	/// </summary>
	public abstract class ValueConstraintProperty
	{
		/// <summary>
		/// Optional at construction: the parameterless constructor leaves it null, so readers of
		/// ArchetypeConstraint must allow for null.
		/// </summary>
		private EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT archetypeConstraint;
		private EhrReaders.Template.valueConstraint templateConstraint;

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ValueConstraintProperty() { }

		/// <summary>
		/// Creates a new instance while using the specified argument.
		/// </summary>
		/// <param name="archetypeConstraint">Defines the archetypeConstraint to which the property is linked.</param>
		public ValueConstraintProperty(EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT archetypeConstraint) 
		{ 
			// Fails fast on null so a property created with a constraint always has a source
			// constraint to show.
			DesignByContract.Check.Require(archetypeConstraint != null, "archetypeConstraint must not be null.");

			this.archetypeConstraint = archetypeConstraint;
		}

		/// <summary>
		/// Creates a new instance while using the specified arguments.
		/// </summary>
		/// <param name="archetypeConstraint">Defines the archetypeConstraint to which the property is linked.</param>
		/// <param name="templateConstraint">Defines the templateConstraint to which the property is linked.</param>
		public ValueConstraintProperty(EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT archetypeConstraint, EhrReaders.Template.valueConstraint templateConstraint) : this (archetypeConstraint)
		{
			// Chained after the one-argument constructor, so both links are checked non-null
			// before either is used.
			DesignByContract.Check.Require(templateConstraint != null, "templateConstraint must not be null.");

			this.templateConstraint = templateConstraint;
		}

		/// <summary>
		/// Gets or sets the value object which the user wants to see in the property grid.
		/// </summary>
		public EhrClasses.openEHR.Data_types.Constraints.CONSTRAINT ArchetypeConstraint
		{
			get { return this.archetypeConstraint; }
			set { this.archetypeConstraint = value; }
		}

		/// <summary>
		/// Gets or sets the data object which may be changed.
		/// </summary>
		public EhrReaders.Template.valueConstraint TemplateConstraint
		{
			// Null when the instance came from the one- or zero-argument constructor and nothing
			// was assigned.
			get { return this.templateConstraint; }
			set { this.templateConstraint = value; }
		}
	}
}
