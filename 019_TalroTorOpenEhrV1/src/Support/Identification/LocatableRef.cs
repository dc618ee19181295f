using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// Reference to a locatable inside a versioned object: the object (or version) id and the
    /// path of the item within it.
    /// </summary>
    public class LocatableRef : ObjectRef
    {
        private string path;

        public LocatableRef()
        {
        }

        public LocatableRef(UidBasedId id, string @namespace, string type, string path)
            : base(id, @namespace, type)
        {
            Check.Require(path == null || path.Length > 0, "path must be null or not empty");
            this.path = path;
        }

        public string Path
        {
            get { return this.path; }
            set { this.path = value; }
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj) && ((LocatableRef)obj).path == this.path;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
