using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Lanrafen.KnowledgeRepositoryClient.Configuration;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Builds a knowledge repository from its entry in the knowledgeRepositoryFactoryConfiguration
	/// section's repositoryProviders, through the assembler its element class names.
	/// </summary>
	public class KnowledgeRepositoryCustomFactory : AssemblerBasedCustomFactory<IKnowledgeRepository, FileSystemRepositoryDataType>
	{
		public static readonly KnowledgeRepositoryCustomFactory Instance = new KnowledgeRepositoryCustomFactory();

		protected override FileSystemRepositoryDataType GetConfiguration(string name, IConfigurationSource configurationSource)
		{
			KnowledgeRepositoryFactorySettings settings = (KnowledgeRepositoryFactorySettings)configurationSource.GetSection(KnowledgeRepositoryFactorySettings.SectionName);
			return settings.RepositoryProviders.Get(name) as FileSystemRepositoryDataType;
		}
	}
}
