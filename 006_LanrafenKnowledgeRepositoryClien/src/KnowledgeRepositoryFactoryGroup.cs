/*
 * KnowledgeRepositoryGroup holds a group's repositories by name, each wrapped in a lazy holder
 * that the indexer resolves on access. It also exposes the repository names and their count. Its
 * attributes tie it to the KnowledeRepositoryGroupData configuration element, a custom factory and
 * a name mapper. The mapper turns an empty requested group name into the configured default. It
 * prefers the newer factory section and falls back to the obsolete file-system section only when
 * the newer one is missing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder;
using TalroTor.Common;
using Lanrafen.KnowledgeRepositoryClient.Configuration;
using DesignByContract;

namespace Lanrafen.KnowledgeRepositoryClient
{
    /// <summary>
    /// Represents the knowledge repository group factory.
    /// </summary>
    [ConfigurationElementType(typeof(KnowledeRepositoryGroupData))]
    [CustomFactoryAttribute(typeof(KnowledgeRepositoryFactoryGroupCustomFactory))]
    [ConfigurationNameMapper(typeof(KnowledgeRepositoryFactoryGroupDataRetriever))]
    public class KnowledgeRepositoryGroup : IKnowledgeRepositoryGroup
    {
        /// <summary>
        /// The constructor stores the caller's dictionary reference, so entries added to it later
        /// are also visible through this group.
        /// </summary>
        private readonly Dictionary<string, TalroTor.Common.Lazy<IKnowledgeRepository>> repositories;

        internal KnowledgeRepositoryGroup(Dictionary<string, TalroTor.Common.Lazy<IKnowledgeRepository>> repositories)
        {
            // Only null is rejected; an empty dictionary gives a group with a Count of 0.
            Check.Require(repositories != null, "repositories must not be null or empty.");
            this.repositories = repositories;
        }

        /// <summary>
        /// Gets the name of the repositories in this repository group.
        /// </summary>
        public string[] RepositoryNames
        {
            get
            {
                // Each call builds a new array, so callers cannot change the group's keys through
                // it.
                string[] names = new string[repositories.Keys.Count];
                repositories.Keys.CopyTo(names, 0);
                return names;
            }
        }


        /// <summary>
        /// Indexer property to access items by their names
        /// </summary>
        /// <param name="name">The name of the repository.</param>
        public IKnowledgeRepository this[string name]
        {
            get
            {
                TalroTor.Common.Lazy<IKnowledgeRepository> poltergeist = null;
                // A name that is not in the dictionary throws ArgumentOutOfRangeException, and a
                // null name makes TryGetValue throw ArgumentNullException.
                if (!repositories.TryGetValue(name, out poltergeist))
                {
                    throw new ArgumentOutOfRangeException("The " + name +
                                                          " repository does not exist in the repository group.");
                }

                IKnowledgeRepository repository = poltergeist.Value;
                return repository;
            }
        }

        public int Count
        {
            // Each key has one value, so this equals the number of names.
            get { return repositories.Values.Count; }
        }
    }

    internal class KnowledgeRepositoryFactoryGroupDataRetriever : IConfigurationNameMapper
    {
        #region IConfigurationNameMapper Members

        public string MapName(string name, IConfigurationSource configSource)
        {
            // Only a null or empty name is mapped; any other name is returned unchanged, even if
            // no group has that name.
            if (string.IsNullOrEmpty(name))
            {
                KnowledgeRepositoryFactorySettings settings = configSource.GetSection(KnowledgeRepositoryFactorySettings.SectionName) as KnowledgeRepositoryFactorySettings;

                // When the newer section exists, its default is used even if empty, and the
                // obsolete section is not read.
                if (settings != null)
                {
                    name = settings.DefaultRepositoryGroup;
                }
                else
                {
                    FileSystemRepositorySettings fileSystemRepositorySettings = configSource.GetSection(FileSystemRepositorySettings.SectionName) as FileSystemRepositorySettings;
                    if (fileSystemRepositorySettings != null)
                    {
                        name = fileSystemRepositorySettings.DefaultRepositoryGroup;
                    }
                }
            }
            // If neither section exists, the null or empty name comes back as it was.
            return name;
        }

        #endregion
    }
}
