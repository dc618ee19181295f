// Stand-in for Enterprise Library's Caching (CacheFactory), which no package registry serves:
// the cache managers named in a configuration source's "cachingConfiguration" section, one
// shared instance per source and name.
using System.Collections.Generic;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Caching.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public static class CacheFactory
    {
        private static readonly IConfigurationSource defaultSource = ConfigurationSourceFactory.Create();
        private static readonly Dictionary<KeyValuePair<IConfigurationSource, string>, CacheManager> managers = new Dictionary<KeyValuePair<IConfigurationSource, string>, CacheManager>();

        public static CacheManager GetCacheManager(string cacheManagerName)
        {
            return GetCache(cacheManagerName, defaultSource);
        }

        /// <summary>
        /// Throws when the source does not configure a cache manager of that name.
        /// </summary>
        public static CacheManager GetCache(string cacheManagerName, IConfigurationSource configurationSource)
        {
            KeyValuePair<IConfigurationSource, string> key = new KeyValuePair<IConfigurationSource, string>(configurationSource, cacheManagerName);
            lock (managers)
            {
                CacheManager manager;
                if (!managers.TryGetValue(key, out manager))
                {
                    CacheManagerSettings settings = (CacheManagerSettings)configurationSource.GetSection(CacheManagerSettings.SectionName);
                    if (settings == null || !settings.CacheManagers.Contains(cacheManagerName))
                    {
                        throw new ConfigurationErrorsException("The cache manager '" + cacheManagerName + "' is not configured in the "
                            + CacheManagerSettings.SectionName + " section.");
                    }
                    manager = new CacheManager();
                    managers.Add(key, manager);
                }
                return manager;
            }
        }
    }
}
