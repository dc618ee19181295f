// Stand-in for Enterprise Library's Common.Configuration (SerializableConfigurationSection), which
// no package registry serves: the base of the project's configuration sections.
using System.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    public abstract class SerializableConfigurationSection : ConfigurationSection
    {
    }
}
