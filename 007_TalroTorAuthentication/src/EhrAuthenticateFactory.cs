#region

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

#endregion

namespace TalroTor.Authentication
{
    /// <summary>
    /// Utility class to create authenticator instances from the factory.
    /// </summary>
    public static class EhrAuthenticateFactory
    {
        /// <summary>
        /// One instance factory serves every caller. It is built once from the application's
        /// configuration source when this class is first used.
        /// </summary>
        private static EhrAuthenticateInstanceFactory factory = new EhrAuthenticateInstanceFactory(ConfigurationSourceFactory.Create());

        /// <summary>
        /// Creates a new <see cref="IEhrAuthenticator"/> instance using the given authenticator name.
        /// </summary>		
        public static IEhrAuthenticator CreateEhrAuthenticate(string ehrAuthenticateName)
        {
            return factory.Create(ehrAuthenticateName);
        }

        /// <summary>
        /// Creates a new <see cref="IEhrAuthenticator"/>instance using the default authenticator.
        /// </summary>
        /// <returns><see cref="IEhrAuthenticator"/> created.</returns>
        public static IEhrAuthenticator CreateEhrAuthenticate()
        {
            // The default provider comes from the defaultEhrAuthenticate attribute of the settings
            // section.
            return factory.CreateDefault();
        }
    }
}
