using System;

namespace TemplateTool
{
	/// <summary>
	/// A numeric constraint of a node (a count, or the magnitude of a quantity's unit or of a
	/// duration's unit): the range and precision the archetype gives and the narrower ones the
	/// template sets.
	/// </summary>
	public class NumberConstraint<T> : AbstractNumericConstraint where T : IComparable<T>
	{
		private readonly Interval<T> archetypeRange = new Interval<T>();
		private Interval<T> templateRange = new Interval<T>();

		public NumberConstraint()
		{
			ArchetypePrecision = -1;
			TemplatePrecision = -1;
		}

		public NumberConstraint(string unit)
			: this()
		{
			_unit = unit;
		}

		public Interval<T> ArchetypeRange
		{
			get { return archetypeRange; }
		}

		public Interval<T> TemplateRange
		{
			get { return templateRange; }
			set { templateRange = value; }
		}

		/// <summary>
		/// Number of decimals; -1 when not given.
		/// </summary>
		public int ArchetypePrecision { get; set; }

		public int TemplatePrecision { get; set; }

		/// <summary>
		/// The template's range is a range, and lies inside the archetype's.
		/// </summary>
		public override bool Validate()
		{
			if (!templateRange.IsValid())
			{
				return false;
			}
			if (templateRange.HasLower && archetypeRange.HasLower && templateRange.Lower.CompareTo(archetypeRange.Lower) < 0)
			{
				return false;
			}
			if (templateRange.HasUpper && archetypeRange.HasUpper && templateRange.Upper.CompareTo(archetypeRange.Upper) > 0)
			{
				return false;
			}
			return true;
		}

		public override bool HasTemplateConstraint()
		{
			return templateRange.HasLower || templateRange.HasUpper || TemplatePrecision > -1;
		}

		public override string ToString()
		{
			return HasUnit() ? _unit : templateRange.ToString();
		}
	}
}
