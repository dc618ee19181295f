/*
 * Maps one named configuration element's attributes to typed properties and derives a rooted
 * directory path and a file search pattern from them. The attributes are the path, file extension,
 * metadata builder type name and cache manager name, plus optional monitoring flags and a read
 * delay. Each mapped property reads and writes through the base element's indexer, keyed by the
 * same constant that names the attribute in its ConfigurationProperty. AbsolutePath leaves rooted
 * paths alone, resolves relative ones against the application domain's base directory, and throws
 * ArgumentException when the path helpers reject them. FileSystemRepositoryDataType.ConvertData
 * builds instances of this type.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using Lanrafen.KnowledgeRepositoryClient.DirectoryHelper.FileDirectoryPath;

namespace Lanrafen.KnowledgeRepositoryClient.Configuration
{
    public class FileSystemRepositoryData : Microsoft.Practices.EnterpriseLibrary.Common.Configuration.NamedConfigurationElement
    {
        /// <summary>
        /// These defaults are constants because attribute arguments must be compile-time constants.
        /// </summary>
        internal const bool DefaultMonitorDirectoryPropertyValue = true;
        internal const bool DefaultIncludeSubDirectoriesValue = true;

        /// <summary>
        /// These strings are the attribute names read from the configuration file; renaming one
        /// makes existing files stop matching.
        /// </summary>
        internal const string PathProperty = "path";
        internal const string FileExtensionProperty = "fileExtension";
        internal const string FileMetaDataBuilderProperty = "fileMetaDataBuilder";
        internal const string CacheManagerProperty = "cacheManager";
        internal const string OutputAdapterProperty = "outputAdapter";
        internal const string MonitorDirectoryProperty = "monitorDirectory";
        internal const string IncludeSubDirectoriesProperty = "includeSubDirectories";
        internal const string FileReadDelayProperty = "fileReadDelay";

        /// <summary>
        /// The parameterless constructor lets the element be created while a configuration section
        /// is being read.
        /// </summary>
        public FileSystemRepositoryData()
        {
        }
        /// <summary>
        /// ConvertData uses this constructor to set the element's name before copying the other
        /// values.
        /// </summary>
        public FileSystemRepositoryData(string name )  : base(name)
        {
        }

        #region mapped properties
        [ConfigurationProperty(PathProperty, IsRequired = true)]
        public string Path
        {
            // The as cast yields null when the attribute is not set.
            get { return this[PathProperty] as string; }
            set { this[PathProperty] = value; }
        }

        [ConfigurationProperty(FileExtensionProperty, IsRequired = true)]
        public string FileExtension
        {
            get { return this[FileExtensionProperty] as string; }
            set { this[FileExtensionProperty] = value; }
        }

        [ConfigurationProperty(FileMetaDataBuilderProperty, IsRequired = true)]
        public string FileMetaDataBuilder
        {
            get { return this[FileMetaDataBuilderProperty] as string; }
            set { this[FileMetaDataBuilderProperty] = value; }
        }
        
        [ConfigurationProperty(CacheManagerProperty, IsRequired = true)]
        public string CacheManager
        {
            get { return this[CacheManagerProperty] as string; }
            set { this[CacheManagerProperty] = value; }
        }

        [ConfigurationProperty(MonitorDirectoryProperty, IsRequired = false, DefaultValue = DefaultMonitorDirectoryPropertyValue)]
        public bool MonitorDirectory
        {
            // The unboxing cast does not fail for a missing attribute, because DefaultValue
            // supplies true.
            get { return (bool)this[MonitorDirectoryProperty]; }
            set { this[MonitorDirectoryProperty] = value; }
        }

        [ConfigurationProperty(IncludeSubDirectoriesProperty, IsRequired = false, DefaultValue = DefaultIncludeSubDirectoriesValue)]
        public bool IncludeSubDirectories
        {
            get { return (bool)this[IncludeSubDirectoriesProperty]; }
            set { this[IncludeSubDirectoriesProperty] = value; }
        }

        /// <summary>
        /// When the attribute is absent the value is 2; the unit is decided by whatever consumes
        /// it.
        /// </summary>
        [ConfigurationProperty(FileReadDelayProperty, IsRequired = false, DefaultValue = 2)]
        public int FileReadDelay
        {
            get { return (int)this[FileReadDelayProperty]; }
            set { this[FileReadDelayProperty] = value; }
        }
        #endregion

        #region other properties
        [Browsable(false)]
        public string AbsolutePath
        {
            get
            {
                string configuredPath = this.Path; 
                // Null, empty and rooted paths come back unchanged, so a rooted path such as
                // C:\Repo is never re-resolved.
                if (String.IsNullOrEmpty(configuredPath) || System.IO.Path.IsPathRooted (configuredPath))
                {
                    return configuredPath;
                }

                // relative to the directory of the calling process
                string errMsg;
                // The helper's validation runs before any path object is built, and its message is
                // carried into the exception text.
                if (!PathHelper.IsValidRelativePath(configuredPath, out errMsg))
                {
                    throw new ArgumentException(string.Format("Invalid path, {0}. {1}", configuredPath, errMsg));
                }
                FilePathRelative crepositoryPath = new FilePathRelative(configuredPath);
                // Relative paths resolve against the application domain's base directory, not the
                // process's current working directory.
                DirectoryPathAbsolute baseDirectory = new DirectoryPathAbsolute(AppDomain.CurrentDomain.BaseDirectory);
                // The check comes before GetAbsolutePathFrom so that an unresolvable path raises
                // ArgumentException.
                if (!crepositoryPath.CanGetAbsolutePathFrom(baseDirectory))
                {
                    throw new ArgumentException("Invaild Path, " + configuredPath);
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
                // With FileExtension "xml" this gives "*.xml"; when the extension is null,
                // concatenation gives "*.".
                return "*." + FileExtension;
            }
        }

        /// <summary>
        /// Returning false lets the property setters write values, including on elements loaded
        /// from a file.
        /// </summary>
        public override bool IsReadOnly()
        {
            return false;
        }
        #endregion
    }
}
