// Stand-in terminology server: the SOAP 1.1 endpoint (document/literal, wrapped, as the
// OTSWebService proxy sends it). Each request names its operation by the body's element and is
// answered in that element's namespace; term lists go back as a DataSet with a "Terms" table.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace OtsServer
{
    class SoapEndpoint
    {
        const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        // the bits of the paged operations' termFilter byte
        const byte FullySpecifiedNames = 0x1;
        const byte PreferredTerms = 0x2;
        const byte OtherSynonyms = 0x4;

        readonly TerminologyStore store;
        readonly HttpListener listener = new HttpListener();

        public SoapEndpoint(TerminologyStore store, int port)
        {
            this.store = store;
            Prefix = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Prefix);
        }

        public string Prefix { get; private set; }

        public void Start()
        {
            listener.Start();
        }

        /// <summary>Answers requests one after another for as long as the program runs.</summary>
        public void Serve()
        {
            while (true)
                Answer(listener.GetContext());
        }

        void Answer(HttpListenerContext context)
        {
            byte[] body;
            try
            {
                XElement request;
                using (Stream input = context.Request.InputStream)
                    request = XDocument.Load(input).Root.Element(XName.Get("Body", SoapNamespace)).Elements().First();
                body = Envelope(w => Respond(request, w));
                context.Response.StatusCode = 200;
            }
            catch (Exception e)
            {
                string message = e is OtsException ? "OTSException ---> " + e.Message : e.ToString();
                body = Envelope(w =>
                {
                    w.WriteStartElement("soap", "Fault", SoapNamespace);
                    w.WriteElementString("faultcode", "soap:Server");
                    w.WriteElementString("faultstring", message);
                    w.WriteEndElement();
                });
                context.Response.StatusCode = 500;
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        static byte[] Envelope(Action<XmlWriter> writeBody)
        {
            MemoryStream stream = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartElement("soap", "Envelope", SoapNamespace);
                w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                w.WriteStartElement("soap", "Body", SoapNamespace);
                writeBody(w);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return stream.ToArray();
        }

        void Respond(XElement request, XmlWriter w)
        {
            string operation = request.Name.LocalName;
            string ns = request.Name.NamespaceName;
            Func<string, string> arg = name => (string)request.Elements().FirstOrDefault(e => e.Name.LocalName == name);

            w.WriteStartElement(operation + "Response", ns);
            if (operation == "GetTerminologies")
            {
                w.WriteStartElement("GetTerminologiesResult", ns);
                foreach (string name in store.Terminologies.Keys)
                    w.WriteElementString("string", ns, name);
                w.WriteEndElement();
                w.WriteElementString("defaultTerminology", ns, store.DefaultTerminology);
            }
            else
            {
                bool paged = operation.EndsWith("Paged");
                List<Term> terms = Terms(paged ? operation.Substring(0, operation.Length - "Paged".Length) : operation, arg)
                    .OrderBy(t => t.Text, StringComparer.OrdinalIgnoreCase).ToList();
                int total = terms.Count;
                if (paged)
                {
                    byte filter = byte.Parse(arg("termFilter"));
                    terms = terms.Where(t => (filter & Kind(t)) != 0).ToList();
                    total = terms.Count;
                    terms = terms.Skip(int.Parse(arg("firstRowNum"))).Take(int.Parse(arg("numRows"))).ToList();
                }
                DataSet dataSet = TermsDataSet(terms);
                w.WriteStartElement(operation + "Result", ns);
                dataSet.WriteXmlSchema(w);
                dataSet.WriteXml(w, XmlWriteMode.DiffGram);
                w.WriteEndElement();
                if (paged)
                    w.WriteElementString("totalRows", ns, total.ToString());
            }
            w.WriteEndElement();
        }

        static byte Kind(Term term)
        {
            if (term.FullySpecified)
                return FullySpecifiedNames;
            return term.Preferred ? PreferredTerms : OtherSynonyms;
        }

        /// <summary>The terms an operation (its unpaged name) answers with, before any paging.</summary>
        IEnumerable<Term> Terms(string operation, Func<string, string> arg)
        {
            Terminology terminology = store.Get(arg("terminologyName"));
            terminology.CheckLanguage(arg("language"));
            string searchString = arg("searchString");

            switch (operation)
            {
                case "TerminologyBrowserOpen":
                    return TermsOf(terminology.Roots);
                case "TerminologyBrowserGoDown":
                    return TermsOf(terminology.Concept(NodeId(arg)).Children);
                case "TerminologyBrowserGoUp":
                    return TermsOf(Parent(terminology.Concept(NodeId(arg))));
                case "TerminologyBrowserTextSearch":
                    return Matching(TermsOf(terminology.AllConcepts), searchString);
            }

            List<Concept> roots = terminology.Query(arg("queryName"));
            switch (operation)
            {
                case "OpenQuery":
                    return TermsOf(roots);
                case "QueryGoDown":
                    return TermsOf(InQuery(terminology.Concept(NodeId(arg)), roots).Children);
                case "QueryGoUp":
                    Concept concept = InQuery(terminology.Concept(NodeId(arg)), roots);
                    return roots.Contains(concept) ? Enumerable.Empty<Term>() : TermsOf(Parent(concept));
                case "TextSearch":
                    return Matching(TermsOf(terminology.AllConcepts.Where(c => c.IsWithin(roots))), searchString);
                case "TermSearch":
                    return TermsOf(terminology.AllConcepts.Where(c => c.IsWithin(roots))).Where(t => t.Id == arg("termId"));
            }
            throw new OtsException("Operation not supported: " + operation);
        }

        static string NodeId(Func<string, string> arg)
        {
            // the node reference's one member, Id, is the whole text of its element
            return arg("queryNodeId");
        }

        static Concept InQuery(Concept concept, List<Concept> roots)
        {
            if (!concept.IsWithin(roots))
                throw new OtsException("Concept not in query: " + concept.Id);
            return concept;
        }

        static IEnumerable<Concept> Parent(Concept concept)
        {
            return concept.Parent == null ? Enumerable.Empty<Concept>() : new[] { concept.Parent };
        }

        static IEnumerable<Term> TermsOf(IEnumerable<Concept> concepts)
        {
            return concepts.SelectMany(c => c.Terms);
        }

        static IEnumerable<Term> Matching(IEnumerable<Term> terms, string searchString)
        {
            return terms.Where(t => t.Text.IndexOf(searchString ?? "", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        static DataSet TermsDataSet(IEnumerable<Term> terms)
        {
            DataSet dataSet = new DataSet("TermsDataSet");
            DataTable table = dataSet.Tables.Add("Terms");
            table.Columns.Add("TermId", typeof(string));
            table.Columns.Add("TermText", typeof(string));
            table.Columns.Add("ReferenceId", typeof(string));
            table.Columns.Add("HasChildren", typeof(bool));
            table.Columns.Add("CanSelect", typeof(bool));
            table.Columns.Add("PreferredTerm", typeof(bool));
            table.Columns.Add("FullySpecifiedName", typeof(bool));
            foreach (Term t in terms)
                table.Rows.Add(t.Id, t.Text, t.Concept.Id, t.Concept.Children.Count > 0, t.Concept.Selectable, t.Preferred, t.FullySpecified);
            dataSet.AcceptChanges();
            return dataSet;
        }
    }
}
