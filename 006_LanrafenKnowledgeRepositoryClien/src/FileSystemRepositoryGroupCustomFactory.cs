/*
 * Builds a repository group from the "fileSystemRepositoryConfiguration" section. It looks up the
 * named group, adds one entry per configured repository provider keyed by the provider's Name, and
 * wraps the resulting dictionary in a KnowledgeRepositoryGroup. No repository is constructed here.
 * Each entry holds only a delegate to a KnowledgeRepositoryValueFactory's Value method, which
 * carries everything needed to build that repository later.
 */
using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder;
using Lanrafen.KnowledgeRepositoryClient.Configuration;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Summary description for FileSystemRepositoryGroupCustomFactory.
	/// </summary>
	public class FileSystemRepositoryGroupCustomFactory : ICustomFactory
	{
		/// <summary>
		/// name is the group name looked up in RepositoryGroups; a missing group raises
		/// ConfigurationErrorsException before any dictionary is built.
		/// </summary>
		public object CreateObject(IBuilderContext context, string name, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			// get block configuration section

			FileSystemRepositorySettings Settings =
				configurationSource.GetSection("fileSystemRepositoryConfiguration") as FileSystemRepositorySettings;

			// Ensure Requested Service Exists

			if (!Settings.RepositoryGroups.Contains(name))
			{
				throw new ConfigurationErrorsException(
					String.Format( "Unable to find the {0} knowledgeRepositoryGroup",
					name));
			}

			// Get the requested service data, knowledgeRepositoryNames and knowledgeRepositoryProviderNames

			KnowledeRepositoryGroupData KnowledgeRepositoryGroup = Settings.RepositoryGroups.Get(name);

			System.Collections.Generic.Dictionary<string,TalroTor.Common.Lazy< IKnowledgeRepository>> KnowledgeRepositories=
				new System.Collections.Generic.Dictionary<string, TalroTor.Common.Lazy<IKnowledgeRepository>>();

			// Obtain all KnowledgeRepositoryProviders referenced by the
			// KnowledgeRepositoryGroup

			foreach (FileSystemRepositoryDataType Repository in KnowledgeRepositoryGroup.RepositoryProviders)
			{

				// Create new FileSystem Repository Instance

				KnowledgeRepositoryValueFactory instanceCreator=new KnowledgeRepositoryValueFactory(context,configurationSource,reflectionCache,Repository);
				// Only a delegate to instanceCreator.Value is stored, so building the repository
				// is left to the Lazy wrapper; Dictionary.Add throws ArgumentException if two
				// providers in the same group share a Name.
				KnowledgeRepositories.Add(Repository.Name,new TalroTor.Common.Lazy<IKnowledgeRepository>(new TalroTor.Common.Func<IKnowledgeRepository>(instanceCreator.Value)));
			}
			Lanrafen.KnowledgeRepositoryClient.KnowledgeRepositoryGroup KnowledgeRepositoryGroupInstance=new
				Lanrafen.KnowledgeRepositoryClient.KnowledgeRepositoryGroup(KnowledgeRepositories);
			return KnowledgeRepositoryGroupInstance;
		}
	}
}
