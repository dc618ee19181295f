namespace Lanrafen.KnowledgeRepositoryClient.DirectoryHelper.FileDirectoryPath
{
	/// <summary>
	/// Summary description for PathMode.
	/// </summary>
	public enum PathMode {Absolute, Relative}

}
