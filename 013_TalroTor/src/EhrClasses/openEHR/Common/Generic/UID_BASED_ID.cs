namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>Identifier whose root is a UID, optionally followed by "::" and an extension.</summary>
	public abstract class UID_BASED_ID : OBJECT_ID
	{
		protected UID_BASED_ID(string a_value) : base(a_value)
		{
		}
	}
}
