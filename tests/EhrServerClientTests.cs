/*
 * Runs calls against an EHR server process through the configured web-service client. A collection
 * fixture starts the server executable on the port taken from the configured default server's URL
 * and waits for its listening line. It kills the server when the collection ends, so every class
 * in the "EHR server" collection shares one process, and xUnit runs those classes one after
 * another. The tests open sessions, create EHRs, commit a composition, run a query and check that
 * an unknown session is refused.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Diagnostics;
using System.Threading;
using System.Web.Services.Protocols;
using TalroTor.EhrBank;
using TalroTor.EhrBank.WsClient;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using Xunit;

namespace TemplateTool.Tests
{
    /// <summary>
    /// The stand-in EHR server, started at the port of the configured web-service address for the
    /// tests of the "EHR server" collection and stopped after them.
    /// </summary>
    public sealed class EhrServerProcess : IDisposable
    {
        /// <summary>
        /// The server process, started in the constructor; Dispose kills it if it is still running.
        /// </summary>
        private readonly Process process;

        public EhrServerProcess()
        {
            EhrServerSettings settings = (EhrServerSettings)ConfigurationSourceFactory.Create().GetSection(EhrServerSettings.SectionName);
            EhrServiceClientData client = (EhrServiceClientData)settings.EhrServerProviders.Get(settings.DefaultEhrServer);
            // The port comes from the client's configured URL, so the server listens where the
            // client will connect.
            int port = new Uri(client.WebServiceUrl).Port;

            // Set by the output handler once the server prints its listening line; the constructor
            // blocks on it.
            ManualResetEvent listening = new ManualResetEvent(false);
            // The executable is run through mono with its path quoted, so a base directory with
            // spaces stays one argument, and with the port as the next argument.
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EhrServer.exe") + "\" " + port);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            process = Process.Start(start);
            // Only a line that starts with the listening text releases the wait; a null line marks
            // the end of output.
            process.OutputDataReceived += (sender, e) => { if (e.Data != null && e.Data.StartsWith("EHR server listening")) listening.Set(); };
            // Standard error is read and dropped so that a full error pipe cannot stall the
            // server.
            process.ErrorDataReceived += (sender, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Up to 60 seconds for startup; on timeout the process is killed here, because a
            // constructor that throws leaves no fixture object to dispose later.
            if (!listening.WaitOne(TimeSpan.FromSeconds(60)))
            {
                Dispose();
                throw new TimeoutException("The EHR server did not start listening on port " + port + ".");
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
                process.Kill();
            // Waits up to 10 seconds for the process to exit before the fixture is left.
            process.WaitForExit(10000);
        }
    }

    /// <summary>
    /// Ties the collection name to the fixture, so classes that name this collection share one
    /// server for all their tests.
    /// </summary>
    [CollectionDefinition("EHR server")]
    public class EhrServerCollection : ICollectionFixture<EhrServerProcess>
    {
    }

    [Collection("EHR server")]
    public class EhrServerClientTests
    {
        /// <summary>
        /// Each test gets a new client, since xUnit builds a new class instance for every test.
        /// </summary>
        private readonly IOpenEhrServer server = EhrServerFactory.Create();

        private static AuditDetails Audit()
        {
            // Creations and commits each get an audit with the system id test and the change type
            // creation.
            return new AuditDetails("test", OpenEhrFactory.Instance.DvCodedText(AuditChangeType.Creation));
        }

        private HierObjectId CreateEhr(string sessionId, string subjectId)
        {
            // The EHR status names the subject in the patients namespace; the last argument is the
            // party reference passed with the creation.
            return server.CreateEhr(sessionId, new EhrStatus(new GenericId(subjectId, "local"), "patients"), Audit(), new PartyRef(new GenericId("gk", "local"), "staff", "PERSON"));
        }

        [Fact]
        public void EhrCreatedForSubjectIsFoundAgainInTheSession()
        {
            string sessionId = server.OpenSession("clinician", "secret");
            Assert.True(server.IsOpenSession(sessionId));

            HierObjectId ehrId = CreateEhr(sessionId, "subject-1");

            // FindEhr by the subject's PartySelf must return the EHR just made, while an unknown
            // subject gives null.
            Assert.Equal(ehrId.Value, server.FindEhr(sessionId, OpenEhrFactory.PartySelf("subject-1", "local", "patients")).Value);
            Assert.Equal("subject-1", server.GetSubjectId(sessionId, ehrId, "patients"));
            EHR ehr = server.GetEhr(sessionId, ehrId);
            // The status is read through the EHR's status id with the version selector
            // latest_trunk_version.
            XVersionedObject<EhrStatus> status = server.GetEhrStatus(sessionId, (HierObjectId)ehr.EhrStatus.Id, "latest_trunk_version");
            Assert.Equal("subject-1", status.Versions[0].Data.Subject.ExternalRef.Id.Value);
            Assert.Null(server.FindEhr(sessionId, OpenEhrFactory.PartySelf("subject-2", "local", "patients")));

            server.CloseSession(sessionId);
            Assert.False(server.IsOpenSession(sessionId));
        }

        [Fact]
        public void CommittedCompositionComesBackByItsVersionIdAndFromAQuery()
        {
            string sessionId = server.OpenSession("clinician", "secret");
            HierObjectId ehrId = CreateEhr(sessionId, "subject-3");
            // One version uid serves as both the composition's uid and the version's id, so both
            // lookups below use it.
            ObjectVersionId versionUid = ObjectVersionId.CreateNew(new HierObjectId("test"));
            Composition composition = new Composition { ArchetypeNodeId = "openEHR-EHR-COMPOSITION.encounter.v1", Name = new DvText("Encounter"), Uid = versionUid };
            // The version wraps the composition with lifecycle state complete, its own audit and a
            // new contribution reference.
            OriginalVersion<Composition> version = new OriginalVersion<Composition>(versionUid, null,
                OpenEhrFactory.Instance.DvCodedText(VersionLifecycleState.Complete), Audit(),
                new ObjectRef(HierObjectId.NewObjectId(), "local", "CONTRIBUTION"), composition);

            Assert.Equal(CommitStatus.Succeeded, server.CommitContribution(sessionId, ehrId, Audit(), new IVersion[] { version }));

            XVersionedObject<Composition> stored = server.GetComposition(sessionId, versionUid, false);
            Assert.Equal(versionUid.Value, stored.Versions[0].Uid.Value);
            Assert.Equal("Encounter", stored.Versions[0].Data.Name.Value);

            // The query is limited to this test's EHR, so compositions from other tests sharing
            // the server do not reach the result.
            server.RunQuery(sessionId, "q1", "SELECT c/uid/value, c/name/value FROM EHR e[ehr_id/value='" + ehrId.Value + "'] " +
                "CONTAINS COMPOSITION c[openEHR-EHR-COMPOSITION.encounter.v1] WHERE c/name/value = 'Encounter'");
            Assert.True(server.HasResults(sessionId, "q1"));
            // Asking for up to 10 rows when one exists uses up the results, so HasResults turns
            // false afterwards.
            IResultSet results = server.RetreiveResults(sessionId, "q1", 10);
            Assert.Equal(new object[] { versionUid.Value, "Encounter" }, results.Rows[0].Items);
            Assert.False(server.HasResults(sessionId, "q1"));
            // Releases what the server holds for query q1 in this session.
            server.ReleaseResults(sessionId, "q1");
        }

        [Fact]
        public void UnknownSessionIsRefused()
        {
            Assert.False(server.IsOpenSession("no-such-session"));
            // The server's refusal reaches the client as a SoapException whose message names the
            // session.
            SoapException refused = Assert.ThrowsAny<SoapException>(() => CreateEhr("no-such-session", "subject-4"));
            Assert.Contains("Session no-such-session is not open", refused.Message);
        }
    }
}
