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
		/// <summary>
		/// The kinds of archetype a slot takes: content items with or without sections
		/// (CLUSTERENTRY, CLUSTERITEM), care entries (OBSERVATIONITEM), item structures (ITEM),
		/// clusters and elements (EL0), or one reference model class.
		/// </summary>
		public enum SlotClasses
		{
			EL0,
			ITEM,
			CLUSTERITEM,
			CLUSTERENTRY,
			OBSERVATIONITEM,
			SECTION,
			OBSERVATION,
			EVALUATION,
			INSTRUCTION,
			ACTION,
			ADMIN_ENTRY,
			CLUSTER,
			ELEMENT
		}

		public SlotClasses Class;
		public readonly List<Regex> Include = new List<Regex>();
		public readonly List<Regex> Exclude = new List<Regex>();

		/// <summary>
		/// Whether an archetype id may fill the slot: one named by an include pattern always may (as
		/// with "include these, exclude any other"); otherwise, when the includes admit any (none, or
		/// .*), one no exclude pattern matches.
		/// </summary>
		internal bool Allows(string a_archetypeId)
		{
			return Includes(a_archetypeId) ||
				((Include.Count == 0 || Include.Exists(r => r.ToString() == ".*")) && !Matches(Exclude, a_archetypeId));
		}

		/// <summary>Whether an archetype id is named by an include pattern other than "any" (.*).</summary>
		internal bool Includes(string a_archetypeId)
		{
			return Matches(Include.FindAll(r => r.ToString() != ".*"), a_archetypeId);
		}

		private static bool Matches(List<Regex> a_patterns, string a_archetypeId)
		{
			return a_patterns.Exists(r =>
			{
				Match m = r.Match(a_archetypeId);
				return m.Success && m.Length == a_archetypeId.Length;
			});
		}
	}
}
