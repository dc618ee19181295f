/*
 * Binds Enterprise Library's NameTypeFactoryBase to IOpenEhrServer and passes the configuration
 * source through. It adds no members, so Create and CreateDefault are inherited.
 */
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.EhrBank
{
	public class EhrServerProviderFactory : NameTypeFactoryBase<IOpenEhrServer>
	{
        public EhrServerProviderFactory(IConfigurationSource configurationSource)
            : base(configurationSource)
        { }
	}
}
