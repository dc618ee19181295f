/*
 * Tests of the EHR gate API against a running EHR server, and of template validation of
 * compositions. NewEncounter builds a blood pressure encounter from the given elements, and
 * NewVersion wraps it in a composition builder whose Validate checks it against the operational
 * template. One test takes a record through the whole gate flow: login and session, creating and
 * finding an EHR, committing a contribution, querying it by AQL and by candidate list, sending an
 * extract to a folder, and closing the session. The remaining tests check how a wrong password and
 * unknown or closed session tickets are refused.
 */
using System;
using System.Collections.Generic;
using DesignByContract;
using Lanrafen.KnowledgeRepositoryClient;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.EhrGate.ArchetypedBuilder;
using TalroTor.EhrGateApi;
using TemplateTool.FormDesigner;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Composition.Content;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.DataStructures.History;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using TalroTor.OpenEhrV1.Validation;
using Xunit;
using OeList = TalroTor.OpenEhrV1.Support.Assumed;

namespace TemplateTool.Tests
{
    /// <summary>
    /// Being in the shared "EHR server" collection keeps these tests from running in parallel with
    /// DataBindingTests.
    /// </summary>
    [Collection("EHR server")]
    public class EhrGateTests
    {
        /// <summary>
        /// This name is used both as the TemplateId in the composition's archetype details and as
        /// the template name passed to gate.CreateComposition.
        /// </summary>
        private const string TemplateName = "Clinic blood pressure";

        private static Element NewElement(string nodeId, string name, double magnitude)
        {
            // Every element holds a quantity in mm[Hg]; only the node id, the name and the
            // magnitude vary.
            return new Element { ArchetypeNodeId = nodeId, Name = new DvText(name), Value = new DvQuantity(magnitude, "mm[Hg]") };
        }

        /// <summary>
        /// An encounter of the test repository's "Clinic blood pressure" template, holding one blood
        /// pressure reading with the given elements.
        /// </summary>
        private static Composition NewEncounter(params Element[] readings)
        {
            // The caller's elements become the tree's items unchanged, so a node id the template
            // does not allow reaches validation as given.
            ItemTree tree = new ItemTree { ArchetypeNodeId = "at0003", Name = new DvText("blood pressure"),
                Items = new OeList.List<Item>(readings) };
            PointEvent<ItemStructure> anyEvent = new PointEvent<ItemStructure> { ArchetypeNodeId = "at0002", Name = new DvText("any event"), Data = tree };
            // No origin, event time, language or territory is set here. The gate test adds them
            // before committing, while the validation test leaves them out.
            History<ItemStructure> history = new History<ItemStructure> { ArchetypeNodeId = "at0001", Name = new DvText("history"),
                Events = new OeList.List<Event<ItemStructure>> { anyEvent } };
            Observation observation = new Observation { ArchetypeNodeId = "openEHR-EHR-OBSERVATION.blood_pressure.v1", Name = new DvText("Blood pressure"),
                ArchetypeDetails = new Archetyped(new ArchetypeId("openEHR-EHR-OBSERVATION.blood_pressure.v1"), null, "1.0.1"), Data = history };
            return new Composition { ArchetypeNodeId = "openEHR-EHR-COMPOSITION.encounter.v1", Name = new DvText("Encounter"),
                ArchetypeDetails = new Archetyped(new ArchetypeId("openEHR-EHR-COMPOSITION.encounter.v1"), new TemplateId(TemplateName), "1.0.1"),
                Category = new DvCodedText("event", "433", "openehr"),
                Content = new OeList.List<ContentItem> { observation } };
        }

        /// <summary>
        /// The composition version the EHR gate commits for a whole composition, as the contribution
        /// bridge makes it: validated against the operational template its archetype details name.
        /// </summary>
        private static ICompositionBuilder NewVersion(IConfigurationSource config, Composition composition)
        {
            // Each call builds a fresh version id under "test.system", a complete lifecycle state,
            // creation audit details and a reference to a new contribution id. The repository,
            // terminology and validation scheme come from config, and the null argument is passed
            // as is.
            HierObjectId system = new HierObjectId("test.system");
            return CompositionBuilderFactory.Create(KnowledgeRepositoryFactory.Create(config, "OperationalTemplates"),
                TalroTor.Terminology.TerminologyServiceFactory.Create(config), OptValidationScheme.Create(config),
                ObjectVersionId.CreateNew(system), null, OpenEhrFactory.Instance.DvCodedText(VersionLifecycleState.Complete),
                new AuditDetails(system.Value, OpenEhrFactory.Instance.DvCodedText(AuditChangeType.Creation)),
                new ObjectRef(HierObjectId.NewObjectId(), system.Value, "CONTRIBUTION"), composition);
        }

        [Fact]
        public void CompositionThatBreaksItsTemplateIsRefusedByValidationWithTheMessage()
        {
            // The same configuration source serves both builders.
            IConfigurationSource config = ConfigurationSourceFactory.Create();

            ICompositionBuilder valid = NewVersion(config, NewEncounter(NewElement("at0004", "Systolic", 120), NewElement("at0005", "Diastolic", 80)));
            // The message argument shows ValidationMessage if the valid encounter is refused.
            Assert.True(valid.Validate(), valid.ValidationMessage);

            // at0013 takes the diastolic element's place. The expected message names the path of
            // the items attribute, which ends at items with no node predicate, and then the
            // refused node type and id.
            ICompositionBuilder broken = NewVersion(config, NewEncounter(NewElement("at0004", "Systolic", 120), NewElement("at0013", "Comment", 1)));
            Assert.False(broken.Validate());
            Assert.Equal("/content[openEHR-EHR-OBSERVATION.blood_pressure.v1]/data[at0001]/events[at0002]/data[at0003]/items: ELEMENT at0013 is not allowed by the template",
                broken.ValidationMessage);
        }

        [Fact]
        public void RecordIsKeptQueriedAndSentThroughTheGate()
        {
            // the designer points the openEHR terminology support at its folder when it starts
            openEHRTerminologySupport.openEhrTerminology.TerminologyDirectory = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Terminology");
            using (EhrGate gate = new EhrGate())
            {
                // The ticket is kept so the test can check, after CloseSession, that it is no
                // longer valid.
                string ticket = gate.OpenSession("clinician", gate.AuthenticateUser("clinician", "secret"));
                Assert.True(EhrGate.IsValidSession(ticket));

                string subjectId = Guid.NewGuid().ToString();
                // Before creation, the new subject id finds nothing (null or empty). Afterwards it
                // finds the id CreateEhr returned.
                Assert.True(string.IsNullOrEmpty(gate.FindEhr(subjectId, "patients")));
                string ehrId = gate.CreateEhr(subjectId, "patients", "Template Designer");
                Assert.Equal(ehrId, gate.FindEhr(subjectId, "patients"));
                // Opening the EHR and then using it makes it the gate's CurrentEhr.
                gate.OpenEhr(ehrId);
                gate.UseEhr(ehrId);
                Assert.Equal(ehrId, gate.CurrentEhr);

                gate.CreateContribution();
                // The two elements satisfy the template. The language, territory, composer,
                // encoding, subject, participation and times set below fill in the record that
                // gets committed.
                Composition encounter = NewEncounter(NewElement("at0004", "Systolic", 120), NewElement("at0005", "Diastolic", 80));
                encounter.Language = new CodePhrase("en", "ISO_639-1");
                encounter.Territory = new CodePhrase("GB", "ISO_3166-1");
                encounter.Composer = new PartyIdentified("Dr Ada Clinician");
                // Content[0] is the observation NewEncounter placed there.
                Observation reading = (Observation)encounter.Content[0];
                reading.Language = encounter.Language;
                reading.Encoding = new CodePhrase("UTF-8", "IANA_character-sets");
                reading.Subject = new PartySelf();
                // a related party takes part in the reading
                reading.OtherParticipations = new TalroTor.OpenEhrV1.Support.Assumed.List<TalroTor.OpenEhrV1.Common.Generic.Participation> { new TalroTor.OpenEhrV1.Common.Generic.Participation { Function = new DvText("informant"),
                    Mode = new DvCodedText("face-to-face communication", "216", "openehr"),
                    Performer = new PartyRelated { Name = "Ann Jones", Relationship = new DvCodedText("mother", "10", "openehr") } } };
                History<ItemStructure> history = (History<ItemStructure>)reading.Data;
                history.Origin = new DvDateTime("2026-12-14T09:30:00");
                // The single event's time is set to the history's origin.
                history.Events[0].Time = history.Origin;
                ICompositionBuilder builder = gate.CreateComposition(TemplateName, encounter);
                // The version uid is read before the commit. It is the value that both the query
                // and the extract must contain.
                string versionUid = builder.Version.Uid.Value;
                // The commit closes the contribution opened by CreateContribution, with the
                // creation change type.
                gate.CommitContribution(new PartySelf(), "first reading", OpenEhrFactory.Instance.DvCodedText(AuditChangeType.Creation));

                gate.CreateQuery("readings");
                // The query is restricted to the EHR just created, so only this run's composition
                // can match and exactly one row is expected.
                gate.SetQueryStatement("readings", "SELECT c/uid/value, c/name/value FROM EHR e[ehr_id/value='" + ehrId + "'] " +
                    "CONTAINS COMPOSITION c[openEHR-EHR-COMPOSITION.encounter.v1]");
                IResultSet readings = gate.ExecuteAndRetrieveQuery("readings");
                Assert.Equal(1, readings.TotalResults);
                // readings[0][0] is the first selected column, c/uid/value, of the first row.
                Assert.Equal(versionUid, readings[0][0]);

                // Selects name/value for the compositions whose category code string is 433; the
                // first row's name must be "Encounter".
                IResultSet events = gate.GetCandidateCompositions("CompositionList", new List<string> { "name/value" }, null,
                    "category/defining_code/code_string='433'");
                Assert.Equal("Encounter", events[0][0]);

                // Extracts are looked for in ExtractDrop under the base directory, which is
                // created if it is missing.
                string drop = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExtractDrop");
                System.IO.Directory.CreateDirectory(drop);
                // The start time is one second early, so a file written during SendExtract still
                // passes the >= check despite time stamp rounding.
                DateTime sent = DateTime.Now.AddSeconds(-1);
                gate.SendExtract("patients", versionUid);
                // A matching file must be written during this run and must contain the version
                // uid, so older extracts left in the folder do not count.
                Assert.Contains(System.IO.Directory.GetFiles(drop, "*.xml"),
                    file => System.IO.File.GetLastWriteTime(file) >= sent && System.IO.File.ReadAllText(file).Contains(versionUid));

                gate.CloseSession();
                // The static check now reports the same ticket as invalid.
                Assert.False(EhrGate.IsValidSession(ticket));
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedWithTheProvidersReason()
        {
            // A wrong password throws an ApplicationException whose message is the refusal reason,
            // and SessionTicket stays null or empty.
            ApplicationException refused = Assert.Throws<ApplicationException>(() => EhrGateConfigurationPresenter.Login("clinician", "wrong"));
            Assert.Equal("Invalid key", refused.Message);
            Assert.True(string.IsNullOrEmpty(EhrGateConfigurationPresenter.SessionTicket));
        }

        [Fact]
        public void UnknownOrClosedSessionTicketIsRefused()
        {
            // Building a gate from a ticket checks the ticket as a precondition; a made-up ticket
            // fails it with a message about the session ticket.
            Assert.Contains("session ticket must be valid",
                Assert.Throws<PreconditionException>(() => new EhrGate("no-such-ticket")).Message);

            string ticket;
            using (EhrGate gate = new EhrGate())
            {
                // This ticket was valid until CloseSession, and the constructor below refuses it
                // the same way as a made-up one.
                ticket = gate.OpenSession("clinician", gate.AuthenticateUser("clinician", "secret"));
                gate.CloseSession();
            }
            Assert.Throws<PreconditionException>(() => new EhrGate(ticket));
        }
    }
}
