#region Imports

using System;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using TalroTor.OpenEhrV1.Validation;

#endregion

namespace TalroTor.EhrGate.ArchetypedBuilder
{
    /// <summary>
    /// Builder contract for an EHR directory folder tree; paths passed in and returned are folder
    /// or composition paths within it.
    /// </summary>
    public interface IDirectoryBuilder : IRmType
    {
        string ValidationMessage { get; }

        /// <summary>
        /// The delegate lets validation load the compositions the folders refer to.
        /// </summary>
        bool Validate(GetCompositionsDelegate getCompositionDelegate);

        Version<Folder> Version { get; }

        Folder Data { get; }

        ObjectVersionId Uid { get; }

        HierObjectId ObjectId { get; }

        /// <summary>
        /// Add folder using slotPath, returns full path
        /// </summary>
        string AddFolder(string slotPath, ArchetypeId archetypeId, DvText name);

        /// <summary>
        /// Add folder using folderPath and name, returns full path
        /// </summary>
        string AddFolder(string folderPath, DvText name);

        /// <summary>
        /// Add composition using composition
        /// </summary>
        /// <returns>full path</returns>
        string AddComposition(string parentPath, HierObjectId compositionId);

        /// <summary>
        /// The folder path must name an existing folder.
        /// </summary>
        void RemoveFolder(string folderPath);

        /// <summary>
        /// The path names a composition entry in a folder, as returned by AddComposition or
        /// MoveComposition.
        /// </summary>
        void RemoveComposition(string compositionPath);

        /// <summary>
        /// Move the specified composition into the specified path, which must exist.  Returns the full path of the moved composition.</summary>
        string MoveComposition(string compositionPath, string newFolderPath);

        /// <summary>
        /// Returns the folder's path after the rename, which can differ from folderPath when the
        /// name forms part of the path.
        /// </summary>
        string RenameFolder(string folderPath, DvText name);
    }
}
