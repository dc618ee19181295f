/*
 * Builds a SecretKeyAuthentication from its configuration entry. SecretKeyAuthenticationData names
 * this assembler, and Assemble passes the entry's key, hashAlgorithm and hashKey values to the
 * constructor.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder;

namespace TalroTor.Authentication
{
    public class SecretKeyAuthenticationAssembler : IAssembler<IEhrAuthenticator, EhrAuthenticateData>
    {
        #region IAssembler<IEhrAuthenticator,EhrAuthenticateData> Members

        public IEhrAuthenticator Assemble(IBuilderContext context, EhrAuthenticateData objectConfiguration, IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            SecretKeyAuthenticationData data = (SecretKeyAuthenticationData)objectConfiguration;

            // The constructor requires a non-empty algorithm and exactly one non-empty key, so
            // such configuration errors surface here.
            return new SecretKeyAuthentication(data.PlainKey, data.HashAlgorithm, data.HashKey);
        }
        #endregion
    }
}
