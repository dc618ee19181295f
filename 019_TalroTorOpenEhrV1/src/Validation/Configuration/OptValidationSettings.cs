using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace TalroTor.OpenEhrV1.Validation.Configuration
{
    /// <summary>
    /// The configuration section that switches validation against operational templates on or
    /// off; without the section, validation is on.
    /// </summary>
    public class OptValidationSettings : SerializableConfigurationSection
    {
        public const string SectionName = "optValidationConfiguration";

        private const string optValidationProperty = "optValidation";

        [ConfigurationProperty(optValidationProperty, IsRequired = false, DefaultValue = ValidationMode.On)]
        public ValidationMode OptValidation
        {
            get { return (ValidationMode)this[optValidationProperty]; }
        }
    }
}
