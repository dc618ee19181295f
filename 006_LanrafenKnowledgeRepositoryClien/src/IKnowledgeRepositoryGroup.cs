namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Summary description for IKnowledgeRepositoryGroup.
	/// </summary>
	public interface IKnowledgeRepositoryGroup
	{
		/// <summary>
		/// Names of the repositories held by the group.
		/// </summary>
		string [] RepositoryNames
		{
			get;
		}
		
		/// <summary>
		/// Looks up a member repository by its configured name.
		/// </summary>
		IKnowledgeRepository this[string name]{get;}
		int Count { get; }
	}
}
