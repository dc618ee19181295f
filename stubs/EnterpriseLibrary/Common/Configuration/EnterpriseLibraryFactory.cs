// Stand-in for Enterprise Library's Common.Configuration (EnterpriseLibraryFactory), which no
// package registry serves: builds an object of kind T as the library's object builder does. The
// kind's [ConfigurationNameMapper] maps the requested name, its [CustomFactory] creates the object
// from configuration; a kind without a custom factory is created through its constructor.
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public static class EnterpriseLibraryFactory
    {
        private static readonly ConfigurationReflectionCache reflectionCache = new ConfigurationReflectionCache();

        public static T BuildUp<T>()
        {
            return BuildUp<T>(null, ConfigurationSourceFactory.Create());
        }

        internal static T BuildUp<T>(string name, IConfigurationSource configurationSource)
        {
            ConfigurationNameMapperAttribute mapperAttribute = reflectionCache.GetCustomAttribute<ConfigurationNameMapperAttribute>(typeof(T));
            if (mapperAttribute != null)
            {
                IConfigurationNameMapper mapper = (IConfigurationNameMapper)Activator.CreateInstance(mapperAttribute.NameMappingObjectType);
                name = mapper.MapName(name, configurationSource);
            }

            CustomFactoryAttribute factoryAttribute = reflectionCache.GetCustomAttribute<CustomFactoryAttribute>(typeof(T));
            if (factoryAttribute == null)
            {
                return Activator.CreateInstance<T>();
            }
            ICustomFactory factory = (ICustomFactory)Activator.CreateInstance(factoryAttribute.FactoryType);
            return (T)factory.CreateObject(new BuilderContext(), name, configurationSource, reflectionCache);
        }
    }
}
