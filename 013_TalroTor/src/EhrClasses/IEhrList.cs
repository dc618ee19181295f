namespace EhrClasses
{
	/// <summary>An EhrList whatever the type of its objects.</summary>
	public interface IEhrList
	{
		bool HasPrototype(string a_id);
		void AddItem(EHR_OBJECT a_item);
		void AddItem(EHR_OBJECT a_item, string a_nodeId);
		System.Collections.Generic.List<iSlot> Slots { get; }
		EhrClasses.openEHR.Data_structures.Constraints.Occurrences Cardinality { get; set; }
	}
}
