// Stand-in for Enterprise Library's Common.Configuration (ConfigurationSourceFactory), which no
// package registry serves. Only the member the project calls: Create().
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public static class ConfigurationSourceFactory
    {
        /// <summary>
        /// The program's own configuration file, read through System.Configuration.
        /// </summary>
        public static IConfigurationSource Create()
        {
            return new SystemConfigurationSource();
        }
    }
}
