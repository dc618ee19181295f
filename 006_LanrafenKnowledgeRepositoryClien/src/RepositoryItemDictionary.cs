using System.Collections;

namespace Lanrafen.KnowledgeRepositoryClient
{
    /// <summary>
    /// A thread safe dictionary that maps repository item meta data
    /// to the in-memory representation of an item.
    /// </summary>
    /// <typeparam name="T">The type of item stored in the file.</typeparam>
    public class RepositoryItemDictionary<T> where T : class
    {
        /// <summary>
        /// Each call is synchronized, but a Contains followed by an Add is not atomic. Callers lock
        /// this instance around that pair.
        /// </summary>
        private Hashtable fileItems = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// Associates the specified item with the specified <paramref name ="fileMetaData" />
        /// </summary>
        /// <param name="fileMetaData">The FileMetaData key.</param>
        /// <param name="item">The item the <paramref name="fileMetaData"/> has a reference to.</param>
        public void Add(RepositoryItemMetaData fileMetaData, T item)
        {
            // Throws ArgumentException if the key is already present. Keys compare by
            // RepositoryItemMetaData equality and hash.
            fileItems.Add(fileMetaData, item);
        }

        /// <summary>
        /// Determines whether the <paramref name="fileMetaData"/> is in the table.
        /// </summary>
        /// <param name="fileMetaData">The file meta data</param>
        /// <returns>True if <paramref name="fileMetaData"/> is in the table,False otherwise.</returns>
        public bool Contains(RepositoryItemMetaData fileMetaData)
        {
            return fileItems.Contains(fileMetaData);
        }

        /// <summary>
        /// Returns the item associated with the <paramref name="fileMetaData"/>.
        /// </summary>
        public T this[RepositoryItemMetaData fileMetaData]
        {
            // Returns null for an absent key, or when the stored item is not a T.
            get { return fileItems[fileMetaData] as T; }
        }
    }
}
