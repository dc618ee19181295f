// Stand-in for Enterprise Library's Common.Configuration.ObjectBuilder (AssemblerBasedCustomFactory),
// which no package registry serves: finds the named configuration element, reads the [Assembler]
// of the element's class and lets that assembler build the object.
using System;
using System.Configuration;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder
{
    public abstract class AssemblerBasedCustomFactory<TObject, TConfiguration> : ICustomFactory
        where TConfiguration : class
    {
        public object CreateObject(IBuilderContext context, string name, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            TConfiguration objectConfiguration = GetConfiguration(name, configurationSource);
            if (objectConfiguration == null)
            {
                throw new ConfigurationErrorsException("No configuration named '" + name + "' for " + typeof(TObject).Name + ".");
            }
            return Create(context, objectConfiguration, configurationSource, reflectionCache);
        }

        public virtual TObject Create(IBuilderContext context, TConfiguration objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            AssemblerAttribute assemblerAttribute = reflectionCache.GetCustomAttribute<AssemblerAttribute>(objectConfiguration.GetType());
            if (assemblerAttribute == null)
            {
                throw new InvalidOperationException("The configuration class " + objectConfiguration.GetType().Name + " has no Assembler attribute.");
            }
            IAssembler<TObject, TConfiguration> assembler = (IAssembler<TObject, TConfiguration>)Activator.CreateInstance(assemblerAttribute.AssemblerType);
            return assembler.Assemble(context, objectConfiguration, configurationSource, reflectionCache);
        }

        protected abstract TConfiguration GetConfiguration(string name, IConfigurationSource configurationSource);
    }
}
