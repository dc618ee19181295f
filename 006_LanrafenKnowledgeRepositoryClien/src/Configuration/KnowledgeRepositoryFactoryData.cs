using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

using System.Configuration;

namespace Lanrafen.KnowledgeRepositoryClient.Configuration
{
    /// <summary>
    /// Represents the configuration data for a <see cref="KnowledgeRepositoryFactory"/> instance.
    /// </summary>
    public class KnowledgeRepositoryFactoryData : NamedConfigurationElement
    {
        /// <summary>
        /// Both attributes are required, so a factory element without type or repositoryProvider
        /// fails when the configuration is loaded.
        /// </summary>
        private const string TypeProperty = "type";
        private const string RepositoryProviderProperty = "repositoryProvider";

        /// <summary>
        /// Creates an instance of the <see cref="KnowledgeRepositoryFactoryData"/> class.
        /// </summary>
        public KnowledgeRepositoryFactoryData()
        {
        }

        /// <summary>
        /// Creates an instance of the <see cref="KnowledgeRepositoryFactoryData"/> class.
        /// </summary>
        /// <param name="name">The name of the repository factory instance.</param>
        public KnowledgeRepositoryFactoryData(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Gets or sets the configured type name.
        /// </summary>
        [ConfigurationProperty(TypeProperty, IsRequired = true)]
        public string Type
        {
            get { return this[TypeProperty] as string; }
            set { this[TypeProperty] = value; }
        }

        /// <summary>
        /// Name of the repository provider this factory uses.
        /// </summary>
        [ConfigurationProperty(RepositoryProviderProperty, IsRequired = true)]
        public string RepositoryProvider
        {
            get { return this[RepositoryProviderProperty] as string; }
            set { this[RepositoryProviderProperty] = value; }
        }
    }
}
