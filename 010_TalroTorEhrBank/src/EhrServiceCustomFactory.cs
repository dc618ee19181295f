using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.EhrBank
{
    /// <summary>
    /// Custom factory with a simple strategy for creating <see cref="IEhrService" />.
    /// </summary>
    class EhrServiceCustomFactory : AssemblerBasedCustomFactory<IEhrService, EhrServerData>
    {
        /// <summary>
        /// The services are described by the same ehrServerProviders entries as the servers, so one
        /// entry name selects both an IOpenEhrServer and an IEhrService.
        /// </summary>
        protected override EhrServerData GetConfiguration(string name, IConfigurationSource configurationSource)
        {
            // Get the EhrStore configuration data object.
            EhrServerSettings settings = (EhrServerSettings)configurationSource.GetSection(EhrServerSettings.SectionName);
            return settings.EhrServerProviders.Get(name);
        }
    }
}
