/*
 * Builds the EhrServiceClient for an ehrServerProviders configuration entry from its web service
 * URL.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using Microsoft.Practices.ObjectBuilder;

namespace TalroTor.EhrBank.WsClient
{
    public class EhrServiceClientAssembler : IAssembler<IOpenEhrServer, EhrServerData>
    {
        public IOpenEhrServer Assemble(IBuilderContext context, EhrServerData objectConfiguration,
            IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            // The entry must be an EhrServiceClientData; any other EhrServerData throws
            // InvalidCastException.
            EhrServiceClientData data = (EhrServiceClientData)objectConfiguration;

            return new EhrServiceClient(data.WebServiceUrl);
        }
    }
}
