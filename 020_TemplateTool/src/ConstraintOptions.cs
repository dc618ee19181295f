using System;

namespace TemplateTool
{
	/// <summary>
	/// The occurrences of a node as the properties window edits them: the archetype's and the
	/// template's, written "[min..max],[min..max]" with "*" for no maximum.
	/// </summary>
	public class ConstraintOptions
	{
		private string archetypedMin = "0";
		private string archetypedMax = "*";
		private string templateMin = "0";
		private string templateMax = "*";

		/// <summary>
		/// The archetype's occurrences and, after the comma, the template's; without a template
		/// part the template takes the archetype's.
		/// </summary>
		public string ConstraintString
		{
			get { return ArchetypedConstraintString + "," + TemplateConstraintString; }
			set
			{
				string[] parts = (value ?? string.Empty).Split(',');
				if (parts[0].Trim().Length > 0)
				{
					Parse(parts[0], out archetypedMin, out archetypedMax);
				}
				if (parts.Length > 1 && parts[1].Trim().Length > 0)
				{
					Parse(parts[1], out templateMin, out templateMax);
				}
				else
				{
					templateMin = archetypedMin;
					templateMax = archetypedMax;
				}
			}
		}

		public string ArchetypedConstraintString
		{
			get { return string.Format("[{0}..{1}]", archetypedMin, archetypedMax); }
		}

		public string TemplateConstraintString
		{
			get { return string.Format("[{0}..{1}]", templateMin, templateMax); }
		}

		public string ArchetypedMinOccursString
		{
			get { return archetypedMin; }
		}

		public string ArchetypedMaxOccursString
		{
			get { return archetypedMax; }
		}

		public string TemplateMinOccursString
		{
			get { return templateMin; }
		}

		public string TemplateMaxOccursString
		{
			get { return templateMax; }
		}

		public int ArchetypedMinOccursInt
		{
			get { return ToInt(archetypedMin); }
		}

		/// <summary>
		/// The maximum as a number; 0 for "*".
		/// </summary>
		public int ArchetypedMaxOccursInt
		{
			get { return ToInt(archetypedMax); }
		}

		public int TemplateMaxOccursInt
		{
			get { return ToInt(templateMax); }
		}

		private static int ToInt(string occurs)
		{
			int value;
			return int.TryParse(occurs, out value) ? value : 0;
		}

		private static void Parse(string occurrences, out string min, out string max)
		{
			string s = occurrences.Trim().TrimStart('[').TrimEnd(']');
			int dots = s.IndexOf("..", StringComparison.Ordinal);
			if (dots < 0)
			{
				min = max = s.Trim();
			}
			else
			{
				min = s.Substring(0, dots).Trim();
				max = s.Substring(dots + 2).Trim();
			}
		}
	}
}
