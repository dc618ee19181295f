/*
 * Lets a structure's position hold a slot: it is both an ITEM_STRUCTURE and an iSlot, forwarding
 * slot name, placement and archetype checks to an inner SLOT.
 */
using EhrClasses.openEHR.Data_structures.Constraints;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses.openEHR.Data_structures
{
	/// <summary>A slot standing in a structure's place (e.g. an action's description) for archetyped structures.</summary>
	public class StructureSlot : ITEM_STRUCTURE, iSlot
	{
		private readonly SLOT _slot = new SLOT();

		public StructureSlot() : base("items")
		{
		}

		public string SlotName { get { return _slot.SlotName; } }
		/// <summary>
		/// Explicit, so the iSlot node id and occurrences come from the structure itself, not from
		/// the inner slot, whose own are never set here.
		/// </summary>
		string iSlot.NodeID { get { return NodeID; } }
		public string InsertBefore { get { return _slot.InsertBefore; } }
		Occurrences iSlot.Occurrences { get { return Occurrences; } }
		public CONSTRAINT_SLOT Constraint { get { return _slot.Constraint; } }

		public bool AllowedArchetype(string a_archetypeId)
		{
			return _slot.AllowedArchetype(a_archetypeId);
		}

		public bool IncludedArchetype(string a_archetypeId)
		{
			return _slot.IncludedArchetype(a_archetypeId);
		}
	}
}
