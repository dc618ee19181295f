using EhrClasses.openEHR.Common.Generic;

namespace EhrClasses.openEHR.Common
{
	/// <summary>An object that can be the root of an archetype.</summary>
	public interface Archetyped
	{
		ARCHETYPE_ID ArchetypeID { get; }
		bool IsArchetyped { get; }
	}
}
