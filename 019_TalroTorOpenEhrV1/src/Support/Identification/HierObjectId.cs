using System;
using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// Identifier of a versioned object or other object managed by a system, "root" or
    /// "root::extension".
    /// </summary>
    public class HierObjectId : UidBasedId
    {
        public HierObjectId()
        {
        }

        public HierObjectId(string value)
            : base(value)
        {
            Check.Require(!string.IsNullOrEmpty(value) && !value.StartsWith("::") && !value.EndsWith("::"),
                "value must be a root with an optional non-empty extension: " + value);
        }

        /// <summary>
        /// A new identifier whose root is a new UUID.
        /// </summary>
        public static HierObjectId NewObjectId()
        {
            return new HierObjectId(Guid.NewGuid().ToString());
        }
    }
}
