using System.Xml;
using DesignByContract;
using TalroTor.OpenEhrV1.Support.Terminology;

namespace TalroTor.Terminology
{
    /// <summary>
    /// A terminology service over one terminology held in an XML file of the openEHR terminology
    /// form: a "terminology" element named by its "name" attribute, holding "group" elements of
    /// "concept" elements with "id" and "rubric".
    /// </summary>
    public class XmlTerminologyService : ITerminologyServiceProvider
    {
        private readonly XmlTerminologyAccess terminology;

        public XmlTerminologyService(string fileName)
        {
            Check.Require(!string.IsNullOrEmpty(fileName), "fileName must not be null or empty");
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            this.terminology = new XmlTerminologyAccess(document.DocumentElement);
        }

        public ITerminologyAccess Terminology(string name)
        {
            Check.Require(name == this.terminology.Id, "unknown terminology: " + name);
            return this.terminology;
        }
    }
}
