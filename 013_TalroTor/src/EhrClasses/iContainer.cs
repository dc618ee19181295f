namespace EhrClasses
{
	/// <summary>A structure holding a list of objects.</summary>
	public interface iContainer<T> where T : EHR_OBJECT
	{
		EhrList<T> Items { get; }
	}
}
