using System;
using System.IO;

namespace Lanrafen.KnowledgeTools.Common.PathHelper
{
	/// <summary>
	/// Resolves the paths held in the settings, which may be relative to the program's folder.
	/// </summary>
	public static class PathHelper
	{
		/// <summary>
		/// A rooted path is returned unchanged; a relative one is taken from the program's folder.
		/// </summary>
		public static string AbsolutePath(string path)
		{
			// The settings write paths with backslashes; they are taken as this system's separator.
			path = path == null ? null : path.Replace('\\', Path.DirectorySeparatorChar);
			if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path))
			{
				return path;
			}
			return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
		}

		/// <summary>
		/// The file URI of the absolute path, e.g. for links in generated HTML.
		/// </summary>
		public static string AbsoluteUri(string path)
		{
			return new Uri(AbsolutePath(path)).AbsoluteUri;
		}
	}
}
