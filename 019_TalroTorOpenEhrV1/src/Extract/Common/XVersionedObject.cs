using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Extract.Common
{
    /// <summary>
    /// openEHR X_VERSIONED_OBJECT&lt;T&gt;: a versioned object as an extract carries it, with some
    /// or all of its versions.
    /// </summary>
    public class XVersionedObject<T>
        where T : class
    {
        private HierObjectId uid;
        private ObjectRef ownerId;
        private DvDateTime timeCreated;
        private int totalVersionCount;
        private int extractVersionCount;
        private Support.Assumed.List<OriginalVersion<T>> versions;

        public HierObjectId Uid
        {
            get { return uid; }
            set { uid = value; }
        }

        public ObjectRef OwnerId
        {
            get { return ownerId; }
            set { ownerId = value; }
        }

        public DvDateTime TimeCreated
        {
            get { return timeCreated; }
            set { timeCreated = value; }
        }

        /// <summary>
        /// How many versions the versioned object has in its system.
        /// </summary>
        public int TotalVersionCount
        {
            get { return totalVersionCount; }
            set { totalVersionCount = value; }
        }

        /// <summary>
        /// How many of them this extract holds.
        /// </summary>
        public int ExtractVersionCount
        {
            get { return extractVersionCount; }
            set { extractVersionCount = value; }
        }

        public Support.Assumed.List<OriginalVersion<T>> Versions
        {
            get { return versions; }
            set { versions = value; }
        }
    }
}
