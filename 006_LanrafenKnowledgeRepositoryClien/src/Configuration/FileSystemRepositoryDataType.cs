/*
 * Holds the same attributes and derived values as FileSystemRepositoryData, but as a name/type
 * element, so it can sit in the repository-provider collections of the factory section and of
 * repository groups. The AssemblerAttribute ties it to FileSystemRepositoryDataTypeAssembler,
 * which turns an instance into a FileSystemRepository. ConvertData copies the mapped values into a
 * new FileSystemRepositoryData of the same name. The attribute names here are string literals,
 * separate from the constants in FileSystemRepositoryData; changing one does not change the other.
 */
using System.ComponentModel;
using System.Configuration;
using System.IO;

using Lanrafen.KnowledgeRepositoryClient.DirectoryHelper.FileDirectoryPath;

using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace Lanrafen.KnowledgeRepositoryClient.Configuration
{
    /// <summary>
    /// Represents the configuration data for a <see cref="FileSystemRepository"/> instance
    /// </summary>
    [AssemblerAttribute(typeof(FileSystemRepositoryDataTypeAssembler))]
    public class FileSystemRepositoryDataType : KnowledgeRepositoryDataType
    {
        /// <summary>
        /// Creates a new <see cref="FileSystemRepositoryDataType"/> instance.
        /// </summary>
        public FileSystemRepositoryDataType()
        {
        }

        /// <summary>
        /// Creates a new <see cref="FileSystemRepositoryDataType"/> instance.
        /// </summary>
        /// <param name="name">The name of the <see cref="FileSystemRepository"/></param>
        /// <param name="type">The type of object storing the configuration.</param>
        public FileSystemRepositoryDataType(string name, System.Type type)
            : base(name, type)
        {
        }


        #region Properties
      
        /// <summary>
        /// Path and the three other required attributes must be present, or the configuration
        /// system rejects the element when it is loaded.
        /// </summary>
        [ConfigurationProperty("path", IsRequired = true)]
        public string Path
        {
            get
            {
                // The as cast yields null when the attribute has not been set.
                return this["path"] as string;
            }
            set
            {
                this["path"] = value;
            }
        }

        [ConfigurationProperty("fileExtension", IsRequired = true)]
        public string FileExtension
        {
            get
            {
                return this["fileExtension"] as string;
            }

            set
            {
                this["fileExtension"] = value;
            }
        }

        [ConfigurationProperty("fileMetaDataBuilder", IsRequired = true)]
        public string FileMetaDataBuilder
        {
            get
            {
                return this["fileMetaDataBuilder"] as string;
            }

            set
            {
                this["fileMetaDataBuilder"] = value;
            }
        }
        
        [ConfigurationProperty("cacheManager", IsRequired = true)]
        public string CacheManager
        {
            get
            {
                return this["cacheManager"] as string;
            }

            set
            {
                this["cacheManager"] = value;
            }
        }

        /// <summary>
        /// The default of true applies when the attribute is omitted, so the bool unboxing below
        /// has a value to cast.
        /// </summary>
        [ConfigurationProperty("monitorDirectory", IsRequired = false, DefaultValue = true)]
        public bool MonitorDirectory
        {
            get { return (bool) this["monitorDirectory"]; }
            set { this["monitorDirectory"] = value; }
        }

        [ConfigurationProperty("includeSubDirectories", IsRequired = false, DefaultValue = true)]
        public bool IncludeSubDirectories
        {
            get { return (bool)this["includeSubDirectories"]; }
            set { this["includeSubDirectories"] = value; }
        }

        /// <summary>
        /// The default is 2 when the attribute is absent; the (int) cast relies on that default.
        /// </summary>
        [ConfigurationProperty("fileReadDelay", IsRequired = false, DefaultValue = 2)]
        public int FileReadDelay
        {
            get { return (int)this["fileReadDelay"]; }
            set { this["fileReadDelay"] = value; }
        }
        #endregion

        #region other properties
        [Browsable(false)]
        public string AbsolutePath
        {
            get
            {
                string configuredPath = this.Path; 
                // Null, empty and rooted paths are returned as they are; only relative paths go on
                // to validation and resolution.
                if (string.IsNullOrEmpty(configuredPath) || System.IO.Path.IsPathRooted (configuredPath))
                {
                    return configuredPath;
                }

                // relative to the directory of the calling process
                string errMsg;
                // An invalid relative path throws ArgumentException that carries the helper's
                // error text.
                if (!PathHelper.IsValidRelativePath(configuredPath, out errMsg))
                {
                    throw new System.ArgumentException(string.Format("Invalid path, {0}. {1}", configuredPath, errMsg));
                }
                FilePathRelative crepositoryPath = new FilePathRelative(configuredPath);
                // The path is resolved from the application domain's base directory, not from the
                // current working directory.
                DirectoryPathAbsolute baseDirectory = new DirectoryPathAbsolute(System.AppDomain.CurrentDomain.BaseDirectory);
                // If the relative path cannot be combined with the base directory, the getter
                // throws instead of calling GetAbsolutePathFrom.
                if (!crepositoryPath.CanGetAbsolutePathFrom(baseDirectory))
                {
                    throw new System.ArgumentException("Invaild Path, " + configuredPath);
                }

                FilePathAbsolute absolutePath = crepositoryPath.GetAbsolutePathFrom(baseDirectory);
                return absolutePath.Path;
            }
        }

        [Browsable(false)]
        public string FilePattern
        {
            get
            {
                // For example, FileExtension "txt" gives "*.txt".
                return "*." + FileExtension;
            }
        }

        /// <summary>
        /// Returning false keeps the indexer setters usable after the element has been loaded.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }
        #endregion

        #region Convert functions
        /// <summary>
        /// Produces the element type consumed by FileSystemRepositoryData-based code, keeping the
        /// same name and every mapped value.
        /// </summary>
        internal FileSystemRepositoryData ConvertData()
        {
            // The object initializer runs the setters on the new element after the name
            // constructor. AbsolutePath and FilePattern need no copying, because they are computed
            // from Path and FileExtension.
            FileSystemRepositoryData data = new FileSystemRepositoryData(this.Name)
                                                {
                                                    Path = this.Path,
                                                    FileExtension = this.FileExtension,
                                                    FileMetaDataBuilder = this.FileMetaDataBuilder,
                                                    CacheManager = this.CacheManager,
                                                    MonitorDirectory = this.MonitorDirectory,
                                                    IncludeSubDirectories = this.IncludeSubDirectories,
                                                    FileReadDelay = this.FileReadDelay
                                                };
            return data;

        }
        #endregion
    }
}
