/*
 * Keeps an in-memory map from item id to metadata. The constructor fills it by scanning the
 * folder, and FileSystemWatcher events update it later on other threads, so every read and write
 * of the map takes the items lock. GetItem looks up the metadata and then asks the cache manager
 * for the adapter's output under a key built from the adapter type, the file path and the metadata
 * hash. Events are raised after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Lanrafen.KnowledgeRepositoryClient.Configuration;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// A knowledge repository over a folder: each file with the configured extension is an item,
	/// its metadata given by the configured <see cref="IFileMetaDataBuilder"/>. With
	/// monitorDirectory on, files added, written or deleted in the folder change the items and
	/// raise the repository's events. Output adapters' results are kept in the configured cache
	/// manager until their file changes.
	/// </summary>
	[ConfigurationElementType(typeof(FileSystemRepositoryDataType))]
	public class FileSystemRepository : IKnowledgeRepository
	{
		readonly CacheManager cacheManager;
		readonly IFileMetaDataBuilder fileMetaDataBuilder;
		readonly FileSystemRepositoryDataType data;
		/// <summary>
		/// Keyed by metadata Id. If two files give the same id, for example files with the same
		/// name in different subfolders, the one built last replaces the other.
		/// </summary>
		readonly Dictionary<object, RepositoryItemMetaData> items = new Dictionary<object, RepositoryItemMetaData>();
		/// <summary>
		/// This is null when monitoring is off. Holding it in a field keeps the watcher reachable
		/// for as long as the repository.
		/// </summary>
		readonly FileSystemWatcher watcher;

		public event EventHandler<RepositoryItemChangedEventArgs> RepositoryItemChanged;
		public event EventHandler RepositoryChanged;

		public FileSystemRepository(CacheManager cacheManager, IFileMetaDataBuilder fileMetaDataBuilder, FileSystemRepositoryDataType data)
		{
			Check.Require(cacheManager != null, "cacheManager must not be null.");
			Check.Require(fileMetaDataBuilder != null, "fileMetaDataBuilder must not be null.");
			Check.Require(data != null, "data must not be null.");
			string path = data.AbsolutePath;
			Check.Require(Directory.Exists(path), "The repository folder " + path + " does not exist.");

			this.cacheManager = cacheManager;
			this.fileMetaDataBuilder = fileMetaDataBuilder;
			this.data = data;

			SearchOption searchOption = data.IncludeSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
			foreach (string file in Directory.GetFiles(path, data.FilePattern, searchOption))
			{
				RepositoryItemMetaData metaData = fileMetaDataBuilder.Build(file, this);
				items[metaData.Id] = metaData;
			}

			if (data.MonitorDirectory)
			{
				watcher = new FileSystemWatcher(path, data.FilePattern);
				watcher.IncludeSubdirectories = data.IncludeSubDirectories;
				watcher.Created += delegate(object sender, FileSystemEventArgs e) { FileChanged(e.FullPath, ChangeReasons.created); };
				watcher.Changed += delegate(object sender, FileSystemEventArgs e) { FileChanged(e.FullPath, ChangeReasons.modified); };
				watcher.Deleted += delegate(object sender, FileSystemEventArgs e) { FileChanged(e.FullPath, ChangeReasons.removed); };
				watcher.EnableRaisingEvents = true;
			}
		}

		/// <summary>
		/// A deleted file can no longer be built into metadata, so removal scans the items for the
		/// entry whose path matches, ignoring case. A path that no item holds returns without
		/// raising any event.
		/// </summary>
		void FileChanged(string file, ChangeReasons reason)
		{
			RepositoryItemMetaData metaData;
			lock (items)
			{
				if (reason == ChangeReasons.removed)
				{
					metaData = null;
					foreach (RepositoryItemMetaData item in items.Values)
					{
						if (string.Equals(((FileMetaData)item).FileNamePath, file, StringComparison.OrdinalIgnoreCase))
							metaData = item;
					}
					if (metaData == null)
						return;
					items.Remove(metaData.Id);
				}
				else
				{
					// a file still being written can't be read yet; its next change event adds it
					try
					{
						metaData = fileMetaDataBuilder.Build(file, this);
					}
					catch (IOException)
					{
						return;
					}
					// A created or modified file replaces any entry with the same id. One write
					// can fire Changed several times, and each time raises the events again.
					items[metaData.Id] = metaData;
				}
			}
			// The handlers run outside the lock, so a slow handler does not hold up other callers
			// waiting on items.
			if (RepositoryItemChanged != null)
				RepositoryItemChanged(this, new RepositoryItemChangedEventArgs(metaData, reason));
			if (RepositoryChanged != null)
				RepositoryChanged(this, EventArgs.Empty);
		}

		public int Count
		{
			get { lock (items) return items.Count; }
		}

		public object GetItem(object id, IOutputAdapter outputAdapter)
		{
			Check.Require(outputAdapter != null, "outputAdapter must not be null.");

			FileMetaData metaData = (FileMetaData)GetItemMetaData(id);
			// The metadata hash mixes the id hash with the last write time. After a rewrite the
			// key changes, and the old entry is never looked up again.
			string key = outputAdapter.GetType().FullName + "|" + metaData.FileNamePath + "|" + metaData.GetHashCode();
			object item = cacheManager.GetData(key);
			// A null result counts as not cached, so an adapter that outputs null is called again
			// on every request.
			if (item == null)
			{
				item = outputAdapter.Output(metaData);
				cacheManager.Add(key, item);
			}
			return item;
		}

		public T GetItem<T>(object id, IItemReader<T> reader) where T : class
		{
			Check.Require(reader != null, "reader must not be null.");
			return reader.Read(GetItemMetaData(id));
		}

		public RepositoryItemMetaData GetItemMetaData(object id)
		{
			Check.Require(id != null, "id must not be null.");
			lock (items)
			{
				RepositoryItemMetaData metaData;
				// An unknown id throws here, while Contains returns false for it.
				if (!items.TryGetValue(id, out metaData))
					throw new ArgumentException("The repository " + data.Name + " holds no item " + id + ".");
				return metaData;
			}
		}

		/// <summary>
		/// Regex.IsMatch finds a match anywhere in the id unless the pattern is anchored, so the
		/// pattern "blood" matches the id "a.blood_pressure.v1". An item matching several patterns
		/// is added once. Without a comparer, the order is that of the snapshot.
		/// </summary>
		public List<RepositoryItemMetaData> FindItemMetaData(string[] patterns, IComparer<RepositoryItemMetaData> comparer)
		{
			Check.Require(patterns != null, "patterns must not be null.");

			List<RepositoryItemMetaData> found = new List<RepositoryItemMetaData>();
			// The patterns are matched against a snapshot, so the lock is not held during
			// matching.
			foreach (RepositoryItemMetaData metaData in MetaDataItems)
			{
				foreach (string pattern in patterns)
				{
					if (Regex.IsMatch(metaData.Id.ToString(), pattern))
					{
						found.Add(metaData);
						break;
					}
				}
			}
			if (comparer != null)
				found.Sort(comparer);
			return found;
		}

		public bool Contains(object id)
		{
			// Dictionary.ContainsKey throws on null, so a null id is answered false before the
			// lookup.
			lock (items) return id != null && items.ContainsKey(id);
		}

		public IEnumerable<RepositoryItemMetaData> MetaDataItems
		{
			// Callers get a copy, so they can enumerate it while watcher threads change items.
			get { lock (items) return new List<RepositoryItemMetaData>(items.Values); }
		}
	}
}
