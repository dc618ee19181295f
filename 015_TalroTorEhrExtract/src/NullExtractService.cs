/*
 * Provider that sends nothing. It serializes the extract into an in-memory string with the file
 * provider's cached serializer and then drops the result, so a serialization error is the only
 * thing a caller can see. Both overloads behave the same way, and any context is ignored.
 */
using System;
using System.Xml.Serialization;
using DesignByContract;
using System.IO;
using TalroTor.OpenEhrV1.Extract.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Text;

namespace TalroTor.EhrExtract
{
    [ConfigurationElementTypeAttribute(typeof(ExtractServiceData))]
    public class NullExtractService : IExtractService
    {
        public void SendExtract(TalroTor.OpenEhrV1.Extract.Common.Extract extract)
        {
            XmlSerializer xmlSerializer = FileExtractService.GetSerializer(extract.GetType());
            StringBuilder stringBuilder = new StringBuilder();
            TextWriter stringWriter = new StringWriter(stringBuilder);
            xmlSerializer.Serialize(stringWriter, extract);
        }

        void IExtractService.SendExtract(Extract extract, ExtractContext context)
        {
            this.SendExtract(extract);
        }
    }
}
