using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.Directory
{
    /// <summary>
    /// openEHR FOLDER: a node of the EHR directory, holding sub-folders and references to the
    /// versioned objects filed in it.
    /// </summary>
    public class Folder : Locatable
    {
        private Support.Assumed.List<Folder> folders;
        private Support.Assumed.List<ObjectRef> items;

        public Folder()
        {
        }

        /// <summary>
        /// Null when the folder has no sub-folders.
        /// </summary>
        public Support.Assumed.List<Folder> Folders
        {
            get { return folders; }
            set { folders = value; }
        }

        /// <summary>
        /// Null when nothing is filed in the folder.
        /// </summary>
        public Support.Assumed.List<ObjectRef> Items
        {
            get { return items; }
            set { items = value; }
        }
    }
}
