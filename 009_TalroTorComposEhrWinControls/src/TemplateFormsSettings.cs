using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using DesignByContract;
using TalroTor.Common;


namespace TalroTor.ComposEhr.WinControls
{
  /// <summary>
  /// Represents the configuration for all the template forms defined.
  /// </summary>
    public class TemplateFormsSettings : SerializableConfigurationSection
    {
      #region Constants

      /// <summary>
        /// The name used to read the configuration section.
        /// </summary>
        public const string SectionName = "templateFormsConfiguration";

        /// <summary>
        /// Settings in the templateFormsConfiguration section: the required forms collection and an
        /// optional default form name.
        /// </summary>
        private const string formsProperty = "forms";
        private const string defaultFormProperty = "defaultForm";

        #endregion

        #region Instance Members

        /// <summary>
        /// Gets the stanza of <see cref="Forms"/> elements.
        /// </summary>
        /// <value>
        /// The stanza of <see cref="Forms"/> elements.
        /// </value>
        [ConfigurationProperty(formsProperty, IsRequired = true)]
        public NameTypeConfigurationElementCollection<TeamplateFormsData> Forms
        {
            get
            {
                return (NameTypeConfigurationElementCollection<TeamplateFormsData>)
                    this[formsProperty];
            }
        }
        
        
        
        /// <summary>
        /// Get/Set the default form that will be used by user,
        /// if no form is specified at creation
        /// </summary>
        [ConfigurationProperty(defaultFormProperty, IsRequired = false)]
        public string DefaultForm
        {
          get
          {
            return ((string)base[defaultFormProperty]);
          }
          set
          {
            base[defaultFormProperty] = value;
          }
        }

        #endregion

        #region Constructors

        #endregion
    }
}
