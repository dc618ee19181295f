/*
 * One repository group entry: a named, typed element whose required repositoryProviders collection
 * holds the group's repository configurations, such as FileSystemRepositoryDataType entries.
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Lanrafen.KnowledgeRepositoryClient.Configuration
{
    public class KnowledeRepositoryGroupData : NameTypeConfigurationElement
    {
        private const string repositoryProvidersProperty = "repositoryProviders";
        
        [ConfigurationProperty(repositoryProvidersProperty, IsRequired = true)]
        public NameTypeConfigurationElementCollection<KnowledgeRepositoryDataType> RepositoryProviders
        {
            get { return this[repositoryProvidersProperty] as NameTypeConfigurationElementCollection<KnowledgeRepositoryDataType>; }
        }
    }
}
