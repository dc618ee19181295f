/*
 * Obsolete section, read under the name "fileSystemRepositoryConfiguration", holding file-system
 * repository elements, repository groups and a default group name. The group name mapper consults
 * it only when the newer factory section is absent.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

using System.Configuration;

namespace Lanrafen.KnowledgeRepositoryClient.Configuration
{
    [System.Obsolete("Use KnowledgeRepositoryFactoryConfiguration repositoryProviders or repositoryGroups")]
    public class FileSystemRepositorySettings : SerializableConfigurationSection
    {
        public const string SectionName = "fileSystemRepositoryConfiguration";

        private const string repositoryProvidersProperty = "repositoryProviders";
        private const string repositoryGroupProvidersProperty = "repositoryGroupProviders";
        private const string defaultRepositoryGroupProperty = "defaultRepositoryGroup";

        /// <summary>
        /// The providers are FileSystemRepositoryData elements keyed by their names.
        /// </summary>
        [ConfigurationProperty(repositoryProvidersProperty, IsRequired = false)]
        public NamedElementCollection<FileSystemRepositoryData> RepositoryProviders
        {
            get { return this[repositoryProvidersProperty] as NamedElementCollection<FileSystemRepositoryData>; }
        }

        /// <summary>
        /// The RepositoryGroups property maps to the attribute "repositoryGroupProviders", not the
        /// "repositoryGroups" used by the newer section.
        /// </summary>
        [ConfigurationProperty(repositoryGroupProvidersProperty, IsRequired = false)]
        public NameTypeConfigurationElementCollection<KnowledeRepositoryGroupData> RepositoryGroups
        {
            get { return this[repositoryGroupProvidersProperty] as NameTypeConfigurationElementCollection<KnowledeRepositoryGroupData>; }
            set { this[repositoryGroupProvidersProperty] = value; }
        }

        [ConfigurationProperty(defaultRepositoryGroupProperty, IsRequired = false)]
        public string DefaultRepositoryGroup
        {
            get { return (string)this[defaultRepositoryGroupProperty]; }
            set { this[defaultRepositoryGroupProperty] = value; }
        }


        /// <summary>
        /// Returning false lets the setters change a section that has been loaded.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }

        internal static FileSystemRepositorySettings GetKnowledgeRepositorySettings(IConfigurationSource configurationSource)
        {
            // A missing section casts to null, while a section of another type throws
            // InvalidCastException.
            return (FileSystemRepositorySettings)configurationSource.GetSection(SectionName);
        }
    }
}
