/*
 * Defines the contract that extract providers implement and wires it into Enterprise Library. The
 * custom factory attribute sends creation through a configuration lookup. The name mapper supplies
 * the default provider name when none is requested.
 */
using System;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.OpenEhrV1.Extract.Common;

namespace TalroTor.EhrExtract
{
    [CustomFactory(typeof(ExtractServiceCustomFactory))]
        [ConfigurationNameMapper(typeof(DefaultNameRetriever))]
    public interface IExtractService
    {
        void SendExtract(Extract extract);

        void SendExtract(Extract extract, ExtractContext context);
    }

    internal class DefaultNameRetriever : IConfigurationNameMapper
    {
        /// <summary>
        /// A non-null name, even an empty one, is returned unchanged, and only null triggers a
        /// lookup of the section's default. That lookup throws ApplicationException when the
        /// section or the default name is missing.
        /// </summary>
        public string MapName(string name, IConfigurationSource configSource)
        {
            if (name != null)
            {
                return name;
            }
            ExtractServiceSettings config 
                = (ExtractServiceSettings)configSource.GetSection(ExtractServiceSettings.SectionName);
            if (config == null)
            {
                throw new ApplicationException("Extract Service configuration not specified");
            }
            if (String.IsNullOrEmpty(config.DefaultEhrExtractService))
            {
                throw new ApplicationException("Default Extract Service provider not specified");
            }
            return config.DefaultEhrExtractService;
        }
    }
}
