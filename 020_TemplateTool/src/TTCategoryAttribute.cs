using System;
using System.ComponentModel;

namespace TemplateTool
{
    #region Public Classes
    /// <summary>
    /// A localised category attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class TTCategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The category name. Can be localisation key from the InternationalisationText module.</param>
        public TTCategoryAttribute(String name) :
            base(name)
        {
        }

        /// <summary>
        /// Override the GetLocalizedString method to provide the localisation
        /// </summary>
        /// <param name="value">The value to localise</param>
        /// <returns>Localised version</returns>
        protected override string GetLocalizedString(string value)
        {
            // Try to localise the value

            string localizedValue = FindResource.GetString(value);

            // Now change the category to the localised value if required; do not 
            // change only if the localised value is an empty string.

            if (string.IsNullOrEmpty(localizedValue))
            {
                // Text that is not a key, or that maps to an empty string, is shown unchanged, so
                // plain category names still work.
                return value;
            }

            // CategoryAttribute calls this on first read of Category and caches the result, so the
            // culture in effect then is the one used.
            return localizedValue;
        }
    }

    /// <summary>
    /// A localised description attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public class TTDescriptionAttribute : DescriptionAttribute
    {
        // Store whether the description has been localised

        private bool _localized;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">The description text. Can be localisation key from the InternationalisationText module.</param>
        public TTDescriptionAttribute(String text) :
            base(text)
        {
            // Pass the initial text to the base class

            _localized = false;
        }

        /// <summary>
        /// Override the Description property to provide the localisation
        /// </summary>
        public override string Description
        {
            get
            {
                // The flag is set before the lookup, so it runs only once even when nothing is
                // found. A second run would look up already-localised text as a key.
                if (!_localized)
                {
                    // Only do this once

                    _localized = true;

                    // Try and localised the value

                    string localizedValue = FindResource.GetString(DescriptionValue);
                    // A missing or empty resource leaves the original text as the description.
                    if (!string.IsNullOrEmpty(localizedValue))
                    {
                        // This overwrites the key, so later reads return the text for the culture
                        // current at the first read.
                        DescriptionValue = localizedValue;
                    }
                }

                // Return the base class' version

                return base.Description;
            }
        }
    }
    #endregion
}
