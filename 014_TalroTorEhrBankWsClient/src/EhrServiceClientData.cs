using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.EhrBank.WsClient
{
    /// <summary>
    /// An ehrServerProviders entry for the EHR web service: the address of its SOAP endpoint.
    /// </summary>
    [Assembler(typeof(EhrServiceClientAssembler))]
    public class EhrServiceClientData : EhrServerData
    {
        private const string webServiceUrlProperty = "webServiceUrl";

        public EhrServiceClientData()
            : base("EhrServiceClient", typeof(EhrServiceClient))
        {
        }

        [ConfigurationProperty(webServiceUrlProperty, IsRequired = true)]
        public string WebServiceUrl
        {
            get { return (string)base[webServiceUrlProperty]; }
            set { base[webServiceUrlProperty] = value; }
        }
    }
}
