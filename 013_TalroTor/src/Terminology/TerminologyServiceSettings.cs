using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.Terminology
{
    /// <summary>
    /// Configuration section of the terminology service, e.g.
    /// &lt;terminologyServiceConfiguration terminologyFile="Terminology/terminology.xml" /&gt;.
    /// </summary>
    public class TerminologyServiceSettings : SerializableConfigurationSection
    {
        public const string SectionName = "terminologyServiceConfiguration";

        private const string terminologyFileProperty = "terminologyFile";

        /// <summary>
        /// The openEHR terminology XML file, relative to the program's folder.
        /// </summary>
        [ConfigurationProperty(terminologyFileProperty, IsRequired = true)]
        public string TerminologyFile
        {
            get { return (string)this[terminologyFileProperty]; }
        }
    }
}
