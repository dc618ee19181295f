using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder;

namespace TalroTor.Common
{
  /// <summary>
  /// Creates configured objects of a type that cannot carry the factory attributes itself (such as
  /// a framework class): the custom factory and the name mapper are given as type arguments.
  /// </summary>
  public class CustomDefaultObjectFactoryBase<T, TCustomFactory, TNameMapper>
    where TCustomFactory : ICustomFactory, new()
    where TNameMapper : IConfigurationNameMapper, new()
  {
    protected IConfigurationSource configurationSource;

    public CustomDefaultObjectFactoryBase()
      : this(ConfigurationSourceFactory.Create())
    {
    }

    public CustomDefaultObjectFactoryBase(IConfigurationSource configurationSource)
    {
      this.configurationSource = configurationSource;
    }

    /// <summary>
    /// The name goes through the name mapper first, so a null name gives the configured default.
    /// </summary>
    public T Create(string name)
    {
      string mappedName = new TNameMapper().MapName(name, configurationSource);
      return (T)new TCustomFactory().CreateObject(new BuilderContext(), mappedName, configurationSource, new ConfigurationReflectionCache());
    }

    public T CreateDefault()
    {
      return Create(null);
    }
  }
}
