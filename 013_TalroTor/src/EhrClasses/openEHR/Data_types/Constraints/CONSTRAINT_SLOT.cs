using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EhrClasses.openEHR.Data_types.Constraints
{
	/// <summary>
	/// What a slot takes: the kind of archetype (Class) and the patterns of archetype ids it
	/// includes and excludes.
	/// </summary>
	public class CONSTRAINT_SLOT
	{
		public enum SlotClasses
		{
			EL0,
			ITEM,
			CLUSTERITEM,
			CLUSTERENTRY,
			OBSERVATIONITEM
		}

		public SlotClasses Class;
		public readonly List<string> Include = new List<string>();
		public readonly List<string> Exclude = new List<string>();

		/// <summary>Whether an archetype id matches an include pattern and no exclude pattern.</summary>
		internal bool Allows(string a_archetypeId)
		{
			return (Include.Count == 0 || Matches(Include, a_archetypeId)) && !Matches(Exclude, a_archetypeId);
		}

		internal static bool Matches(List<string> a_patterns, string a_archetypeId)
		{
			return a_patterns.Exists(p => Regex.IsMatch(a_archetypeId, "^(" + p + ")$"));
		}
	}
}
