using System.Collections.Generic;

namespace Lanrafen.KnowledgeRepositoryClient.DirectoryHelper.FileDirectoryPath
{
	/// <summary>
	/// A file path relative to a directory; "." steps stay, ".." steps go up one directory, and
	/// both separators, '\' and '/', divide the steps.
	/// </summary>
	public class FilePathRelative
	{
		private static readonly char[] separators = new char[] { '\\', '/' };

		private readonly string path;

		public FilePathRelative(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// False when the path goes up (with "..") beyond the root of the directory.
		/// </summary>
		public bool CanGetAbsolutePathFrom(DirectoryPathAbsolute directory)
		{
			return Resolve(directory) != null;
		}

		public FilePathAbsolute GetAbsolutePathFrom(DirectoryPathAbsolute directory)
		{
			List<string> steps = Resolve(directory);
			if (steps == null)
			{
				throw new System.ArgumentException("The path " + path + " goes up beyond the root of " + directory.Path);
			}
			string root = System.IO.Path.GetPathRoot(directory.Path);
			return new FilePathAbsolute(root + string.Join(System.IO.Path.DirectorySeparatorChar.ToString(), steps.ToArray()));
		}

		/// <summary>
		/// The steps below the directory's root, or null when the path goes up beyond the root.
		/// </summary>
		private List<string> Resolve(DirectoryPathAbsolute directory)
		{
			string root = System.IO.Path.GetPathRoot(directory.Path);
			List<string> steps = new List<string>(directory.Path.Substring(root.Length).Split(separators, System.StringSplitOptions.RemoveEmptyEntries));
			foreach (string step in path.Split(separators, System.StringSplitOptions.RemoveEmptyEntries))
			{
				if (step == ".")
				{
					continue;
				}
				if (step == "..")
				{
					if (steps.Count == 0)
					{
						return null;
					}
					steps.RemoveAt(steps.Count - 1);
				}
				else
				{
					steps.Add(step);
				}
			}
			return steps;
		}
	}
}
