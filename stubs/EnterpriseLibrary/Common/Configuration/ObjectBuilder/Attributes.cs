// Stand-in for Enterprise Library's Common.Configuration.ObjectBuilder attributes, which no
// package registry serves: [CustomFactory] and [ConfigurationNameMapper] on the interface (or
// factory) of a configured kind, [Assembler] on the configuration element class.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder
{
    /// <summary>
    /// The <see cref="ICustomFactory"/> that creates objects of the marked kind.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class CustomFactoryAttribute : Attribute
    {
        private readonly Type factoryType;

        public CustomFactoryAttribute(Type factoryType)
        {
            this.factoryType = factoryType;
        }

        public Type FactoryType
        {
            get { return factoryType; }
        }
    }

    /// <summary>
    /// The <see cref="IConfigurationNameMapper"/> that turns a requested name (null for the
    /// default) into the configured one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class ConfigurationNameMapperAttribute : Attribute
    {
        private readonly Type nameMappingObjectType;

        public ConfigurationNameMapperAttribute(Type nameMappingObjectType)
        {
            this.nameMappingObjectType = nameMappingObjectType;
        }

        public Type NameMappingObjectType
        {
            get { return nameMappingObjectType; }
        }
    }

    /// <summary>
    /// The <see cref="IAssembler{TObject,TConfiguration}"/> that builds an object from the marked
    /// configuration element class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class AssemblerAttribute : Attribute
    {
        private readonly Type assemblerType;

        public AssemblerAttribute(Type assemblerType)
        {
            this.assemblerType = assemblerType;
        }

        public Type AssemblerType
        {
            get { return assemblerType; }
        }
    }
}
