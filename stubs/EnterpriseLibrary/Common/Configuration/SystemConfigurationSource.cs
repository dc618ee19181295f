// Stand-in for Enterprise Library's Common.Configuration (SystemConfigurationSource), which no
// package registry serves: the sections of the running program's own configuration file
// (TemplateTool.exe.config; for tests, the test assembly's .dll.config).
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public class SystemConfigurationSource : IConfigurationSource
    {
        // The file is opened rather than read through ConfigurationManager.GetSection: under Mono,
        // once a web-service proxy has made a call, System.Web puts its own configuration system
        // behind ConfigurationManager, which finds none of the program's sections.
        private readonly System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

        public ConfigurationSection GetSection(string sectionName)
        {
            return configuration.GetSection(sectionName);
        }
    }
}
