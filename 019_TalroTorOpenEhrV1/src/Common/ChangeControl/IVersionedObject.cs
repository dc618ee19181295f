/*
 * Declares the version history of one item: its identity and owner, its creation time and version
 * count, and lookups of its versions by id or by time. It also gives the latest version, the
 * latest trunk version and the trunk's lifecycle state. T must be a reference type, and the
 * interface keeps no state of its own.
 */
using System.Collections.Generic;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.ChangeControl
{
    /// <summary>
    /// openEHR VERSIONED_OBJECT&lt;T&gt;: the versions of one item, with the owner they belong to.
    /// </summary>
    public interface IVersionedObject<T>
        where T : class
    {
        HierObjectId Uid { get; }

        ObjectRef OwnerId { get; }

        DvDateTime TimeCreated { get; }

        int VersionCount { get; }

        List<ObjectVersionId> AllVersionIds();

        List<IVersion<T>> AllVersions();

        bool HasVersionAtTime(DvDateTime time);

        bool HasVersionId(ObjectVersionId id);

        IVersion<T> VersionWithId(ObjectVersionId id);

        IVersion<T> VersionAtTime(DvDateTime time);

        IVersion<T> LatestVersion();

        IVersion<T> LatestTrunkVersion();

        DvCodedText TrunkLifecycleState { get; }
    }
}
