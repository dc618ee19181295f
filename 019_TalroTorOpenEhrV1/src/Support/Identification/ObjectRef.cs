/*
 * Holds a reference made of an id, a namespace and a type. The value constructor checks all three
 * parts, while the parameterless constructor and the setters do not. Equality needs the same exact
 * class and all three parts equal; the hash uses only the id.
 */
using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// Reference to an object in another service: its id, the namespace of the service
    /// (e.g. "local", "demographic") and the reference model type of the object.
    /// </summary>
    public class ObjectRef
    {
        private ObjectId id;
        private string @namespace;
        private string type;

        public ObjectRef()
        {
        }

        public ObjectRef(ObjectId id, string @namespace, string type)
        {
            Check.Require(id != null, "id must not be null");
            Check.Require(!string.IsNullOrEmpty(@namespace), "namespace must not be null or empty");
            Check.Require(!string.IsNullOrEmpty(type), "type must not be null or empty");
            this.id = id;
            this.@namespace = @namespace;
            this.type = type;
        }

        public ObjectId Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        public string Namespace
        {
            get { return this.@namespace; }
            set { this.@namespace = value; }
        }

        public string Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public override bool Equals(object obj)
        {
            ObjectRef other = obj as ObjectRef;
            // The two-argument Equals is the static object.Equals. It is true when both ids are
            // null and false when only one is, so references built without an id compare without
            // throwing. Otherwise the id's own Equals compares class and value.
            return other != null && other.GetType() == this.GetType() && Equals(other.id, this.id)
                && other.@namespace == this.@namespace && other.type == this.type;
        }

        public override int GetHashCode()
        {
            // A null id hashes to 0, and equal references have equal ids, so their hashes match.
            return this.id == null ? 0 : this.id.GetHashCode();
        }
    }
}
