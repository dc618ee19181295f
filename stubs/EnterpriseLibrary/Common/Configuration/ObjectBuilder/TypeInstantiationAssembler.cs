// Stand-in for Enterprise Library's Common.Configuration.ObjectBuilder (TypeInstantiationAssembler),
// which no package registry serves: creates the class an element's "type" names through its
// parameterless constructor.
using System;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder
{
    public class TypeInstantiationAssembler<TObject, TConfiguration> : IAssembler<TObject, TConfiguration>
        where TConfiguration : NameTypeConfigurationElement
    {
        public TObject Assemble(IBuilderContext context, TConfiguration objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            return (TObject)Activator.CreateInstance(objectConfiguration.Type);
        }
    }
}
