namespace Lanrafen.KnowledgeRepositoryClient.DirectoryHelper.FileDirectoryPath
{
	/// <summary>
	/// An absolute directory path, the base a relative path is resolved from.
	/// </summary>
	public class DirectoryPathAbsolute
	{
		private readonly string path;

		public DirectoryPathAbsolute(string path)
		{
			this.path = path;
		}

		public string Path
		{
			get { return path; }
		}
	}
}
