using System.Configuration;

namespace TemplateTool.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Mono's settings provider saves a setting that still holds its default as an empty value,
        /// which then replaces the default; each setting's value is set again before the settings
        /// are saved.
        /// </summary>
        public Settings()
        {
            SettingsSaving += delegate
            {
                foreach (SettingsProperty property in Properties)
                {
                    PropertyValues[property.Name].PropertyValue = this[property.Name];
                }
            };
        }
    }
}
