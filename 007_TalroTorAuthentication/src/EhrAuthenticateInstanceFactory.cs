#region

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

#endregion

namespace TalroTor.Authentication
{
    /// <summary>
    /// Represents the <see cref="NameTypeFactoryBase{T}"/> that
    /// is used to create the authenticator instances.
    /// </summary>
    public class EhrAuthenticateInstanceFactory : NameTypeFactoryBase<IEhrAuthenticator>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EhrAuthenticateInstanceFactory"/> class with
        /// an <see cref="IConfigurationSource"/>.
        /// </summary>
        /// <param name="configurationSource">The source for configuration information.</param>
        public EhrAuthenticateInstanceFactory(IConfigurationSource configurationSource) : base(configurationSource)
        {
        }
    }
}
