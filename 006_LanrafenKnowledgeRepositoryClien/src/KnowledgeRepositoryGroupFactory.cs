/*
 * Keeps one KnowledgeRepositoryGroupFactory per configuration source in a synchronized Hashtable,
 * created on first use with double-checked locking. Groups are resolved by name, or by the
 * configured default, through the base LocatorNameTypeFactoryBase. Cached factories are never
 * removed, so each source passed in stays referenced.
 */
using System.Collections;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace Lanrafen.KnowledgeRepositoryClient
{
	/// <summary>
	/// Summary description for KnowledgeRepositoryGroupFactory.
	/// </summary>
	public class KnowledgeRepositoryGroupFactory: LocatorNameTypeFactoryBase<KnowledgeRepositoryGroup>
	{
		protected KnowledgeRepositoryGroupFactory()
		{
		}

		public KnowledgeRepositoryGroupFactory(IConfigurationSource configurationSource):
			base(configurationSource)
		{
		}
		

		static readonly Hashtable factories =Hashtable.Synchronized(new Hashtable());

		public static IKnowledgeRepositoryGroup Create(IConfigurationSource configurationSource,string name)
		{
			// Lookup and construction of the named group are done by the inherited Create.
			return GetFactory(configurationSource).Create(name);
		}

		public static IKnowledgeRepositoryGroup Create(IConfigurationSource configurationSource)
		{
			// CreateDefault leaves the choice of group to the base class.
			return GetFactory(configurationSource).CreateDefault();
		}

		static KnowledgeRepositoryGroupFactory GetFactory(IConfigurationSource configurationSource)
		{
			if (!factories.Contains(configurationSource))
			{
				lock(factories)
				{
					if(!factories.Contains(configurationSource))
						{
						factories.Add(configurationSource,new KnowledgeRepositoryGroupFactory(configurationSource));
					}
				}
			}
			return (KnowledgeRepositoryGroupFactory)factories[configurationSource];
		}
	}
}
