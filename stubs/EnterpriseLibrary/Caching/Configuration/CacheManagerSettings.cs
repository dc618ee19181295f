// Stand-in for Enterprise Library's Caching.Configuration (CacheManagerSettings, CacheManagerData),
// which no package registry serves: the "cachingConfiguration" section, listing the cache
// managers by name.
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Caching.Configuration
{
    public class CacheManagerSettings : SerializableConfigurationSection
    {
        public const string SectionName = "cachingConfiguration";
        private const string cacheManagersProperty = "cacheManagers";

        [ConfigurationProperty(cacheManagersProperty, IsRequired = true)]
        public NamedElementCollection<CacheManagerData> CacheManagers
        {
            get { return (NamedElementCollection<CacheManagerData>)base[cacheManagersProperty]; }
        }
    }

    public class CacheManagerData : NamedConfigurationElement
    {
    }
}
