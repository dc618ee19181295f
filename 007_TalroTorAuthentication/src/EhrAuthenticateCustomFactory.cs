/*
 * Lets Enterprise Library build an IEhrAuthenticator by name. GetConfiguration casts the
 * ehrAuthenticateConfiguration section to EhrAuthenticateSettings and returns the provider entry
 * with that name. That entry's Assembler attribute then picks the assembler that creates the
 * instance.
 */
#region

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

#endregion

namespace TalroTor.Authentication
{
    internal class EhrAuthenticateCustomFactory : AssemblerBasedCustomFactory<IEhrAuthenticator, EhrAuthenticateData>
    {
        #region ICustomFactory Members
        protected override EhrAuthenticateData GetConfiguration(string name, IConfigurationSource configurationSource)
        {
            EhrAuthenticateSettings settings = (EhrAuthenticateSettings) configurationSource.GetSection(EhrAuthenticateSettings.SectionName);
            return settings.EhrAuthenticateProviders.Get(name);
        }

        #endregion
    }
}
