#region

using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

#endregion

namespace TalroTor.Authentication
{
    /// <summary>
    /// Configuration settings that hold the default ehrAuthenticate provider and 
    /// a collection of all possible ehrAuthenticate providers.
    /// </summary>
    public class EhrAuthenticateSettings : SerializableConfigurationSection
    {
        #region Public Constants

        /// <summary>
        /// The section must be registered under this name. The custom factory and
        /// DefaultNameRetriever both look it up by it.
        /// </summary>
        public const string SectionName = "ehrAuthenticateConfiguration";

        #endregion

        #region Private Constants

        private const string ehrAuthenticateProviderProperty = "ehrAuthenticateProviders";
        private const string defaultEhrAuthenticateProperty = "defaultEhrAuthenticate";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the collection of <see cref="EhrAuthenticateData"/> configuration objects.
        /// </summary>
        /// <value>
        ///	<para>The collection of <see cref="EhrAuthenticateData"/> configuration objects that are stored in this configuration element.</para>
        /// </value>
        [ConfigurationProperty(ehrAuthenticateProviderProperty, IsRequired = true)]
        public NameTypeConfigurationElementBindingList<EhrAuthenticateData> EhrAuthenticateProviders
        {
            // This element is required, so a section without ehrAuthenticateProviders fails to
            // load.
            get { return (NameTypeConfigurationElementBindingList<EhrAuthenticateData>) base[ehrAuthenticateProviderProperty]; }
        }

        /// <summary>
        /// Gets and sets the default ehrAuthenticate provider name.
        /// </summary>
        /// <value>
        /// <para>The default ehrAuthenticate provider name or <see langword="null"/> if no default ehrAuthenticate provider name exists.</para>
        /// </value>
        [ConfigurationProperty(defaultEhrAuthenticateProperty, IsRequired = false)]
        public string DefaultEhrAuthenticate
        {
            get { return (string) base[defaultEhrAuthenticateProperty]; }
            set { base[defaultEhrAuthenticateProperty] = value; }
        }

        #endregion
    }

    /// <summary>
    /// Supplies the provider name when a caller asks for an authenticator without naming one.
    /// </summary>
    internal class DefaultNameRetriever : IConfigurationNameMapper
    {
        #region IConfigurationNameMapper Members

        public string MapName(string name, IConfigurationSource configSource)
        {
            // An explicit name is returned unchanged. Only a null or empty name falls back to the
            // configured default.
            if (string.IsNullOrEmpty(name))
            {
                name = ((EhrAuthenticateSettings) configSource.GetSection(EhrAuthenticateSettings.SectionName)).DefaultEhrAuthenticate;

                // Failing here gives a clear message instead of looking up a provider by an empty
                // name.
                if (string.IsNullOrEmpty(name))
                {
                    throw new ConfigurationException("Cannot create default authentication provider, defaultEhrAuthenticate attribute not provided.");
                }
            }

            return name;
        }

        #endregion
    }
}
