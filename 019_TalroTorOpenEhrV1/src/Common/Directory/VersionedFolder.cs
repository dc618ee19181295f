using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.Directory
{
    /// <summary>
    /// openEHR VERSIONED_FOLDER: the versions of an EHR directory.
    /// </summary>
    public class VersionedFolder : VersionedObject<Folder>
    {
        public VersionedFolder(ObjectRef ownerId, HierObjectId uid)
            : base(ownerId, uid)
        {
        }

        public VersionedFolder(XVersionedObject<Folder> xVersionedObject)
            : base(xVersionedObject)
        {
        }

        /// <summary>
        /// A reference to this versioned folder in the system systemId, as the EHR holds its
        /// directory.
        /// </summary>
        public ObjectRef ObjectRef(HierObjectId systemId)
        {
            return new ObjectRef(Uid, systemId.Value, RmType.GetRmTypeName(typeof(VersionedFolder)));
        }
    }
}
