/*
 * Stores a version identifier as one string of three parts separated by "::". The string is
 * checked on construction and split again each time a part is read. The three-part constructor
 * joins its parts and passes the result through the same checks. CreateNew builds version 1 from a
 * new UUID.
 */
using System;
using DesignByContract;

namespace TalroTor.OpenEhrV1.Support.Identification
{
    /// <summary>
    /// Identifier of one version of a versioned object:
    /// "object_id::creating_system_id::version_tree_id". The parts are read from Value.
    /// </summary>
    public class ObjectVersionId : UidBasedId
    {
        private static readonly string[] separator = new string[] { "::" };

        public ObjectVersionId()
        {
        }

        public ObjectVersionId(string value)
            : base(value)
        {
            Check.Require(value != null, "object version id value must not be null");
            // With StringSplitOptions.None empty parts are kept. "a::::1" gives three parts with
            // an empty middle, which the next check rejects, and "a::b::c::1" gives four parts,
            // which it also rejects.
            string[] parts = value.Split(separator, StringSplitOptions.None);
            Check.Require(parts.Length == 3 && parts[0].Length > 0 && parts[1].Length > 0,
                "object version id must be object_id::creating_system_id::version_tree_id: " + value);
            // The VersionTreeId is built only to run its own check on the third part.
            // "x::sys::1.2.3" passes, while "x::sys::0" fails.
            new VersionTreeId(parts[2]);
        }

        public ObjectVersionId(Uid objectId, HierObjectId creatingSystemId, VersionTreeId versionTreeId)
            : this(objectId.Value + "::" + creatingSystemId.Value + "::" + versionTreeId.Value)
        {
        }

        /// <summary>
        /// The first version, 1, of a new object created on the given system.
        /// </summary>
        public static ObjectVersionId CreateNew(HierObjectId systemId)
        {
            Check.Require(systemId != null, "systemId must not be null");
            return new ObjectVersionId(Guid.NewGuid().ToString() + "::" + systemId.Value + "::1");
        }

        public Uid ObjectId
        {
            // Each read splits Value again and returns a new object, so it always reflects the
            // current Value.
            get { return new Uid(Part(0)); }
        }

        public HierObjectId CreatingSystemId
        {
            get { return new HierObjectId(Part(1)); }
        }

        public VersionTreeId VersionTreeId
        {
            get { return new VersionTreeId(Part(2)); }
        }

        private string Part(int index)
        {
            return Value.Split(separator, StringSplitOptions.None)[index];
        }
    }
}
