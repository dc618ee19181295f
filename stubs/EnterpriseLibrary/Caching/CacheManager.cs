// Stand-in for Enterprise Library's Caching (CacheManager), which no package registry serves: an
// in-memory cache. Expired items are dropped before each access, so an expired item is neither
// found nor counted; reading an item (GetData) renews its sliding expiration. The scavenging
// priority is taken but not used: nothing is scavenged.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public class CacheManager
    {
        private readonly Hashtable inMemoryCache = new Hashtable();

        internal CacheManager()
        {
        }

        public int Count
        {
            get
            {
                lock (inMemoryCache)
                {
                    RemoveExpiredItems();
                    return inMemoryCache.Count;
                }
            }
        }

        /// <summary>
        /// Adds the item, or replaces the one under the same key; it never expires.
        /// </summary>
        public void Add(string key, object value)
        {
            Add(key, value, CacheItemPriority.Normal, null);
        }

        public void Add(string key, object value, CacheItemPriority scavengingPriority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations)
        {
            lock (inMemoryCache)
            {
                inMemoryCache[key] = new CacheItem(value, expirations);
            }
        }

        public bool Contains(string key)
        {
            lock (inMemoryCache)
            {
                RemoveExpiredItems();
                return inMemoryCache.ContainsKey(key);
            }
        }

        /// <summary>
        /// The value under the key, or null.
        /// </summary>
        public object GetData(string key)
        {
            lock (inMemoryCache)
            {
                RemoveExpiredItems();
                CacheItem item = (CacheItem)inMemoryCache[key];
                if (item == null)
                    return null;
                item.TouchedByUserAction();
                return item.Value;
            }
        }

        /// <summary>
        /// A copy of the items that have not expired, key to <see cref="CacheItem"/>.
        /// </summary>
        internal Hashtable CurrentCacheState
        {
            get
            {
                lock (inMemoryCache)
                {
                    RemoveExpiredItems();
                    return (Hashtable)inMemoryCache.Clone();
                }
            }
        }

        public void Remove(string key)
        {
            lock (inMemoryCache)
            {
                inMemoryCache.Remove(key);
            }
        }

        private void RemoveExpiredItems()
        {
            List<object> expiredKeys = new List<object>();
            foreach (DictionaryEntry entry in inMemoryCache)
            {
                if (((CacheItem)entry.Value).HasExpired())
                    expiredKeys.Add(entry.Key);
            }
            foreach (object key in expiredKeys)
            {
                inMemoryCache.Remove(key);
            }
        }
    }
}
