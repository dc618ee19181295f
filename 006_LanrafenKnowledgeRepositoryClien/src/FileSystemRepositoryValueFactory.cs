/*
 * Captures the builder context, configuration source, reflection cache and one repository's
 * configuration data, then hands all four to KnowledgeRepositoryCustomFactory.Instance.Create
 * whenever Value is called. The group factory passes Value as the delegate behind each group
 * entry.
 */
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder;
using Lanrafen.KnowledgeRepositoryClient.Configuration;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Summary description for KnowledgeRepositoryValueFactory.
	/// </summary>
    public class KnowledgeRepositoryValueFactory
    {
        readonly IBuilderContext context;
        readonly IConfigurationSource configSource;
        readonly ConfigurationReflectionCache reflectionCache;
        readonly FileSystemRepositoryDataType repositoryDataType;

		internal KnowledgeRepositoryValueFactory(IBuilderContext context,
			IConfigurationSource configSource,
			ConfigurationReflectionCache reflectionCache,
			FileSystemRepositoryDataType repositoryDataType)
		{
			// All four arguments are checked up front so a later Value call never reaches Create
			// with a null argument.
			Check.Require(context!=null,"context must not be null.");
			Check.Require(configSource !=null,"ConfigSource must not be null.");
			Check.Require(reflectionCache !=null,"reflectionCache must not be null.");
			Check.Require(repositoryDataType!=null,"repositoryDataType must not be null.");

			this.repositoryDataType = repositoryDataType;
			this.reflectionCache = reflectionCache;
			this.context = context;
			this.configSource = configSource;
		}

        /// <summary>
        /// Matches the delegate signature the group factory wraps; each call repeats the Create
        /// call with the same stored arguments.
        /// </summary>
        public IKnowledgeRepository Value()
        {
            return KnowledgeRepositoryCustomFactory.Instance.Create(context,
                repositoryDataType,
				configSource,
				reflectionCache);
        }
    }
}
