/*
 * Configuration element that describes one named EHR client provider, read by System.Configuration
 * from XML attributes. Each property reads and writes the base element's value bag under a
 * constant key, so each constant string is the attribute name used in the config file. Only
 * ehrServer is required; the other attributes may be left out.
 */
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.EhrBank.VirtualEhrApi
{
    public class VirtualEhrData : NamedConfigurationElement
    {
        const string ehrServerProperty = "ehrServer";
        const string templateRepositoryProperty = "templateRepository";
        const string terminologyPathProperty = "terminologyPath";
        const string archetypeRepositoryProperty = "archetypeRepository";
        const string schemaLocationProperty = "schemaLocation";
        const string languageProperty = "language";

        public VirtualEhrData()
        {}

        /// <summary>
        /// The name is passed to NamedConfigurationElement, which supplies the element's Name.
        /// </summary>
        public VirtualEhrData(string name)
            : base(name)
        { }

        /// <summary>
        /// Required: loading a configuration in which this element lacks the ehrServer attribute
        /// fails with a ConfigurationErrorsException.
        /// </summary>
        [ConfigurationProperty( ehrServerProperty, IsRequired = true )]
        public string EhrServer
        {
            get { return (string)base[ehrServerProperty]; }
            set { base[ehrServerProperty] = value; }
        }

        [ConfigurationProperty( templateRepositoryProperty, IsRequired = false)]
        public string TemplateRepository
        {
            get { return (string)base[templateRepositoryProperty]; }
            set { base[templateRepositoryProperty] = value; }
        }

        [ConfigurationProperty( terminologyPathProperty, IsRequired = false)]
        public string TerminologyPath
        {
            get { return (string)base[terminologyPathProperty]; }
            set { base[terminologyPathProperty] = value; }
        }

        [ConfigurationProperty( archetypeRepositoryProperty, IsRequired = false)]
        public string ArchetypeRepository
        {
            get { return (string)base[archetypeRepositoryProperty]; }
            set { base[archetypeRepositoryProperty] = value; }
        }

        /// <summary>
        /// It is still declared, so a schemaLocation attribute in a config file is accepted rather
        /// than rejected as unrecognized; any use of the property from code raises an obsolete
        /// warning.
        /// </summary>
        [System.Obsolete( "schemaLocation property no long used, openEHR schemas are now embedded" )]
        [ConfigurationProperty( schemaLocationProperty, IsRequired = false)]
        public string SchemaLocation
        {
            get { return (string)base[schemaLocationProperty]; }
            set { base[schemaLocationProperty] = value; }
        }
        
        [ConfigurationProperty( languageProperty, IsRequired = false)]
        public string Language
        {
            get { return (string)base[languageProperty]; }
            set { base[languageProperty] = value; }
        }

    }
}
