/*
 * Wraps a template identifier whose value the value constructor requires to be non-empty. Equality
 * and hashing come from ObjectId.
 */
using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// Identifier of a template.
    /// </summary>
    public class TemplateId : ObjectId
    {
        public TemplateId()
        {
        }

        public TemplateId(string value)
            : base(value)
        {
            Check.Require(!string.IsNullOrEmpty(value), "template id value must not be null or empty");
        }
    }
}
