using System;

namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// Ancestor of the openEHR identifiers. An identifier is its value string: two ids are equal
    /// when they are of the same class and hold the same value.
    /// </summary>
    public abstract class ObjectId
    {
        private string value;

        protected ObjectId()
        {
        }

        protected ObjectId(string value)
        {
            this.Value = value;
        }

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public override bool Equals(object obj)
        {
            ObjectId other = obj as ObjectId;
            return other != null && other.GetType() == this.GetType() && other.value == this.value;
        }

        public override int GetHashCode()
        {
            return this.value == null ? 0 : this.value.GetHashCode();
        }

        /// <summary>
        /// Identifiers compare by kind and value, as Equals does.
        /// </summary>
        public static bool operator ==(ObjectId a, ObjectId b)
        {
            return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b));
        }

        public static bool operator !=(ObjectId a, ObjectId b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
