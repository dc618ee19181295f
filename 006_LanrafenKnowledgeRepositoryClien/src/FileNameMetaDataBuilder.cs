using System.IO;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Gives each file of a repository folder the id it is named by: its file name without the
	/// extension (e.g. an archetype id, a template id).
	/// </summary>
	public class FileNameMetaDataBuilder : IFileMetaDataBuilder
	{
		public FileMetaData Build(string filePath, FileSystemRepository repository)
		{
			return new FileMetaData(Path.GetFileNameWithoutExtension(filePath), filePath, File.GetLastWriteTimeUtc(filePath));
		}
	}
}
