/*
 * Resolves IKnowledgeRepository instances by name from the
 * "knowledgeRepositoryFactoryConfiguration" section. A name listed under RepositoryProviders is
 * built through KnowledgeRepositoryProviderFactory. Otherwise it must be listed under
 * FactoryProviders, whose entry supplies a type name and a provider name used to construct that
 * type by reflection. The Create overloads build a new instance on every call. The obsolete
 * CreateKnowledgeRepository goes through GetKnowledgeRepository, which caches one instance per
 * configuration source and name in a two-level synchronized Hashtable capped by MaxSingletons.
 */
using System;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using DesignByContract;

using System.Collections;

using Microsoft.Practices.ObjectBuilder;
using Lanrafen.KnowledgeRepositoryClient.Configuration;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Summary description for KnowledgeRepositoryFactory.
	/// </summary>

	public static class KnowledgeRepositoryFactory
	{
		/// <summary>
		/// Limit on how many configuration sources the singletons cache may hold; read by
		/// GetKnowledgeRepository and changeable through MaxSingletons.
		/// </summary>
		static int maxSingletons=10;

		// The keys hashtable is indexed by a configurationSource, the content hashtable is
		// indexed by the repository Factory Name

		static readonly Hashtable singletons = Hashtable.Synchronized(new Hashtable());

		/// <summary>
		/// Returns a cached instance, so two calls with the same source and name yield the same
		/// object; sources are Hashtable keys that are never removed, so each distinct source
		/// instance stays referenced.
		/// </summary>
		[Obsolete("Use Create(...), this will leak memory unless configurationSource is singleton")]
		public static IKnowledgeRepository CreateKnowledgeRepository(IConfigurationSource configurationSource,string factoryName)
		{
			return GetKnowledgeRepository(configurationSource,factoryName);
		}

		/// <summary>
		/// Obtains a configuration source from ConfigurationSourceFactory.Create() on every call
		/// and always builds a fresh repository.
		/// </summary>
		public static IKnowledgeRepository Create(string factoryName)
		{
			return CreateNewRepository(ConfigurationSourceFactory.Create(),factoryName);
		}

		public static IKnowledgeRepository Create(IConfigurationSource configurationSource, string factoryName)
		{
			return CreateNewRepository(configurationSource,factoryName);
		}

        /// <summary>
        /// Provider names take priority: if factoryName appears in both RepositoryProviders and
        /// FactoryProviders, only the provider path runs.
        /// </summary>
        private static IKnowledgeRepository CreateNewRepository(IConfigurationSource configurationSource, string factoryName)
        {
            // preconditions 
            Check.Require(!String.IsNullOrEmpty(factoryName),
                          "factoryName must not be null or empty");
            Check.Require(configurationSource != null,
                          "configurationSource must not be null");
            KnowledgeRepositoryFactorySettings Settings =
                configurationSource.GetSection("knowledgeRepositoryFactoryConfiguration")
                    as KnowledgeRepositoryFactorySettings;
            // The section is fetched with as, so a section of another type also ends up null and
            // fails this check.
            Check.Require(Settings !=
                          null,
                          string.Format("Configuration source must contain '{0} configuration section",
                                        "knowledgeRepositoryFactoryConfiguration"));

            IKnowledgeRepository newKnowledgeRepository;
            // test if factoryName is a provider name

            if (Settings.RepositoryProviders.Contains(factoryName))
            {
                // obtain knowledge repository from Knowledge Repository Factory
                KnowledgeRepositoryProviderFactory Factory = new KnowledgeRepositoryProviderFactory(configurationSource);
                newKnowledgeRepository = Factory.Create(factoryName);
            }
                // then we fallback knowing that factoryName
                // is now a valid item in knowledgeRepositoryFactoryConfiguration section
            else
            {
                // fall back : check knowledge repository data
                Check.Require(Settings.FactoryProviders.Contains(factoryName),
                              "provider item '" + factoryName +
                              "' must exist in knowledgeRepositoryFactoryConfiguration section");
                KnowledgeRepositoryFactoryData knowledgeRepositoryFactoryData = Settings.FactoryProviders.Get(
                    factoryName);
                if (knowledgeRepositoryFactoryData == null)
                {
                    throw new ApplicationException("Knowledge repository data must not be null");
                }

                // test if factory name is known
                // load knowledge repository type and create a new instance

                if (string.IsNullOrEmpty(knowledgeRepositoryFactoryData.Type))
                    throw new ApplicationException("Knowledge repository type name must not be null or empty");

                // Type.GetType returns null when the name cannot be resolved, which becomes the
                // exception below; a type outside the calling assembly or mscorlib needs an
                // assembly-qualified name.
                Type knowledgeRepositoryType = Type.GetType(knowledgeRepositoryFactoryData.Type);
                if (knowledgeRepositoryType == null)
                    throw new ApplicationException("Knowledge repository type must not be null");

                string knowledgeRepositoryProvider = knowledgeRepositoryFactoryData.RepositoryProvider;
                if (string.IsNullOrEmpty(knowledgeRepositoryProvider))
                    throw new ApplicationException("Knowledge repository provider name must not be null or empty");

                // The type needs a public constructor taking (IConfigurationSource, string); if
                // the created object does not implement IKnowledgeRepository, as yields null and
                // that null is returned.
                newKnowledgeRepository =
                    Activator.CreateInstance(knowledgeRepositoryType, configurationSource, knowledgeRepositoryProvider) as
                    IKnowledgeRepository;
            }
            return newKnowledgeRepository;
        }

		public static int MaxSingletons
		{
			get
			{
				return maxSingletons;
			}
			set
			{
				maxSingletons=value;
			}
		}

        /// <summary>
        /// Double-checked lookup: the outer ContainsKey avoids locking on hits, and the re-check
        /// inside each lock stops two threads that both missed from adding the same key, which
        /// Hashtable.Add would reject with ArgumentException.
        /// </summary>
        private static IKnowledgeRepository GetKnowledgeRepository(IConfigurationSource configurationSource, string factoryName)
        {
            // pres
            Check.Require(configurationSource != null, "configurationSource must not be null");
            Check.Require(!string.IsNullOrEmpty(factoryName), "repository factory name must not be null or empty");

            Hashtable knowledgeRepositories;
            IKnowledgeRepository knowledgeRepository;
            if (!singletons.ContainsKey(configurationSource))
            {
                // double verrou idiom
                // lock singleton for eventually creating a knowledge repository hashtable
                lock (singletons)
                {
                    if (!singletons.ContainsKey(configurationSource))
                    {
                        // The check runs before the add, so with the default of 10 a new source is
                        // still admitted when 10 are cached (10 > 10 is false), making 11 the most
                        // held; the next new source throws.
                        if (singletons.Count > maxSingletons)
                        {
                            throw new ApplicationException(
                                "MaxSingletons reached, possible memory leak due to multiple configurationSource " +
                                "instances");
                        }
                        // create a new knowlege repository singleton
                        knowledgeRepositories = Hashtable.Synchronized(new Hashtable());

                        singletons.Add(configurationSource, knowledgeRepositories);
                    }
                    else
                    {
                        knowledgeRepositories = singletons[configurationSource] as Hashtable;
                    }
                }
            }
            else
            {
                knowledgeRepositories = singletons[configurationSource] as Hashtable;
            }

            if (!knowledgeRepositories.ContainsKey(factoryName))
            {
                // double verrou idiom
                // lock configuration specific hashtable
                lock (knowledgeRepositories)
                {
                    if (!knowledgeRepositories.ContainsKey(factoryName))
                    {
                        // The repository is created while the per-source lock is held, so
                        // concurrent requests for other names on the same source wait for this
                        // creation.
                        knowledgeRepository = CreateNewRepository(configurationSource, factoryName);

                        knowledgeRepositories.Add(factoryName, knowledgeRepository);

                        return knowledgeRepository;
                    }
                }
            }

            // Reached on cache hits and when another thread added the name between the outer check
            // and the lock.
            return (knowledgeRepositories[factoryName] as IKnowledgeRepository);
        }
    }
}
