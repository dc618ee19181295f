// Stand-in for Enterprise Library's Common.Configuration (SystemConfigurationSource), which no
// package registry serves: the sections of the running program's own configuration file
// (TemplateTool.exe.config; for tests, the test assembly's .dll.config).
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class SystemConfigurationSource : IConfigurationSource
    {
        public ConfigurationSection GetSection(string sectionName)
        {
            // read from the file itself: under Mono, once a web-service proxy has been made,
            // ConfigurationManager.GetSection answers through System.Web's configuration instead
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).GetSection(sectionName);
        }
    }
}
