using EhrClasses.openEHR.Data_structures.Constraints;
using EhrClasses.openEHR.Data_types.Constraints;

namespace EhrClasses
{
	/// <summary>A place in a structure where archetypes can be put.</summary>
	public interface iSlot
	{
		string SlotName { get; }
		string NodeID { get; }
		/// <summary>The node id of the object the slot's archetypes go before.</summary>
		string InsertBefore { get; }
		Occurrences Occurrences { get; }
		CONSTRAINT_SLOT Constraint { get; }
		bool AllowedArchetype(string a_archetypeId);
		bool IncludedArchetype(string a_archetypeId);
	}
}
