/*
 * Thin NameTypeFactoryBase over IKnowledgeRepository; KnowledgeRepositoryFactory uses it with an
 * explicit source for names found under RepositoryProviders.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Summary description for KnowledgeRepositoryProviderFactory.
	/// </summary>
	public class KnowledgeRepositoryProviderFactory : NameTypeFactoryBase<IKnowledgeRepository>
	{
		/// <summary>
		/// Without an argument, the source comes from ConfigurationSourceFactory.Create().
		/// </summary>
		public KnowledgeRepositoryProviderFactory()
			: base(ConfigurationSourceFactory.Create())
		{
		}

		public KnowledgeRepositoryProviderFactory(IConfigurationSource configurationSource)
			: base(configurationSource)
		{
		}
	}
}
