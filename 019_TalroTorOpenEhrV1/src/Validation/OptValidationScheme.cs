using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.OpenEhrV1.Validation.Configuration;

namespace TalroTor.OpenEhrV1.Validation
{
    /// <summary>
    /// How RM objects are validated against operational templates, as configured.
    /// </summary>
    public class OptValidationScheme
    {
        private readonly ValidationMode mode;

        private OptValidationScheme(ValidationMode mode)
        {
            this.mode = mode;
        }

        /// <summary>
        /// The scheme of the optValidationConfiguration section; validation is on where the
        /// section is missing.
        /// </summary>
        public static OptValidationScheme Create(IConfigurationSource configSource)
        {
            Check.Require(configSource != null, "configSource must not be null");

            OptValidationSettings settings = configSource.GetSection(OptValidationSettings.SectionName) as OptValidationSettings;
            return new OptValidationScheme(settings == null ? ValidationMode.On : settings.OptValidation);
        }

        public ValidationMode Mode
        {
            get { return mode; }
        }
    }
}
