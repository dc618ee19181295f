/*
 * Maps the ehrExtractServiceConfiguration section to a required collection of named provider
 * elements and an optional default provider name. The custom factory reads the collection by name.
 * The name mapper falls back to the default name when a service is requested without one.
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.EhrExtract
{
    public class ExtractServiceSettings : SerializableConfigurationSection
    {
        public const string SectionName = "ehrExtractServiceConfiguration";
        private const string extractServiceProviderProperty = "ehrExtractServiceProviders";
        private const string defaultEhrExtractService = "defaultEhrExtractService";

        [ConfigurationProperty(extractServiceProviderProperty, IsRequired = true)]
        public NameTypeConfigurationElementCollection<ExtractServiceData> EhrExtractServiceProviders
        {
            get
            {
                return (NameTypeConfigurationElementCollection<ExtractServiceData>)this[extractServiceProviderProperty];
            }
        }

        /// <summary>
        /// Because this attribute may be absent, asking for a service without a name can fail in
        /// DefaultNameRetriever.
        /// </summary>
        [ConfigurationProperty(defaultEhrExtractService, IsRequired = false)]
        public string DefaultEhrExtractService
        {
            get
            {
                return (string)this[defaultEhrExtractService];
            }
            set
            {
                this[defaultEhrExtractService] = value;
            }
        }
    }
}
