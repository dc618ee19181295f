/*
 * Builds the NullAuthentication provider for Enterprise Library. NullAuthenticationData names this
 * assembler, so the factory calls Assemble with that configuration entry.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder;

namespace TalroTor.Authentication
{
    public class NullAuthenticationAssembler : IAssembler<IEhrAuthenticator, EhrAuthenticateData>
    {
        #region IAssembler<IEhrAuthenticator,EhrAuthenticateData> Members

        public IEhrAuthenticator Assemble(IBuilderContext context, EhrAuthenticateData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            // The cast throws InvalidCastException if a configuration entry of another type is
            // passed in.
            NullAuthenticationData data = (NullAuthenticationData)objectConfiguration;

            return new NullAuthentication();
        }
        #endregion
    }
}
