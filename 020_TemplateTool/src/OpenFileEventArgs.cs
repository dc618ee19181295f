using System;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;

namespace TemplateTool
{
    /// <summary>
    /// Defines the openFile EventArgs
    /// </summary>
    public class OpenFileEventArgs : EventArgs
    {
        /// <summary>
        /// Determines the filetype to open
        /// </summary>
        private FileType _fileType;

        /// <summary>
        /// Determines the id to load from
        /// </summary>
        private IRepositoryResource _repositoryID;

        /// <summary>
        /// Determines the filepath as id (can be URL as well, depends on the IdProvider Implementation
        /// </summary>
        private string filePath;

        /// <summary>
        /// Every member starts unset. The handler raising the event fills in the type, id or path.
        /// </summary>
        public OpenFileEventArgs()
        {

        }

        /// <summary>
        /// Gets or sets type of the file to open.
        /// <seealso cref="TemplateTool.FileType"/>
        /// </summary>
        /// <value>The type of the file to open.</value>
        public FileType FileTypeToOpen
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        /// <summary>
        /// Gets or sets the file identifier, this is the repository identifier.
        /// <seealso cref="Ocean.KnowledgeTools.ArchetypeBuilder.IRepositoryResource"/>
        /// </summary>
        /// <value>The file id.</value>
        public IRepositoryResource FileId
        {
            get { return _repositoryID; }
            set { _repositoryID = value; }
        }

        /// <summary>
        /// Gets or sets the filepath. Can also return the file id.
        /// </summary>
        /// <value>The filepath.</value>
        public string FilePath
        {
            // An explicitly set path takes precedence, including an empty string, because only
            // null triggers the fallback to the resource id's Path. With neither set, this returns
            // string.Empty.
            get
            {
                if (filePath == null)
                {
                    if (_repositoryID != null)
                    {
                        if (_repositoryID.Path != string.Empty)
                        {
                            return _repositoryID.Path;
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                return filePath;
            }
            // Setting null restores the fallback to FileId.Path.
            set { filePath = value; }
        }
    }
}
