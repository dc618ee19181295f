/*
 * A versioned folder that can carry an in-progress directory builder as its latest trunk version.
 * An instance is built either from an extract's versioned object or through Create. Create derives
 * the owner reference from the EHR id and system id and seeds the folder with the builder's
 * version. AddDirectoryBuilder, HasDirectoryBuilder and Revert then add, detect and undo such a
 * builder version.
 */
using System;
using System.Collections.Generic;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1;
using TalroTor.EhrGate.ArchetypedBuilder;
using DesignByContract;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Extract.Common;

namespace TalroTor.EhrGateApi.EhrContext
{
    /// <summary>
    /// This class has only one version of Folder.  The Folder basically 
    /// asks to create a Folder within an existing Folder.
    /// </summary>
    internal class ContextVersionedFolder : VersionedFolder
    {
        #region public interface
        /// <summary>
        /// The folder uid is taken from the builder's ObjectId. The owner is an ObjectRef of type
        /// EHR built from ehrId and systemId.
        /// </summary>
        internal static ContextVersionedFolder Create(
            string systemId,
            HierObjectId ehrId, 
            IDirectoryBuilder directoryBuilder)
        {
            Check.Require(directoryBuilder != null, "directoryBuilder must not be null");

            // OwnerId is always the EHR uid
            ObjectRef ownerId = OpenEhrFactory.ObjectRef(ehrId, systemId, typeof(EHR));

            // A unique Folder uid
            HierObjectId uid = directoryBuilder.ObjectId;

            return new ContextVersionedFolder(ownerId, uid, directoryBuilder);
        }
        #endregion

        /// <summary>
        /// Private, so new folders are created through Create. The builder's version becomes the
        /// folder's first version.
        /// </summary>
        private ContextVersionedFolder(
            ObjectRef ownerId,
            HierObjectId uid,
            IDirectoryBuilder directoryBuilder)
            : base(ownerId, uid)
        {
            Check.Require(directoryBuilder != null, "directoryBuilder must not be null");

            this.Add(directoryBuilder.Version);
        }



        internal ContextVersionedFolder(XVersionedObject<Folder> xVersionedObject)
            : base(xVersionedObject)
        {
        }

        internal void AddDirectoryBuilder(IDirectoryBuilder builder)
        {
            Check.Require(builder != null, "builder must not be null");
            this.Add(builder.Version);
        }

        /// <summary>
        /// Removes the latest trunk version, which the precondition guarantees is a directory
        /// builder.
        /// </summary>
        internal void Revert()
        {
            Check.Require(this.HasDirectoryBuilder(), 
                "VersionedFolder must contain Directory Builder");

            // get latest version
            Version<Folder> version = this.LatestTrunkVersion();
            this.Remove(version);
        }


        /// <summary>
        /// VersionCount is checked first, so LatestTrunkVersion is only called on a folder that has
        /// at least one version. An empty folder reports false.
        /// </summary>
        internal bool HasDirectoryBuilder()
        {
            // VersionedFolder has only one available version
            return this.VersionCount > 0 &&
                (this.LatestTrunkVersion() as IDirectoryBuilder) != null;
        }
    }
}
