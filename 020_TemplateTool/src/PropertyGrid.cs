/*
 * Supplies property-grid helpers that take their texts from resources: a converter that shows and
 * parses booleans as localised words, and attributes whose display name or category is looked up
 * by key in InternationalisationText.ResourceManager, falling back to the key itself when no text
 * is found.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace TemplateTool
{
    internal class BooleanListConverter : BooleanConverter
    {
        #region Fields

        /// <summary>
        /// Index 0 holds the text for false and index 1 the text for true, matching the lookup in
        /// ConvertTo.
        /// </summary>
        private string[] values = new string[] {FindResource.GetString("False"), FindResource.GetString("True")};

        #endregion

        #region Overrides

        public override object ConvertTo(ITypeDescriptorContext context,
                                         CultureInfo culture,
                                         object value,
                                         System.Type destinationType)
        {
            // Only bool to string is localised, so true yields values[1]; any other pair goes to
            // BooleanConverter.
            if (value is bool && destinationType == typeof(string))
            {
                return values[(bool) value ? 1 : 0];
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
                                           CultureInfo culture,
                                           object value)
        {
            string stringValue = value as string;

            // The match is exact and case-sensitive; text that matches neither entry, or a value
            // that is not a string, is passed to BooleanConverter.
            if (values[0] == stringValue)
                return false;
            else if (values[1] == stringValue)
                return true;
            return base.ConvertFrom(context, culture, value);
        }

        #endregion
    }

    internal class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        #region Fields

        private readonly string _resourceName;
        private System.Reflection.PropertyInfo _nameProperty;
        private Type _resourceType;

        #endregion

        #region Constructors

        /// <summary>
        /// The key is passed to the base as its display name and is also kept for the resource
        /// lookup.
        /// </summary>
        public LocalizedDisplayNameAttribute(string displayNameKey)
            : base(displayNameKey)
        {
            _resourceName = displayNameKey;
        }

        #endregion

        #region Properties

        public Type NameResourceType
        {
            get { return _resourceType; }
            set
            {
                _resourceType = value;
                // Looks up a public static property named by the key that the base holds, so the
                // assigned type must not be null.
                _nameProperty = _resourceType.GetProperty(base.DisplayName,
                                                         System.Reflection.BindingFlags.Static |
                                                         System.Reflection.BindingFlags.Public);
            }
        }

        public override string DisplayName
        {
            get
            {
                // Returns the resource text for the key, or the key itself when the text is null
                // or empty or when the lookup throws; for example, a key with no entry is shown as
                // it is.
                try
                {
                    // return the localisation text
                    string s = InternationalisationText.ResourceManager.GetString(_resourceName);

                    if (string.IsNullOrEmpty(s))
                    {
                        return _resourceName;
                    }

                    return s;
                }
                catch (Exception)
                {
                    return _resourceName;
                }
            }
        }

        #endregion
    }

    [AttributeUsage(AttributeTargets.Property,
                    AllowMultiple = false,
                    Inherited = true)]
    internal class GlobalisedCategoryAttribute : CategoryAttribute
    {
        #region Fields

        private readonly string _resourceName;

        #endregion

        #region Constructors

        public GlobalisedCategoryAttribute(string displayNameKey)
            : base(displayNameKey)
        {
            _resourceName = displayNameKey;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// CategoryAttribute calls this to localise its value; the text for the stored key is used,
        /// and when that text is null or empty the value passed in is returned unchanged.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            base.GetLocalizedString(value);
            string s = InternationalisationText.ResourceManager.GetString(_resourceName);
            try
            {
                if (string.IsNullOrEmpty(s))
                {
                    return value;
                }
                return s;
            }
            catch (Exception)
            {
                return _resourceName;
            }
        }

        #endregion
    }
}
