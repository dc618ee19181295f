namespace EhrClasses.openEHR.Common.Generic
{
	/// <summary>Identifier of a template.</summary>
	public class TEMPLATE_ID : OBJECT_ID
	{
		public TEMPLATE_ID(string a_value) : base(a_value)
		{
		}
	}
}
