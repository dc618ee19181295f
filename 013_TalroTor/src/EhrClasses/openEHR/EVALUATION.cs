/*
 * Care entry with one item-structure data part. Data and Protocol, when not null, are its
 * contained objects, "data" resolves to Data, and a copy gets its own copied Data.
 */
using EhrClasses.openEHR.Data_structures;

namespace EhrClasses.openEHR
{
	/// <summary>An opinion or assessment.</summary>
	public class EVALUATION : CARE_ENTRY
	{
		public ITEM_STRUCTURE Data { get; set; }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return OBSERVATION.Structures(Data, Protocol);
		}

		internal override object AttributeValue(string a_attribute)
		{
			return a_attribute == "data" ? Data : base.AttributeValue(a_attribute);
		}

		protected override void CopyContents()
		{
			base.CopyContents();
			Data = CopyChild(Data);
		}
	}
}
