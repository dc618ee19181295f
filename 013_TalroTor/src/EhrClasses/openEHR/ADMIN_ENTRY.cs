/*
 * Holds an administrative entry's data structure, returning it for the "data" attribute and as its
 * contained structure, and giving a copy its own data.
 */
using EhrClasses.openEHR.Data_structures;

namespace EhrClasses.openEHR
{
	/// <summary>An administrative entry.</summary>
	public class ADMIN_ENTRY : ENTRY
	{
		public ITEM_STRUCTURE Data { get; set; }

		public override EHR_OBJECT[] ContainedObjects()
		{
			return OBSERVATION.Structures(Data);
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
