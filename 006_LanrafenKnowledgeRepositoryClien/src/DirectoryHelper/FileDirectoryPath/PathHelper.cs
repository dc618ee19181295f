using System.IO;

namespace Lanrafen.KnowledgeRepositoryClient.DirectoryHelper.FileDirectoryPath
{
	/// <summary>
	/// Checks on path strings before they are turned into path objects.
	/// </summary>
	public static class PathHelper
	{
		/// <summary>
		/// A relative path is a non-empty path without a root and without characters that a path
		/// cannot hold; otherwise errMsg tells which rule it breaks.
		/// </summary>
		public static bool IsValidRelativePath(string path, out string errMsg)
		{
			errMsg = string.Empty;
			if (string.IsNullOrEmpty(path))
			{
				errMsg = "The path is null or empty.";
				return false;
			}
			if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
			{
				errMsg = "The path contains characters that a path cannot hold.";
				return false;
			}
			if (Path.IsPathRooted(path))
			{
				errMsg = "The path is rooted, so it is not relative.";
				return false;
			}
			return true;
		}
	}
}
