using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// Identifier of a terminology, "name" or "name(version)", e.g. "openehr" or "ISO_639-1".
    /// </summary>
    public class TerminologyId : ObjectId
    {
        public TerminologyId()
        {
        }

        public TerminologyId(string value)
            : base(value)
        {
            Check.Require(!string.IsNullOrEmpty(value), "terminology id value must not be null or empty");
        }
    }
}
