/*
 * Section read under "knowledgeRepositoryFactoryConfiguration" that holds factory providers,
 * repository providers, repository groups and a default group name.
 * KnowledgeRepositoryFactoryGroupDataRetriever reads DefaultRepositoryGroup from it when no group
 * name is requested, and checks it before the obsolete FileSystemRepositorySettings section.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

using System.Configuration;

namespace Lanrafen.KnowledgeRepositoryClient.Configuration
{
    /// <summary>
    /// Represents the "knowledgeRepositoryFactoryConfiguration" configuration section (see
    /// <see cref="SectionName"/> for the definition of the section name).
    /// </summary>
    public class KnowledgeRepositoryFactorySettings : SerializableConfigurationSection
    {
        /// <summary>
        /// This key is the one passed to IConfigurationSource.GetSection when the section is looked
        /// up.
        /// </summary>
        public const string SectionName = "knowledgeRepositoryFactoryConfiguration";

        private const string factoryProvidersProperty = "factoryProviders";
        private const string repositoryProvidersProperty = "repositoryProviders";
        private const string repositoryGroupProperty = "repositoryGroups";
        private const string defaultRepositoryGroupProperty = "defaultRepositoryGroup";

        [ConfigurationProperty(factoryProvidersProperty, IsRequired = false)]
        public NamedElementCollection<KnowledgeRepositoryFactoryData> FactoryProviders
        {
            get { return this[factoryProvidersProperty] as NamedElementCollection<KnowledgeRepositoryFactoryData>; }
        }

        /// <summary>
        /// The entries are typed as KnowledgeRepositoryDataType, so derived elements such as
        /// FileSystemRepositoryDataType can be stored here.
        /// </summary>
        [ConfigurationProperty(repositoryProvidersProperty, IsRequired = false)]
        public NameTypeConfigurationElementCollection<KnowledgeRepositoryDataType> RepositoryProviders
        {
            get { return this[repositoryProvidersProperty] as NameTypeConfigurationElementCollection<KnowledgeRepositoryDataType>; }
        }

        /// <summary>
        /// The attribute is named "repositoryGroups", whereas the obsolete section uses
        /// "repositoryGroupProviders" for the same kind of collection.
        /// </summary>
        [ConfigurationProperty(repositoryGroupProperty, IsRequired = false)]
        public NameTypeConfigurationElementCollection<KnowledeRepositoryGroupData> RepositoryGroups
        {
            get { return this[repositoryGroupProperty] as NameTypeConfigurationElementCollection<KnowledeRepositoryGroupData>; }
            set { this[repositoryGroupProperty] = value; }
        }

        /// <summary>
        /// The mapper uses this name whenever the section exists, even when the value is empty.
        /// </summary>
        [ConfigurationProperty(defaultRepositoryGroupProperty, IsRequired = false)]
        public string DefaultRepositoryGroup
        {
            get { return (string)this[defaultRepositoryGroupProperty]; }
            set { this[defaultRepositoryGroupProperty] = value; }
        }
    }
}
