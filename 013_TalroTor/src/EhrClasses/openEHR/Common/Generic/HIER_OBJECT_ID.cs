namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>Identifier of a hierarchical object: a UID with an optional extension.</summary>
	public class HIER_OBJECT_ID : UID_BASED_ID
	{
		public HIER_OBJECT_ID(string a_value) : base(a_value)
		{
		}
	}
}
