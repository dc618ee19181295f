using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.EhrBank
{
    /// <summary>
    /// Custom factory with a simple strategy for creating <see cref="IMultimediaService" />.
    /// </summary>
    class MultimediaServiceCustomFactory : AssemblerBasedCustomFactory<IMultimediaService, MultimediaProviderData>
    {
        /// <summary>
        /// Providers are looked up in the multimediaProviders collection of the EHR server section;
        /// there is no separate multimedia section.
        /// </summary>
        protected override MultimediaProviderData GetConfiguration(string name, IConfigurationSource configurationSource)
        {
            // Get the EhrStore configuration data object.
            EhrServerSettings settings = (EhrServerSettings)configurationSource.GetSection(EhrServerSettings.SectionName);
            // Throws NullReferenceException if the section is missing; if the name is not found,
            // Get returns null.
            return settings.MultimediaProviders.Get(name);
        }
    }
}
