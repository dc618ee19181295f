using System.Collections.Generic;
using System.Xml;
using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Terminology;

namespace TalroTor.Terminology
{
    /// <summary>
    /// One terminology read from its XML element: the codes of each group and the rubric of each
    /// code. The rubrics are in the terminology's language; asked for another language, the same
    /// rubrics are given.
    /// </summary>
    public class XmlTerminologyAccess : ITerminologyAccess
    {
        private readonly string id;
        private readonly Dictionary<string, IList<CodePhrase>> groups = new Dictionary<string, IList<CodePhrase>>();
        private readonly Dictionary<string, string> rubrics = new Dictionary<string, string>();

        public XmlTerminologyAccess(XmlElement terminology)
        {
            this.id = terminology.GetAttribute("name");
            foreach (XmlElement group in terminology.SelectNodes("group"))
            {
                List<CodePhrase> codes = new List<CodePhrase>();
                foreach (XmlElement concept in group.SelectNodes("concept"))
                {
                    string code = concept.GetAttribute("id");
                    codes.Add(new CodePhrase(code, this.id));
                    this.rubrics[code] = concept.GetAttribute("rubric");
                }
                this.groups.Add(group.GetAttribute("name"), codes.AsReadOnly());
            }
        }

        public string Id
        {
            get { return this.id; }
        }

        public IList<CodePhrase> CodesForGroupId(string groupId)
        {
            Check.Require(this.groups.ContainsKey(groupId), "unknown group: " + groupId);
            return this.groups[groupId];
        }

        public string RubricForCode(string code, string language)
        {
            Check.Require(this.rubrics.ContainsKey(code), "unknown code: " + code);
            return this.rubrics[code];
        }
    }
}
