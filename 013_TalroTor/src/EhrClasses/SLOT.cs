/*
 * Describes an archetype slot by its name, node id, placement and occurrences, and answers which
 * archetypes may fill it by passing the question to its own CONSTRAINT_SLOT.
 */
using EhrClasses.openEHR.Data_structures.Constraints;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses
{
	/// <summary>An archetype slot of a structure.</summary>
	public class SLOT : iSlot
	{
		/// <summary>
		/// Readonly, so Constraint always returns this same instance.
		/// </summary>
		private readonly CONSTRAINT_SLOT _constraint = new CONSTRAINT_SLOT();

		public string SlotName { get; set; }
		public string NodeID { get; set; }
		public string InsertBefore { get; set; }
		public Occurrences Occurrences { get; set; }

		public CONSTRAINT_SLOT Constraint
		{
			get { return _constraint; }
		}

		public bool AllowedArchetype(string a_archetypeId)
		{
			return _constraint.Allows(a_archetypeId);
		}

		public bool IncludedArchetype(string a_archetypeId)
		{
			return _constraint.Includes(a_archetypeId);
		}
	}
}
