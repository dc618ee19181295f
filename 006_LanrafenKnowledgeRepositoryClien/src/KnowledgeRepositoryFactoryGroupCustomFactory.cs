/*
 * Returns a KnowledgeRepositoryGroup holding one lazy value per repository provider of the named
 * group, keyed by provider name. No repository is built until its value is first asked for.
 * Without the settings section, the whole request goes to FileSystemRepositoryGroupCustomFactory.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder;
using Lanrafen.KnowledgeRepositoryClient.Configuration;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Builds a repository group from the knowledgeRepositoryFactoryConfiguration section's
	/// repositoryGroups, each repository created on first access; without that section, from the
	/// older fileSystemRepositoryConfiguration section.
	/// </summary>
	public class KnowledgeRepositoryFactoryGroupCustomFactory : ICustomFactory
	{
		public object CreateObject(IBuilderContext context, string name, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
		{
			KnowledgeRepositoryFactorySettings settings =
				configurationSource.GetSection(KnowledgeRepositoryFactorySettings.SectionName) as KnowledgeRepositoryFactorySettings;
			// The as cast gives null both when the section is missing and when it is of another
			// type.
			if (settings == null)
			{
				return new FileSystemRepositoryGroupCustomFactory().CreateObject(context, name, configurationSource, reflectionCache);
			}
			// An unknown group name fails at once with a configuration error.
			if (!settings.RepositoryGroups.Contains(name))
			{
				throw new ConfigurationErrorsException(String.Format("Unable to find the {0} knowledgeRepositoryGroup", name));
			}

			Dictionary<string, TalroTor.Common.Lazy<IKnowledgeRepository>> repositories =
				new Dictionary<string, TalroTor.Common.Lazy<IKnowledgeRepository>>();
			foreach (FileSystemRepositoryDataType repository in settings.RepositoryGroups.Get(name).RepositoryProviders)
			{
				// Each creator keeps the builder context, configuration source, reflection cache
				// and its own provider entry, so the deferred build has everything it needs.
				KnowledgeRepositoryValueFactory instanceCreator = new KnowledgeRepositoryValueFactory(context, configurationSource, reflectionCache, repository);
				// If two providers in the group share a name, Dictionary.Add throws. A provider
				// entry that is not a FileSystemRepositoryDataType fails with an invalid cast in
				// the foreach.
				repositories.Add(repository.Name, new TalroTor.Common.Lazy<IKnowledgeRepository>(new TalroTor.Common.Func<IKnowledgeRepository>(instanceCreator.Value)));
			}
			return new KnowledgeRepositoryGroup(repositories);
		}
	}
}
