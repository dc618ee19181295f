// Stand-in for the EHR server that 014's EhrServiceProxy calls: answers its SOAP operations on
// 127.0.0.1 from an in-memory store. Usage: mono EhrServer.exe [port]
using System;
using System.Configuration;
using System.Threading;

namespace EhrServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["port"]);
            string systemId = ConfigurationManager.AppSettings["systemId"] ?? "ehrserver.local";

            SoapHost host = new SoapHost(new EhrService(systemId), port);
            host.Start();
            Console.WriteLine("EHR server listening on " + host.Prefix);
            Console.Out.Flush();
            host.Serve();
        }
    }
}
