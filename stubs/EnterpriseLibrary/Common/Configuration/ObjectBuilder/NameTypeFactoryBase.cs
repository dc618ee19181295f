// Stand-in for Enterprise Library's Common.Configuration.ObjectBuilder (NameTypeFactoryBase<T>,
// LocatorNameTypeFactoryBase<T>), which no package registry serves: creates the configured object
// of kind T by name, or the default one, through T's [ConfigurationNameMapper] and [CustomFactory].
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder
{
    public class NameTypeFactoryBase<T>
    {
        private readonly IConfigurationSource configurationSource;

        protected NameTypeFactoryBase()
            : this(ConfigurationSourceFactory.Create())
        {
        }

        protected NameTypeFactoryBase(IConfigurationSource configurationSource)
        {
            this.configurationSource = configurationSource;
        }

        public T CreateDefault()
        {
            return EnterpriseLibraryFactory.BuildUp<T>(null, configurationSource);
        }

        public T Create(string name)
        {
            return EnterpriseLibraryFactory.BuildUp<T>(name, configurationSource);
        }
    }

    public class LocatorNameTypeFactoryBase<T> : NameTypeFactoryBase<T>
    {
        protected LocatorNameTypeFactoryBase()
        {
        }

        protected LocatorNameTypeFactoryBase(IConfigurationSource configurationSource)
            : base(configurationSource)
        {
        }
    }
}
