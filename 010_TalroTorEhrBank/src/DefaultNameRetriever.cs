/*
 * Maps a requested EHR server name for Enterprise Library's object builder. A null name becomes
 * DefaultEhrServer from the ehrServerConfiguration section, and any other name is returned
 * unchanged.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using DesignByContract;

namespace TalroTor.EhrBank
{
    class DefaultNameRetriever : IConfigurationNameMapper
    {
        #region IConfigurationNameMapper Members

        public string MapName(string name, IConfigurationSource configSource)
        {
            // Obtain the default ehrStore instance name when `name` is null.
            EhrServerSettings serviceConfig = configSource.GetSection(EhrServerSettings.SectionName) as EhrServerSettings;

            // This check runs before the null test, so a missing section fails even when an
            // explicit name is given.
            Check.Require(serviceConfig != null, EhrServerSettings.SectionName + " configuration section must exist");

            if (name == null)
                return serviceConfig.DefaultEhrServer;

            return name;
        }

        #endregion
    }
}
