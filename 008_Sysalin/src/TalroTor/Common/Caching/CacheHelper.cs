using System.Collections;
using Microsoft.Practices.EnterpriseLibrary.Caching;

namespace TalroTor.Common.Caching
{
    /// <summary>
    /// Reads what a cache manager holds, which its public members don't enumerate.
    /// </summary>
    public static class CacheHelper
    {
        /// <summary>
        /// A snapshot of the items that have not expired: key to
        /// <see cref="Microsoft.Practices.EnterpriseLibrary.Caching.CacheItem"/>.
        /// </summary>
        public static Hashtable GetCurrentCacheState(CacheManager cacheManager)
        {
            return cacheManager.CurrentCacheState;
        }
    }
}
