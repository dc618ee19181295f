namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Summary description for IFileMetaDataBuilder.
	/// </summary>
	public interface IFileMetaDataBuilder
	{
        /// <summary>
        /// Builds metadata for a file path within the given repository.
        /// </summary>
        FileMetaData Build (string filePath, FileSystemRepository repository);
	}
}
