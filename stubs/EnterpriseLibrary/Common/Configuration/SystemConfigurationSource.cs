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
            return ConfigurationManager.GetSection(sectionName) as ConfigurationSection;
        }
    }
}
