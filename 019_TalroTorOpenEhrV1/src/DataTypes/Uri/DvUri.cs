/*
 * Wraps a string that must parse as an absolute URI when it is given to the constructor, and
 * offers the same test as a static check.
 */
using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Basic;

namespace TalroTor.OpenEhrV1.DataTypes.Uri
{
    /// <summary>
    /// A reference to a resource, an absolute URI as RFC 3986 defines it.
    /// </summary>
    public class DvUri : DataValue
    {
        private string value;

        public DvUri()
        {
        }

        public DvUri(string value)
        {
            // The parameterless constructor and the Value setter skip this check.
            Check.Require(IsValidUri(value), "value must be a valid URI: " + value);
            this.value = value;
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public static bool IsValidUri(string value)
        {
            System.Uri uri;
            // Null and empty strings are refused before parsing; a relative reference such as
            // "a/b" fails the Absolute kind.
            return !string.IsNullOrEmpty(value) && System.Uri.TryCreate(value, System.UriKind.Absolute, out uri);
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
