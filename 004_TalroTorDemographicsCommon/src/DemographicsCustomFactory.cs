/*
 * Picks and loads the provider configuration for a demographics object, both steps reading the
 * demographicsConfiguration section of the given configuration source. DefaultNameRetriever turns
 * an absent name into the configured default, and DemographicsCustomFactory then fetches that
 * provider's entry by name.
 */
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.Demographics.Common
{
    class DefaultNameRetriever : IConfigurationNameMapper
    {
        #region IConfigurationNameMapper Members

        public string MapName(string name, IConfigurationSource configSource)
        {
            // A null name means the caller asked for the default, so the section's
            // defaultDemographics value is used instead.
            if (name == null)
            {
                DemographicsSettings settings = (DemographicsSettings)configSource.GetSection(DemographicsSettings.SectionName);
                return settings.DefaultDemographics;
            }

            return name;
        }

        #endregion
    }

    class DemographicsCustomFactory : AssemblerBasedCustomFactory<IDemographics, DemographicsData>
    {
        #region CustomFactoryBase Members

        protected override DemographicsData GetConfiguration(string name, IConfigurationSource configurationSource)
        {
            DemographicsSettings config = (DemographicsSettings)configurationSource.GetSection(DemographicsSettings.SectionName);
            // The name here is the one left after the name mapper has run.
            return config.DemographicsProviders.Get(name);
        }

        #endregion
    }
}
