using System.Collections;

using DesignByContract;

namespace Lanrafen.KnowledgeRepositoryClient
{
    /// <summary>
    /// An implementation of <see cref="IItemReader{T}">IItemReader</see> with an in-memory cache
    /// </summary>
    /// <typeparam name="T">The type of items to read from a <see cref="IKnowledgeRepository">Knowledge Repository</see></typeparam>
    /// <remarks>
    /// Specify a key to disambiguate multiple calls to different methods.
    /// </remarks>
    public abstract class MemoryCachedItemReader<T>: IItemReader<T> where T : class
    {

        /// <summary>
        /// Shared across all readers and all T, keyed by Key. Two subclasses that return the same
        /// Key with different T make the cast below return null.
        /// </summary>
        private static Hashtable itemRepositoryTypeTable = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// Project specific way of reading the item.
        /// </summary>
        /// <param name="metadata">The file the item is located in.</param>
        /// <returns>Read item</returns>
        protected abstract T ReadBase(RepositoryItemMetaData metadata);

        /// <summary>
        /// A key to disambiguate multiple calls to different methods.
        /// </summary>
        protected abstract string Key { get; }

        /// <summary>
        /// Reads the item, if no item under that key is in the dictionary, it calls <see cref="ReadBase"/>.
        /// Otherwise, an item in the <paramref name="metadata"/> is returned
        /// </summary>
        /// <param name="metadata">The file meta data
        /// containing the filename. of the file containing the item.</param>
        /// <returns>The item the <paramref name="metadata"/> has a reference to.</returns>
        public T Read(RepositoryItemMetaData metadata)
        {
            Check.Require(metadata != null, "metadata must not be null.");

            RepositoryItemDictionary<T> itemTable = null;
            // Double-checked creation. The outer check avoids taking the lock once the entry
            // exists, and the inner check stops two threads from both adding it, since
            // Hashtable.Add throws on a duplicate key.
            if (!itemRepositoryTypeTable.ContainsKey(Key))
            {
                lock (itemRepositoryTypeTable)
                {
                    if (!itemRepositoryTypeTable.ContainsKey(Key))
                    {
                        itemTable = new RepositoryItemDictionary<T>();
                        itemRepositoryTypeTable.Add(Key, itemTable);
                    }
                }
            }
            // Null means another thread created the table, or it already existed.
            if (itemTable == null)
            {
                itemTable = itemRepositoryTypeTable[Key] as RepositoryItemDictionary<T>;
            }

            T item = null;
            // Double-checked for the same reason. ReadBase runs under this table's lock, so reads
            // for one Key are serialised.
            if (!itemTable.Contains(metadata))
            {
                lock (itemTable)
                {
                    if (!itemTable.Contains(metadata))
                    {

                        item = ReadBase(metadata);
                        itemTable.Add(metadata, item);
                    }
                }
            }
            // A null from ReadBase is stored, but it also sends this branch to the lookup, which
            // returns the same null.
            if (item == null)
            {
                item = itemTable[metadata];
            }
            return item;
        }
    }

    /// <summary>
    /// An implementation of <see cref="MemoryCachedItemReader{T}">MemoryCachedItemReader</see> where read takes a filename.
    /// </summary>
    /// <typeparam name="T">The type of items to read.</typeparam>
    /// <remarks>
    /// Having this as a Base class helps collapse reading a file that requires a FileNamePath.
    /// </remarks>
    public abstract class MemoryCachedFileItemReader<T> : MemoryCachedItemReader<T> where T : class
    {
        /// <summary>
        /// Project specific way of reading the item.
        /// </summary>
        /// <param name="fileNamePath">The filename path.</param>
        /// <returns>The item in the file</returns>
        protected abstract T Read (string fileNamePath);

        /// <summary>
        /// Overrides ReadBase to call <see cref="Read(string)"/>.
        /// </summary>
        /// <param name="metaData">The File Meta Data</param>
        /// <returns>The item in the file</returns>
        protected override T ReadBase(RepositoryItemMetaData metaData)
        {
            // Only FileMetaData is accepted. Any other metadata type fails the contract check.
            FileMetaData fileMetaData = metaData as FileMetaData;
            Check.Require(fileMetaData != null, "metaData must be of type FileMetaData");
            
            T item = Read(fileMetaData.FileNamePath);
            return item;
        }
    }
}
