/*
 * Keeps the versions of one versioned item as an ordered collection, together with its uid, owner
 * reference and creation time. Lookups scan the versions linearly. VersionWithId matches on uid,
 * VersionAtTime picks by commit time, LatestVersion picks by add order, and LatestTrunkVersion
 * picks by trunk number. The explicit IVersionedObject<T> members only forward to these typed
 * methods.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.ChangeControl
{
    /// <summary>
    /// The versions of one item, in the order they were added, with the uid of the versioned
    /// object and its owner (openEHR VERSIONED_OBJECT).
    /// </summary>
    public class VersionedObject<T> : Collection<Version<T>>, IVersionedObject<T>
        where T : class
    {
        private HierObjectId uid;
        private ObjectRef ownerId;
        private DvDateTime timeCreated;

        /// <summary>
        /// Both references are checked for null here; timeCreated gets a default DvDateTime rather
        /// than a value from the caller.
        /// </summary>
        public VersionedObject(ObjectRef ownerId, HierObjectId uid)
        {
            Check.Require(ownerId != null, "ownerId must not be null");
            Check.Require(uid != null, "uid must not be null");
            this.ownerId = ownerId;
            this.uid = uid;
            this.timeCreated = new DvDateTime();
        }

        /// <summary>
        /// The versioned object that an extract carries, with the versions it holds.
        /// </summary>
        public VersionedObject(XVersionedObject<T> xVersionedObject)
        {
            // Unlike the other constructor, this one copies uid, owner and creation time as they
            // come, without null checks on them.
            Check.Require(xVersionedObject != null, "xVersionedObject must not be null");
            this.uid = xVersionedObject.Uid;
            this.ownerId = xVersionedObject.OwnerId;
            this.timeCreated = xVersionedObject.TimeCreated;
            // A null Versions list gives an empty object. Each item is cast to OriginalVersion<T>
            // by the foreach and added in list order, and that order is the one LatestVersion
            // later relies on.
            if (xVersionedObject.Versions != null)
                foreach (OriginalVersion<T> version in xVersionedObject.Versions)
                    Add(version);
        }

        public HierObjectId Uid
        {
            get { return uid; }
        }

        public ObjectRef OwnerId
        {
            get { return ownerId; }
        }

        public DvDateTime TimeCreated
        {
            get { return timeCreated; }
        }

        public int VersionCount
        {
            get { return Count; }
        }

        /// <summary>
        /// Uids come back in add order, one per version; a version with no uid contributes a null.
        /// </summary>
        public List<ObjectVersionId> AllVersionIds()
        {
            List<ObjectVersionId> result = new List<ObjectVersionId>();
            foreach (Version<T> version in this)
                result.Add(version.Uid);
            return result;
        }

        public bool HasVersionId(ObjectVersionId id)
        {
            return VersionWithId(id) != null;
        }

        /// <summary>
        /// Returns the first match in add order, so when two versions share a uid the earlier one
        /// wins; null when none matches.
        /// </summary>
        public Version<T> VersionWithId(ObjectVersionId id)
        {
            Check.Require(id != null, "id must not be null");
            foreach (Version<T> version in this)
                if (id.Equals(version.Uid))
                    return version;
            return null;
        }

        public bool HasVersionAtTime(DvDateTime time)
        {
            return VersionAtTime(time) != null;
        }

        /// <summary>
        /// The version that was the latest at the time: the one committed last at or before it.
        /// </summary>
        public Version<T> VersionAtTime(DvDateTime time)
        {
            // Example: commits at 10:00, 12:00 and 11:00 with time 11:30 leave 10:00 and 11:00 as
            // candidates, and 11:00 wins. A version with no audit or no commit time is skipped,
            // and on equal commit times the later-added version wins because of the >=.
            Check.Require(time != null, "time must not be null");
            Version<T> result = null;
            foreach (Version<T> version in this)
            {
                DvDateTime committed = version.CommitAudit == null ? null : version.CommitAudit.TimeCommitted;
                if (committed != null && committed.CompareTo(time) <= 0
                    && (result == null || committed.CompareTo(result.CommitAudit.TimeCommitted) >= 0))
                    result = version;
            }
            return result;
        }

        /// <summary>
        /// The most recently added version; null when there is none.
        /// </summary>
        public Version<T> LatestVersion()
        {
            // Goes by add order, not by commit time or version number.
            return Count > 0 ? this[Count - 1] : null;
        }

        /// <summary>
        /// The trunk version with the highest trunk number; null when there is none.
        /// </summary>
        public Version<T> LatestTrunkVersion()
        {
            // Branch versions are skipped and trunk numbers are compared as integers. For trunks
            // "1", "3", "2" the result is "3"; on a tie the later-added one wins. A trunk number
            // that is not an integer makes int.Parse throw FormatException.
            Version<T> result = null;
            foreach (Version<T> version in this)
            {
                if (version.IsBranch)
                    continue;
                if (result == null || int.Parse(version.Uid.VersionTreeId.TrunkVersion) >= int.Parse(result.Uid.VersionTreeId.TrunkVersion))
                    result = version;
            }
            return result;
        }

        public DvCodedText TrunkLifecycleState
        {
            get
            {
                // Null when there are no trunk versions, including when the collection is empty.
                Version<T> latest = LatestTrunkVersion();
                return latest == null ? null : latest.LifecycleState;
            }
        }

        List<IVersion<T>> IVersionedObject<T>.AllVersions()
        {
            // Returns a new list, so a caller that changes it leaves this collection unchanged.
            return new List<IVersion<T>>(this);
        }

        IVersion<T> IVersionedObject<T>.VersionWithId(ObjectVersionId id)
        {
            return VersionWithId(id);
        }

        IVersion<T> IVersionedObject<T>.VersionAtTime(DvDateTime time)
        {
            return VersionAtTime(time);
        }

        IVersion<T> IVersionedObject<T>.LatestVersion()
        {
            return LatestVersion();
        }

        IVersion<T> IVersionedObject<T>.LatestTrunkVersion()
        {
            return LatestTrunkVersion();
        }
    }
}
