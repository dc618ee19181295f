using System;
using DesignByContract;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Metadata of an item held in a file of a <see cref="FileSystemRepository"/>. A file written
	/// again gets new metadata, unequal to the old, so cached readings of the old file are not
	/// returned for it.
	/// </summary>
	public class FileMetaData : RepositoryItemMetaData
	{
		readonly string fileNamePath;
		readonly DateTime lastWriteTime;

		public FileMetaData(object id, string fileNamePath, DateTime lastWriteTime)
			: base(id)
		{
			Check.Require(!string.IsNullOrEmpty(fileNamePath), "fileNamePath must not be null or empty.");
			this.fileNamePath = fileNamePath;
			this.lastWriteTime = lastWriteTime;
		}

		public string FileNamePath
		{
			get { return fileNamePath; }
		}

		public override bool Equals(object obj)
		{
			FileMetaData other = obj as FileMetaData;
			return base.Equals(obj) && string.Equals(fileNamePath, other.fileNamePath, StringComparison.OrdinalIgnoreCase)
				&& lastWriteTime == other.lastWriteTime;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode() ^ lastWriteTime.GetHashCode();
		}
	}
}
