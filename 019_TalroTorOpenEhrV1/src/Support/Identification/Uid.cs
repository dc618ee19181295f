using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// A unique identifier (UUID, ISO OID or reverse internet domain name), the root of a
    /// UidBasedId and the parts of an ObjectVersionId.
    /// </summary>
    public class Uid
    {
        private readonly string value;

        public Uid(string value)
        {
            Check.Require(!string.IsNullOrEmpty(value), "uid value must not be null or empty");
            this.value = value;
        }

        public string Value
        {
            get { return this.value; }
        }

        public override bool Equals(object obj)
        {
            Uid other = obj as Uid;
            return other != null && other.value == this.value;
        }

        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        public override string ToString()
        {
            return this.value;
        }
    }
}
