/*
 * Writes each extract as an XML file into a drop folder. The assembler builds a FileExtractService
 * from a FileExtractServiceData element and falls back to the application base directory when the
 * configured path is empty. The constructor turns the path into an absolute Uri. SendExtract
 * serializes the extract with a cached serializer into a file named after the extract's uid, and
 * the context overload ignores its context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DesignByContract;
using TalroTor.OpenEhrV1.Extract.Common;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;

namespace TalroTor.EhrExtract
{
    public class FileExtractServiceAssembler : IAssembler<IExtractService, ExtractServiceData>
    {
        public IExtractService Assemble(IBuilderContext context, ExtractServiceData objectConfiguration,
            IConfigurationSource configurationSource, ConfigurationReflectionCache reflectionCache)
        {
            // This cast holds because the ConfigurationElementType attribute on FileExtractService
            // makes such entries FileExtractServiceData; an element of any unrelated class throws
            // InvalidCastException here.
            FileExtractServiceData fileExtractServiceConfiguration 
                = (FileExtractServiceData)objectConfiguration;
            if(String.IsNullOrEmpty(fileExtractServiceConfiguration.FileDropPath))
            {
                return new FileExtractService();
            }
            return new FileExtractService(fileExtractServiceConfiguration.FileDropPath);
        }
    }
    
    [ConfigurationElementTypeAttribute(typeof(FileExtractServiceData))]
    public class FileExtractService : IExtractService
    {
        private Uri fileDropUri;

        private static readonly Dictionary<Type, XmlSerializer> serializerCache = new Dictionary<Type, XmlSerializer>();

        /// <summary>
        /// Constructing an XmlSerializer with a custom root attribute generates a new assembly
        /// every time, and that assembly is not reclaimed, so one serializer per type is kept. The
        /// lock stops two threads from both adding the same type, which would make Add throw.
        /// </summary>
        internal static XmlSerializer GetSerializer(Type type)
        {
            lock (serializerCache)
            {
                XmlSerializer serializer;
                if (!serializerCache.TryGetValue(type, out serializer))
                {
                    // Whatever the runtime type is, the root element is named extract in the
                    // openEHR v1 namespace.
                    serializer = new XmlSerializer(type, new XmlAttributeOverrides(), new Type[] { }, new XmlRootAttribute("extract"), "http://schemas.openehr.org/v1");
                    serializerCache.Add(type, serializer);
                }
                return serializer;
            }
        }

        public FileExtractService()
            : this(AppDomain.CurrentDomain.BaseDirectory)
        {
        }

        public FileExtractService(string path)
        {
            Check.Require(!String.IsNullOrEmpty(path), "fileDropPath must not be null or empty");

            // A relative path resolves against the application base directory, for example "drop"
            // under "C:\app\" (or "C:\app") becomes "C:\app\drop".
            if (!Path.IsPathRooted(path))
            {
                // The trailing separator is needed because combining a relative path with a base
                // Uri that lacks one replaces the base's last segment.
                Uri baseUri = new Uri(AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
                fileDropUri = new Uri(baseUri, path);
            }
            else
            {
                fileDropUri = new Uri(path);
            }
        }

        public void SendExtract(TalroTor.OpenEhrV1.Extract.Common.Extract extract)
        {
            // FileMode.Create overwrites any earlier file with the same uid, and the drop folder
            // must already exist.
            string fileName = extract.Uid.Value + ".xml";
            using (FileStream stream = new FileStream(
                Path.Combine(fileDropUri.LocalPath, fileName),
                FileMode.Create))
            {
                XmlSerializer xmlSerializer = GetSerializer(extract.GetType());
                xmlSerializer.Serialize(stream, extract);
            }
        }

        void IExtractService.SendExtract(Extract extract, ExtractContext context)
        {
            this.SendExtract(extract);
        }
    }
}
