// Stand-in for Enterprise Library's Common.Configuration.ObjectBuilder interfaces, which no
// package registry serves: ICustomFactory, IConfigurationNameMapper, IAssembler<TObject, TConfiguration>.
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder
{
    public interface ICustomFactory
    {
        object CreateObject(IBuilderContext context, string name, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache);
    }

    public interface IConfigurationNameMapper
    {
        string MapName(string name, IConfigurationSource configSource);
    }

    public interface IAssembler<TObject, TConfiguration>
    {
        TObject Assemble(IBuilderContext context, TConfiguration objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache);
    }
}
