/*
 * Supplies the configuration for a named IEhrNotification. AssemblerBasedCustomFactory calls
 * GetConfiguration, which looks the name up in the ehrNotificationProviders collection of the
 * ehrNotificationConfiguration section, and then builds the instance from the returned
 * EhrNotificationData.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using DesignByContract;

namespace TalroTor.EhrBank
{
    class EhrNotificationCustomFactory : AssemblerBasedCustomFactory<IEhrNotification, EhrNotificationData>
    {        
        protected override EhrNotificationData GetConfiguration(string name, IConfigurationSource configurationSource)
        {
            EhrNotificationSettings settings = (EhrNotificationSettings)configurationSource.GetSection(EhrNotificationSettings.SectionName);
            return settings.EhrNotificationProviders.Get(name);
        }
    }
}
