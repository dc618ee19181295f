/*
 * Looks up localized strings in the InternationalisationText resource manager through one lazily
 * created shared instance. Both GetString overloads get that instance from GetLoader, then ask its
 * ResourceManager for the named string.
 */
using System.Globalization;
using System.Resources;

namespace TemplateTool
{
    /// <summary>
    /// Localization helper class for finding strings in the downstream packages
    /// Copied from TalroTor.Common as a quick solution to the function being protected. 
    /// </summary>
    public sealed class FindResource
    {
        private static FindResource _loader = null;
        private static object _lock = new object();
        private ResourceManager _rm;

        private FindResource()
        {
            _rm = InternationalisationText.ResourceManager;
        }

        private ResourceManager Resources
        {
            get { return _rm; }
        }

        /// <summary>
        /// The outer null test skips the lock once the instance exists; the inner test stops two
        /// threads that both passed the outer test from each creating one.
        /// </summary>
        private static FindResource GetLoader()
        {
            if (_loader == null)
            {
                lock (_lock)
                {
                    if (_loader == null)
                    {
                        _loader = new FindResource();
                    }
                }
            }
            return _loader;
        }

        public static string GetString(string name)
        {
            FindResource loader = GetLoader();
            string s = null;
            if (loader != null)
            {
                // A null culture makes ResourceManager use the current UI culture; a name with no
                // entry returns null.
                s = loader.Resources.GetString(name, (CultureInfo)null);
            }
            return s;
        }

        public static string GetString(CultureInfo culture, string name)
        {
            FindResource loader = GetLoader();
            string s = null;
            if (loader != null)
            {
                s = loader.Resources.GetString(name, culture);
            }
            return s;
        }
    }
}
