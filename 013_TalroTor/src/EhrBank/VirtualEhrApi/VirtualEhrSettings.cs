/*
 * Configuration section, registered under the name virtualEhrConfiguration, that lists the
 * available EHR client providers and names the default one. Both the provider collection and the
 * default name are required, and code can only read them. DefaultEhrClient is a plain string, and
 * nothing here checks that it matches a provider name in the collection.
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.EhrBank.VirtualEhrApi
{
    public class VirtualEhrSettings : SerializableConfigurationSection
    {
        public const string SectionName = "virtualEhrConfiguration";

        private const string ehrClientProvidersProperty = "ehrClientProviders";
        private const string defaultEhrClientProperty = "defaultEhrClient";

        /// <summary>
        /// Gets the collection of instances defined in configuration.
        /// </summary>
        /// <value>The collection of instances defined in configuration.</value>
        [ConfigurationProperty( ehrClientProvidersProperty, IsRequired = true )]
        public NamedElementCollection<VirtualEhrData> EhrClientProviders
        {
            get { return (NamedElementCollection<VirtualEhrData>)base[ehrClientProvidersProperty]; }
        }


        [ConfigurationProperty( defaultEhrClientProperty, IsRequired = true )]
        public string DefaultEhrClient
        {
            get { return (string)base[defaultEhrClientProperty]; }
        }
    }
}
