/*
 * Reads the demographicsConfiguration section, which holds the list of named providers and the
 * name of the one used by default. Both properties are required. DefaultNameRetriever reads the
 * default name, and DemographicsCustomFactory looks a name up in the list.
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.Demographics.Common
{
    class DemographicsSettings : SerializableConfigurationSection
    {
        /// <summary>
        /// Both factory classes look the section up under this name, so it must match the name used
        /// in the configuration file.
        /// </summary>
        public const string SectionName = "demographicsConfiguration";
        private const string demographicsProviderProperty = "demographicsProviders";
		private const string defaultDemographicsProperty = "defaultDemographics";

        [ConfigurationProperty(demographicsProviderProperty, IsRequired = true)]
        public NameTypeConfigurationElementCollection<DemographicsData> DemographicsProviders
        {
            get { return (NameTypeConfigurationElementCollection<DemographicsData>)base[demographicsProviderProperty]; }
        }

		/// <summary>
		/// This name should match an entry in demographicsProviders, because the factory looks it
		/// up there.
		/// </summary>
		[ConfigurationProperty(defaultDemographicsProperty, IsRequired = true)]
		public string DefaultDemographics
		{
			get { return (string)base[defaultDemographicsProperty]; }
		}
	}
}
