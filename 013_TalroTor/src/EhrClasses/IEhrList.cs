namespace EhrClasses
{
	/// <summary>An EhrList whatever the type of its objects.</summary>
	public interface IEhrList
	{
	}
}
