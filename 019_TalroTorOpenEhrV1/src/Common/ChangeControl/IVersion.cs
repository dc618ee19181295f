using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.ChangeControl
{
    /// <summary>
    /// A version of some item in a versioned object, whatever the item's type (openEHR VERSION).
    /// </summary>
    public interface IVersion
    {
        ObjectVersionId Uid { get; }

        ObjectVersionId PrecedingVersionUid { get; }

        /// <summary>
        /// The uid of the versioned object the version belongs to: the object id part of Uid.
        /// </summary>
        HierObjectId OwnerId { get; }

        DvCodedText LifecycleState { get; }

        object Data { get; }

        ObjectRef Contribution { get; }

        AuditDetails CommitAudit { get; }

        string Signature { get; }

        /// <summary>
        /// A serial form of the version from which reliable hashes and signatures are made.
        /// </summary>
        string CanonicalForm { get; }

        /// <summary>
        /// True when the version tree id names a branch (1.2.1) rather than a trunk version (1).
        /// </summary>
        bool IsBranch { get; }
    }

    public interface IVersion<T> : IVersion
    {
        new T Data { get; }
    }
}
