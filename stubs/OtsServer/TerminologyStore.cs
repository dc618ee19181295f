// Stand-in terminology server: the terminologies it answers from, read from its terminology file.
// Concepts nest in the file as in their hierarchy; each has its terms (a fully specified name, a
// preferred term and synonyms). A query names the concepts whose subtrees it covers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace OtsServer
{
    class OtsException : Exception
    {
        public OtsException(string message) : base(message) { }
    }

    class Term
    {
        public string Id;
        public string Text;
        public bool Preferred;
        public bool FullySpecified;
        public Concept Concept;
    }

    class Concept
    {
        public string Id;
        public bool Selectable;
        public Concept Parent;
        public readonly List<Concept> Children = new List<Concept>();
        public readonly List<Term> Terms = new List<Term>();

        public bool IsWithin(IEnumerable<Concept> roots)
        {
            for (Concept c = this; c != null; c = c.Parent)
                if (roots.Contains(c))
                    return true;
            return false;
        }
    }

    class Terminology
    {
        public string Name;
        public string Language;
        public readonly List<Concept> Roots = new List<Concept>();
        public readonly Dictionary<string, Concept> Concepts = new Dictionary<string, Concept>();
        public readonly Dictionary<string, List<Concept>> Queries = new Dictionary<string, List<Concept>>();

        public void CheckLanguage(string language)
        {
            if (!string.IsNullOrEmpty(language) && language != Language)
                throw new OtsException("Language not available: " + language);
        }

        public Concept Concept(string id)
        {
            Concept concept;
            if (id == null || !Concepts.TryGetValue(id, out concept))
                throw new OtsException("Concept not found: " + id);
            return concept;
        }

        public List<Concept> Query(string name)
        {
            List<Concept> roots;
            if (name == null || !Queries.TryGetValue(name, out roots))
                throw new OtsException("Query not registered.");
            return roots;
        }

        public IEnumerable<Concept> AllConcepts
        {
            get { return Concepts.Values; }
        }
    }

    class TerminologyStore
    {
        public string DefaultTerminology;
        public readonly Dictionary<string, Terminology> Terminologies = new Dictionary<string, Terminology>();

        public Terminology Get(string name)
        {
            Terminology terminology;
            if (name == null || !Terminologies.TryGetValue(name, out terminology))
                throw new OtsException("Terminology not found: " + name);
            return terminology;
        }

        public static TerminologyStore Load(string file)
        {
            XElement root = XDocument.Load(file).Root;
            TerminologyStore store = new TerminologyStore();
            store.DefaultTerminology = (string)root.Attribute("default");
            foreach (XElement t in root.Elements("terminology"))
            {
                Terminology terminology = new Terminology();
                terminology.Name = (string)t.Attribute("name");
                terminology.Language = (string)t.Attribute("language");
                foreach (XElement c in t.Elements("concept"))
                    terminology.Roots.Add(ReadConcept(c, null, terminology));
                foreach (XElement q in t.Elements("query"))
                    terminology.Queries.Add((string)q.Attribute("name"),
                        ((string)q.Attribute("roots")).Split(' ').Select(terminology.Concept).ToList());
                store.Terminologies.Add(terminology.Name, terminology);
            }
            return store;
        }

        static Concept ReadConcept(XElement element, Concept parent, Terminology terminology)
        {
            Concept concept = new Concept();
            concept.Id = (string)element.Attribute("id");
            concept.Selectable = (bool?)element.Attribute("selectable") ?? true;
            concept.Parent = parent;
            foreach (XElement t in element.Elements("term"))
            {
                Term term = new Term();
                term.Id = (string)t.Attribute("id");
                term.Text = t.Value;
                term.Preferred = (bool?)t.Attribute("preferred") ?? false;
                term.FullySpecified = (bool?)t.Attribute("fsn") ?? false;
                term.Concept = concept;
                concept.Terms.Add(term);
            }
            terminology.Concepts.Add(concept.Id, concept);
            foreach (XElement c in element.Elements("concept"))
                concept.Children.Add(ReadConcept(c, concept, terminology));
            return concept;
        }
    }
}
