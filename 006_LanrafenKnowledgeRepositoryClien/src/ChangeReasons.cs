namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Summary description for ChangeReasons.
	/// </summary>
	public enum ChangeReasons {removed, created, modified};
}
