using System.Collections.Generic;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.ChangeControl
{
    /// <summary>
    /// openEHR CONTRIBUTION: the versions committed together in one change of an EHR, with the
    /// audit of that change.
    /// </summary>
    public class Contribution
    {
        private readonly HierObjectId uid;
        private readonly Support.Assumed.List<ObjectRef> versions = new Support.Assumed.List<ObjectRef>();
        private AuditDetails audit;

        /// <summary>
        /// A new contribution gets a new unique uid.
        /// </summary>
        public Contribution()
        {
            uid = HierObjectId.NewObjectId();
        }

        public HierObjectId Uid
        {
            get { return uid; }
        }

        /// <summary>
        /// References to the versions of the contribution.
        /// </summary>
        public IEnumerable<ObjectRef> Versions
        {
            get { return versions; }
        }

        public AuditDetails Audit
        {
            get { return audit; }
            set { audit = value; }
        }

        /// <summary>
        /// Adds a reference to a version of the EHR ehrId; the EHR id is the reference's namespace.
        /// </summary>
        protected void AddVersion(ObjectVersionId versionUid, HierObjectId ehrId, string rmTypeName)
        {
            versions.Add(new ObjectRef(versionUid, ehrId.Value, rmTypeName));
        }

        /// <summary>
        /// Removes the reference that AddVersion added with the same uid, EHR id and type.
        /// </summary>
        protected void RemoveVersion(ObjectVersionId versionUid, HierObjectId ehrId, string rmTypeName)
        {
            versions.Remove(new ObjectRef(versionUid, ehrId.Value, rmTypeName));
        }
    }
}
