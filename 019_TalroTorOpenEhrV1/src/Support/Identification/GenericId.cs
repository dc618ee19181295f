/*
 * Holds an identifier value together with the name of its scheme. Two ids are equal when they are
 * of the same class and have the same value and scheme, while the hash uses the value alone.
 */
using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// An identifier from an identification scheme outside openEHR, named by Scheme.
    /// </summary>
    public class GenericId : ObjectId
    {
        private string scheme;

        public GenericId()
        {
        }

        public GenericId(string value, string scheme)
            : base(value)
        {
            Check.Require(!string.IsNullOrEmpty(value), "generic id value must not be null or empty");
            Check.Require(!string.IsNullOrEmpty(scheme), "scheme must not be null or empty");
            this.scheme = scheme;
        }

        public string Scheme
        {
            get { return this.scheme; }
            set { this.scheme = value; }
        }

        public override bool Equals(object obj)
        {
            // The cast cannot fail: base.Equals is false unless obj is of exactly this object's
            // class.
            return base.Equals(obj) && ((GenericId)obj).scheme == this.scheme;
        }

        public override int GetHashCode()
        {
            // Equal ids have equal values, so hashing the value alone stays consistent with
            // Equals; ids that differ only in scheme share a hash.
            return base.GetHashCode();
        }
    }
}
