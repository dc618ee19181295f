/*
 * Resolves IExtractService instances from the ehrExtractServiceConfiguration section. A single
 * static instance factory, built from the default configuration source when the class is first
 * used, handles every request. The custom factory looks up the named provider element, and that
 * element's assembler builds the service. Requests without a name are first mapped to the
 * configured default name.
 */
using TalroTor.OpenEhrV1.Support.Identification;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using DesignByContract;

namespace TalroTor.EhrExtract
{
    public class ExtractServiceInstanceFactory : NameTypeFactoryBase<IExtractService>
    {
        public ExtractServiceInstanceFactory(IConfigurationSource configurationSource)
            :base(configurationSource)
        {
        }
    }
    class ExtractServiceCustomFactory : AssemblerBasedCustomFactory<IExtractService, ExtractServiceData>
    {
        /// <summary>
        /// Returns the provider entry with this name; its runtime class, such as
        /// FileExtractServiceData, decides which assembler is used.
        /// </summary>
        protected override ExtractServiceData GetConfiguration(string name, IConfigurationSource configurationSource)
        {
            ExtractServiceSettings settings 
                = (ExtractServiceSettings)configurationSource.GetSection(ExtractServiceSettings.SectionName);
            return (ExtractServiceData)settings.EhrExtractServiceProviders.Get(name);
        }
    }
    public static class ExtractServiceFactory
    {
        private static ExtractServiceInstanceFactory factory
            = new ExtractServiceInstanceFactory(ConfigurationSourceFactory.Create());

        public static IExtractService CreateExtractService(string ehrExtractServiceName)
        {
            return ExtractServiceFactory.factory.Create(ehrExtractServiceName); 
        }

        public static IExtractService CreateExtractService()
        {
            return ExtractServiceFactory.factory.CreateDefault();
        }
    }
}
