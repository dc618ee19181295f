// Stand-in for the terminology web service that 009's OTSWebService proxy calls: answers its SOAP
// operations on 127.0.0.1 from the terminology file it ships. Usage: mono OtsServer.exe [port]
using System;
using System.Configuration;
using System.IO;

namespace OtsServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["port"]);
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["terminologyFile"]);

            SoapEndpoint endpoint = new SoapEndpoint(TerminologyStore.Load(file), port);
            endpoint.Start();
            Console.WriteLine("Terminology server listening on " + endpoint.Prefix);
            Console.Out.Flush();
            endpoint.Serve();
        }
    }
}
