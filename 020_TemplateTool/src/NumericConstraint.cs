using System;
using System.Globalization;
using System.Windows.Forms;

namespace TemplateTool
{
	/// <summary>
	/// Edits the template range of a numeric constraint in place (lower and upper limit, each
	/// left empty for none), beside the archetype's range.
	/// </summary>
	public class NumericConstraint : UserControl
	{
		public enum variableType
		{
			Integer,
			Double
		}

		private readonly Label archetypeRange = new Label();
		private readonly TextBox lower = new TextBox();
		private readonly TextBox upper = new TextBox();
		private AbstractNumericConstraint constraint;

		public NumericConstraint()
		{
			FlowLayoutPanel layout = new FlowLayoutPanel();
			layout.Dock = DockStyle.Fill;
			archetypeRange.AutoSize = true;
			lower.Width = upper.Width = 70;
			layout.Controls.Add(archetypeRange);
			layout.Controls.Add(lower);
			layout.Controls.Add(new Label { Text = "..", AutoSize = true });
			layout.Controls.Add(upper);
			Controls.Add(layout);
			Height = 52;
			Width = 240;
			lower.TextChanged += delegate { Apply(); };
			upper.TextChanged += delegate { Apply(); };
		}

		/// <summary>
		/// Whether the limits are whole numbers or decimals.
		/// </summary>
		public variableType ConstraintType { get; set; }

		/// <summary>
		/// The constraint edited: a NumberConstraint of int or double.
		/// </summary>
		public AbstractNumericConstraint Constraint
		{
			get { return constraint; }
			set
			{
				constraint = null;
				NumberConstraint<int> count = value as NumberConstraint<int>;
				NumberConstraint<double> real = value as NumberConstraint<double>;
				if (count != null)
				{
					ConstraintType = variableType.Integer;
					Show(count.ArchetypeRange, count.TemplateRange);
				}
				else if (real != null)
				{
					ConstraintType = variableType.Double;
					Show(real.ArchetypeRange, real.TemplateRange);
				}
				constraint = value;
			}
		}

		private void Show<T>(Interval<T> archetype, Interval<T> template) where T : IComparable<T>
		{
			archetypeRange.Text = archetype.ToString();
			lower.Text = template.HasLower ? Convert.ToString(template.Lower, CultureInfo.InvariantCulture) : string.Empty;
			upper.Text = template.HasUpper ? Convert.ToString(template.Upper, CultureInfo.InvariantCulture) : string.Empty;
		}

		/// <summary>
		/// Writes the limits typed into the template range; text that is no number leaves that
		/// limit as it was.
		/// </summary>
		private void Apply()
		{
			NumberConstraint<int> count = constraint as NumberConstraint<int>;
			NumberConstraint<double> real = constraint as NumberConstraint<double>;
			if (count != null)
			{
				Set(count.TemplateRange, s => int.Parse(s, CultureInfo.InvariantCulture));
			}
			else if (real != null)
			{
				Set(real.TemplateRange, s => double.Parse(s, CultureInfo.InvariantCulture));
			}
			else
			{
				return;
			}
			constraint.Update();
		}

		private void Set<T>(Interval<T> range, Func<string, T> parse) where T : IComparable<T>
		{
			try
			{
				range.HasLower = lower.Text.Trim().Length > 0;
				if (range.HasLower)
				{
					range.Lower = parse(lower.Text.Trim());
				}
				range.HasUpper = upper.Text.Trim().Length > 0;
				if (range.HasUpper)
				{
					range.Upper = parse(upper.Text.Trim());
				}
			}
			catch (FormatException)
			{
			}
		}
	}
}
