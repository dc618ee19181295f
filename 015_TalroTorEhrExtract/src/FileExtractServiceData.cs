/*
 * Configuration element for the file provider: it adds the fileDropPath attribute and sends
 * construction to FileExtractServiceAssembler. The constructor fixes the element's name and type
 * to the file service.
 */
using System.Configuration;
using System.Xml.Serialization;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ObjectBuilder;
using TalroTor.OpenEhrV1.Extract.Common;

namespace TalroTor.EhrExtract
{
    [AssemblerAttribute(typeof(FileExtractServiceAssembler))]
    public class FileExtractServiceData : ExtractServiceData
    {
        private const string fileDropPathProperty = "fileDropPath";

        public FileExtractServiceData()
            : base("FileExtractService", typeof(FileExtractService))
        {
        }
        [ConfigurationProperty(fileDropPathProperty, IsRequired = true)]
        public string FileDropPath
        {
            // An empty value is accepted here and makes the assembler use the application base
            // directory.
            get { return (string)base[fileDropPathProperty]; }
            set { base[fileDropPathProperty] = value; }
        }
    }
}
