using System.Collections.Generic;
using System.Xml;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// What the template says about the node at one template path: its name, occurrences, default
    /// value and rule constraints (the template's constraint elements as XML), the names of clones
    /// to make of it, or the archetype or embedded template root that fills a slot there.
    /// </summary>
    public class TemplateConstraintsDictionaryItem
    {
        private readonly List<XmlNode> ruleConstraintList = new List<XmlNode>();
        private readonly List<string> cloneList = new List<string>();

        public string Name { get; set; }

        public string Minimum { get; set; }

        public string Maximum { get; set; }

        public string DefaultValue { get; set; }

        public DATA_VALUE DefaultValueObj { get; set; }

        public List<XmlNode> RuleConstraintList
        {
            get { return ruleConstraintList; }
        }

        public List<string> CloneList
        {
            get { return cloneList; }
        }

        public C_ARCHETYPE_ROOT ArchetypeRoot { get; set; }

        public C_ARCHETYPE_ROOT TemplateRoot { get; set; }
    }
}
