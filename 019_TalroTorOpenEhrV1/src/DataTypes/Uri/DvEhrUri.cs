using DesignByContract;

namespace TalroTor.OpenEhrV1.DataTypes.Uri
{
    /// <summary>
    /// A URI of an item in an EHR, scheme "ehr":
    /// "ehr://ehr_id@system_id/versioned_object_uid@version_time/path_of_item".
    /// </summary>
    public class DvEhrUri : DvUri
    {
        private const string SchemePrefix = "ehr://";

        public DvEhrUri()
        {
        }

        public DvEhrUri(string value)
            : base(value)
        {
            Check.Require(IsValidEhrUri(value), "value must be a valid EHR URI: " + value);
        }

        public static bool IsValidEhrUri(string value)
        {
            return IsValidUri(value) && value.StartsWith(SchemePrefix);
        }

        /// <summary>
        /// The uid of the versioned object the URI points into.
        /// </summary>
        public static string ObjectId(DvEhrUri uri)
        {
            Check.Require(uri != null, "uri must not be null");
            string item = uri.Value.Substring(SchemePrefix.Length);
            item = item.Substring(item.IndexOf('/') + 1);
            int end = item.IndexOfAny(new char[] { '@', '/' });
            return end < 0 ? item : item.Substring(0, end);
        }
    }
}
