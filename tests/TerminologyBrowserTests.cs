/*
 * Runs integration tests of the browser's data retrievers against a terminology web service that
 * runs as a separate local process. xUnit creates the fixture once for the test class, and
 * disposes of it after the last test, which kills the process. The fixture picks a free loopback
 * port, starts the server under mono on that port, waits for its first output line and then
 * exposes the service URL. Each test points its own OTSWebService proxy at that URL and builds
 * retrievers by name through reflection. It then reads every row through a DataCache and compares
 * the TermText values in their order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using TalroTor.ComposEhr.WinControls;
using TalroTor.ComposEhr.WinControls.OTSServer;
using Xunit;

namespace TemplateTool.Tests
{
    /// <summary>Starts the terminology server stand-in for the tests and stops it after them.</summary>
    public sealed class OtsServerFixture : IDisposable
    {
        readonly Process server;

        public OtsServerFixture()
        {
            // Port 0 lets the operating system choose an unused port; the listener is stopped at
            // once so the server process can bind that port itself.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../stubs/OtsServer/bin/Debug/OtsServer.exe"));
            // The executable path is quoted so that a path containing spaces stays a single
            // argument, and the port follows it as the second argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + port);
            start.UseShellExecute = false;
            // Redirecting standard output is required for the readiness read below, which waits up
            // to 20 seconds for one line.
            start.RedirectStandardOutput = true;
            server = Process.Start(start);
            // it says so once it listens
            if (!server.StandardOutput.ReadLineAsync().Wait(20000))
                throw new TimeoutException("the terminology server did not start");
            Url = "http://127.0.0.1:" + port + "/OTS/OTSService.asmx";
        }

        public string Url { get; private set; }

        public void Dispose()
        {
            // The 5 second bounded wait keeps disposal from hanging if the process does not exit.
            server.Kill();
            server.WaitForExit(5000);
        }
    }

    public class TerminologyBrowserTests : IClassFixture<OtsServerFixture>
    {
        readonly OTSWebService ots = new OTSWebService();

        public TerminologyBrowserTests(OtsServerFixture fixture)
        {
            ots.Url = fixture.Url;
            // Ten seconds, in milliseconds, for each web service call.
            ots.Timeout = 10000;
        }

        // the retrievers are the browser's own (internal) classes; the term lists read them
        // through a DataCache as here
        DataRetriever Retriever(string name, params object[] args)
        {
            // Passing true makes a misspelled class name throw instead of returning null; the args
            // must match one of that class's constructors in order.
            Type type = typeof(DataRetriever).Assembly.GetType("TalroTor.ComposEhr.WinControls." + name, true);
            return (DataRetriever)Activator.CreateInstance(type, args);
        }

        static List<DataRow> Rows(DataRetriever retriever)
        {
            DataCache cache = new DataCache(retriever, 64);
            List<DataRow> rows = new List<DataRow>();
            // Reads indices 0 to RowCount minus 1 in order, so a retriever reporting zero rows
            // yields an empty list.
            for (int i = 0; i < retriever.RowCount; i++)
                rows.Add(cache.RetrieveRow(i));
            return rows;
        }

        static string[] Texts(List<DataRow> rows)
        {
            return rows.ConvertAll(r => (string)r["TermText"]).ToArray();
        }

        static OTSNodeRef Node(DataRow row)
        {
            OTSNodeRef node = new OTSNodeRef();
            // Only Id is set, taken from the row's ReferenceId, which is all the go-down and go-up
            // retrievers are handed here.
            node.Id = (string)row["ReferenceId"];
            return node;
        }

        [Fact]
        public void BrowserOpensTheTerminologyGoesDownAndUpAndFindsTermsByText()
        {
            string terminology;
            ots.GetTerminologies(out terminology);

            // A null query opens the whole terminology, in contrast to the named query used in the
            // next test.
            List<DataRow> top = Rows(Retriever("OTSTerminologyOpenDataRetriever", ots, terminology, null, "en"));
            Assert.Equal(new[] { "Clinical finding", "Procedure" }, Texts(top));
            Assert.True((bool)top[0]["HasChildren"]);

            List<DataRow> children = Rows(Retriever("OTSTerminologyGoDownDataRetriever", ots, terminology, null, "en", Node(top[0])));
            Assert.Equal(new[] { "Cardiovascular disorder", "Respiratory disorder" }, Texts(children));

            // children[1] is "Respiratory disorder", whose single parent should be the top-level
            // finding.
            List<DataRow> parents = Rows(Retriever("OTSTerminologyGoUpDataRetriever", ots, terminology, null, "en", Node(children[1])));
            Assert.Equal(new[] { "Clinical finding" }, Texts(parents));

            // preferred terms and synonyms, not the fully specified names
            List<DataRow> found = Rows(Retriever("OTSTerminologyTextSearchDataRetriever", ots, terminology, null, "en", "pressure"));
            Assert.Equal(new[] { "Blood pressure measurement", "Blood pressure taking", "High blood pressure" }, Texts(found));
        }

        [Fact]
        public void NamedQueryKeepsBrowsingAndSearchingWithinItsSubtree()
        {
            const string query = "Respiratory disorders";

            List<DataRow> top = Rows(Retriever("OTSOpenDataRetriever", ots, "Sample", query, "en"));
            Assert.Equal(new[] { "Respiratory disorder" }, Texts(top));

            List<DataRow> children = Rows(Retriever("OTSGoDownDataRetriever", ots, "Sample", query, "en", Node(top[0])));
            Assert.Equal(new[] { "Asthma", "Pneumonia" }, Texts(children));

            // nothing above the query's own top
            Assert.Empty(Rows(Retriever("OTSGoUpDataRetriever", ots, "Sample", query, "en", Node(top[0]))));

            // "disorder" also names the cardiovascular disorders, outside this query
            Assert.Equal(new[] { "Respiratory disorder" },
                Texts(Rows(Retriever("OTSTextSearchDataRetriever", ots, "Sample", query, "en", "disorder"))));
        }

        [Fact]
        public void UnpagedRetrievalBringsEveryTermOfTheLevel()
        {
            DataRetriever open = Retriever("OTSTerminologyOpenDataRetriever", ots, "Sample", null, "en");
            // With paging off, the expected level also contains the entries with parenthesised
            // suffixes.
            open.MultiPaged = false;

            Assert.Equal(new[] { "Clinical finding", "Clinical finding (finding)", "Procedure", "Procedure (procedure)" },
                Texts(Rows(open)));
        }
    }
}
