// Stand-in EHR server: the SOAP 1.1 endpoint. Each operation is read and written with the same
// XML mapping that 014's EhrServiceProxy uses for it (document/literal, wrapped), built from the
// proxy's own method signatures, and answered by the EhrService method of the same name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace EhrServer
{
    class SoapHost
    {
        const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        class Operation
        {
            public MethodInfo Handler;
            public XmlSerializer Request;
            public XmlSerializer Response;
        }

        readonly object service;
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Operation> operations = new Dictionary<string, Operation>();

        public SoapHost(object service, int port)
        {
            this.service = service;
            Prefix = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Prefix);

            Type proxyType = typeof(TalroTor.EhrBank.IOpenEhrServer).Assembly.GetType("TalroTor.EhrBank.WsClient.EhrServiceProxy", true);
            // Types without a namespace of their own are in the binding's namespace, as the proxy
            // writes them.
            WebServiceBindingAttribute binding = (WebServiceBindingAttribute)Attribute.GetCustomAttribute(proxyType, typeof(WebServiceBindingAttribute));
            XmlReflectionImporter importer = new XmlReflectionImporter(binding.Namespace);
            importer.IncludeTypes(proxyType);
            foreach (MethodInfo method in proxyType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                SoapDocumentMethodAttribute soap = (SoapDocumentMethodAttribute)Attribute.GetCustomAttribute(method, typeof(SoapDocumentMethodAttribute));
                MethodInfo handler = service.GetType().GetMethod(method.Name);
                if (soap == null || handler == null)
                    continue;

                List<XmlReflectionMember> inMembers = new List<XmlReflectionMember>();
                foreach (ParameterInfo parameter in method.GetParameters())
                {
                    XmlReflectionMember member = new XmlReflectionMember();
                    member.MemberName = parameter.Name;
                    member.MemberType = parameter.ParameterType;
                    member.XmlAttributes = new XmlAttributes(parameter);
                    inMembers.Add(member);
                }
                List<XmlReflectionMember> outMembers = new List<XmlReflectionMember>();
                if (method.ReturnType != typeof(void))
                {
                    XmlReflectionMember result = new XmlReflectionMember();
                    result.MemberName = method.Name + "Result";
                    result.MemberType = method.ReturnType;
                    result.IsReturnValue = true;
                    result.XmlAttributes = new XmlAttributes(method.ReturnTypeCustomAttributes);
                    outMembers.Add(result);
                }
                XmlMembersMapping request = importer.ImportMembersMapping(method.Name, soap.RequestNamespace, inMembers.ToArray(), true);
                XmlMembersMapping response = importer.ImportMembersMapping(method.Name + "Response", soap.ResponseNamespace, outMembers.ToArray(), true);
                XmlSerializer[] serializers = XmlSerializer.FromMappings(new XmlMapping[] { request, response });

                Operation operation = new Operation();
                operation.Handler = handler;
                operation.Request = serializers[0];
                operation.Response = serializers[1];
                operations.Add(method.Name, operation);
            }
        }

        public string Prefix { get; private set; }

        public void Start()
        {
            listener.Start();
        }

        /// <summary>
        /// Answers requests one at a time, until the process ends.
        /// </summary>
        public void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        void Answer(HttpListenerContext context)
        {
            Operation operation = null;
            MemoryStream body;
            int status = 200;
            try
            {
                XmlReader reader = XmlReader.Create(context.Request.InputStream);
                reader.MoveToContent();
                reader.ReadStartElement("Envelope", SoapNamespace);
                reader.MoveToContent();
                // Any SOAP Header is skipped unread, including one marked mustUnderstand; a SOAP
                // 1.1 server that does not understand such a header answers with a MustUnderstand
                // fault instead of running the operation.
                if (reader.LocalName == "Header" && reader.NamespaceURI == SoapNamespace)
                {
                    reader.Skip();
                    reader.MoveToContent();
                }
                reader.ReadStartElement("Body", SoapNamespace);
                reader.MoveToContent();
                if (!operations.TryGetValue(reader.LocalName, out operation))
                    throw new NotSupportedException("The EHR server has no operation " + reader.LocalName + ".");
                object[] arguments = (object[])operation.Request.Deserialize(reader);
                object result = operation.Handler.Invoke(service, arguments);
                object[] results = operation.Handler.ReturnType == typeof(void) ? new object[0] : new object[] { result };
                body = Envelope(writer => operation.Response.Serialize(writer, results));
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.Error.WriteLine((operation == null ? "" : operation.Handler.Name + ": ") + cause);
                status = 500;
                body = Envelope(writer =>
                {
                    writer.WriteStartElement("soap", "Fault", SoapNamespace);
                    writer.WriteElementString("faultcode", "soap:Client");
                    writer.WriteElementString("faultstring", cause.Message);
                    writer.WriteEndElement();
                });
            }

            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            body.WriteTo(context.Response.OutputStream);
        }

        static MemoryStream Envelope(Action<XmlWriter> writeBody)
        {
            MemoryStream body = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            using (XmlWriter writer = XmlWriter.Create(body, settings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("soap", "Envelope", SoapNamespace);
                writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                writer.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
                writer.WriteStartElement("soap", "Body", SoapNamespace);
                writeBody(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            return body;
        }
    }
}
