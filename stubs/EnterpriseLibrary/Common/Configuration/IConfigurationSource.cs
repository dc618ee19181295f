// Stand-in for Enterprise Library's Common.Configuration (IConfigurationSource), which no package
// registry serves. Only the member the project calls: GetSection.
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    /// <summary>
    /// A source of configuration sections.
    /// </summary>
    public interface IConfigurationSource
    {
        /// <summary>
        /// Returns the named section, or null when the source holds none of that name.
        /// </summary>
        ConfigurationSection GetSection(string sectionName);
    }
}
