/*
 * Maps a requested multimedia provider name for MultimediaServiceProviderFactory, whose attribute
 * names this mapper. A null name becomes DefaultMultimediaProvider from the ehrServerConfiguration
 * section and other names pass through, so null with defaultMultimediaProvider "images" yields
 * "images".
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using DesignByContract;

namespace TalroTor.EhrBank
{
    class MultimediaProviderDefaultRetriever : IConfigurationNameMapper
    {
        #region IConfigurationNameMapper Members

        public string MapName(string name, IConfigurationSource configSource)
        {
            // Obtain the default multimedia provider name when `name` is null.
			EhrServerSettings serviceConfig = configSource.GetSection(EhrServerSettings.SectionName) as EhrServerSettings;
            // As with the server mapper, a missing section fails this check even when a name is
            // supplied.
            Check.Require(serviceConfig != null, EhrServerSettings.SectionName + " configuration section must exist");

            if (name == null)
                return serviceConfig.DefaultMultimediaProvider;

            return name;
        }

        #endregion
    }
}
