/*
 * Holds a file path string as built by FilePathRelative.GetAbsolutePathFrom from a directory's
 * root and resolved steps.
 */
namespace Lanrafen.KnowledgeRepositoryClient.DirectoryHelper.FileDirectoryPath
{
	/// <summary>
	/// An absolute file path.
	/// </summary>
	public class FilePathAbsolute
	{
		private readonly string path;

		public FilePathAbsolute(string path)
		{
			// The string is kept as given, with no check here that it is rooted.
			this.path = path;
		}

		public string Path
		{
			get { return path; }
		}
	}
}
