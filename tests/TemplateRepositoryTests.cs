/*
 * Tests a template repository that reads archetypes and templates from a data folder next to the
 * test binaries, and the operational templates built from them. Repository points both the
 * archetype path and the template path at that folder. BuildXml writes an operational template
 * into a memory stream and reads it back into the XML object model. Node and FixedName walk that
 * model step by step to check what the template renamed, excluded, narrowed or slotted in. Tests
 * that change files copy them into a fresh temporary folder, which a finally block deletes. They
 * cover digests, draft archetypes and templates written after listing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using OpenEhr.V1.Its.Xml.AM;
using Xunit;

namespace TemplateTool.Tests
{
    public class TemplateRepositoryTests
    {
        /// <summary>
        /// Unique id of the clinic blood pressure template. Lookups and builds use this id, not the
        /// template's name.
        /// </summary>
        const string ClinicBloodPressure = "0f6d3c52-8b7e-4a41-9c2d-5e1a7b3f9d20";

        /// <summary>
        /// Resolved against the folder of the test binaries, so the repository files have to be
        /// copied there with the build.
        /// </summary>
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");

        static TemplateRepository Repository()
        {
            var repository = new TemplateRepository();
            // A null second argument means no working folder for draft archetypes; archetypes and
            // templates share one folder.
            repository.SetArchetypePaths(RepositoryFolder, null);
            repository.TemplatePath = RepositoryFolder;
            return repository;
        }

        /// <summary>The object at a path of attribute[node id] steps; a step without a node id takes the attribute's only object.</summary>
        static C_OBJECT Node(C_OBJECT node, string path)
        {
            // A step can also match an archetype root by its archetype_id. Single throws when a
            // step matches none or several objects, so a wrong path fails the test at once.
            foreach (string step in path.Split('/'))
            {
                // Splitting on both brackets turns items[at0004] into items, at0004 and an empty
                // string, while value stays a single part. More than one part therefore means a
                // predicate was given.
                string[] parts = step.Split('[', ']');
                C_ATTRIBUTE attribute = ((C_COMPLEX_OBJECT)node).attributes.Single(a => a.rm_attribute_name == parts[0]);
                node = parts.Length > 1
                    ? attribute.children.Single(c => c.node_id == parts[1] || (c is C_ARCHETYPE_ROOT && ((C_ARCHETYPE_ROOT)c).archetype_id.value == parts[1]))
                    : attribute.children.Single();
            }
            return node;
        }

        /// <summary>
        /// A node's fixed name, the single string allowed for its name/value.
        /// </summary>
        static string FixedName(C_OBJECT node)
        {
            return ((C_STRING)((C_PRIMITIVE_OBJECT)Node(node, "name/value")).item).list.Single();
        }

        static OPERATIONAL_TEMPLATE BuildXml(TemplateRepository repository, string templateId)
        {
            // The writer is disposed before the stream is rewound, so all the XML is flushed
            // before it is read from the start.
            using (var stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    OperationalTemplateBuilder.BuildXml(repository, new TEMPLATE_ID { value = templateId }, writer);
                }
                stream.Position = 0;
                return OpenEhr.V1.Its.Xml.XmlSerializer.DeserializeOperationalTemplate(stream);
            }
        }

        [Fact]
        public void RepositoryListsItsArchetypesAndTemplates()
        {
            TemplateRepository repository = Repository();

            // A match-all pattern lists every archetype. The ids are sorted before comparing, so
            // the file-system order does not matter.
            var archetypes = repository.GetArchetypeListRegEx(new List<Regex> { new Regex(".*") }).Select(a => a.Value).ToList();
            Assert.Equal(new[] { "openEHR-EHR-CLUSTER.device.v1", "openEHR-EHR-COMPOSITION.encounter.v1", "openEHR-EHR-OBSERVATION.blood_pressure.v1" },
                archetypes.OrderBy(a => a));
            // The COMPOSITION pattern matches exactly one template. Its path from the listing
            // equals the path found by unique id.
            TemplateIdAtFileSystem template = repository.GetTemplateListRegEx(new List<Regex> { new Regex("COMPOSITION") }).Single();
            Assert.Equal("Clinic blood pressure", template.Name);
            Assert.Equal(template.TemplatePath, repository.GetTemplatePathByUniqueId(ClinicBloodPressure));
            Assert.Equal(Path.Combine(RepositoryFolder, "openEHR-EHR-CLUSTER.device.v1.adl"), repository.GetArchetypePath("openEHR-EHR-CLUSTER.device.v1"));
        }

        [Fact]
        public void RepositoryReportsAnAbsentArchetypeOrTemplate()
        {
            TemplateRepository repository = Repository();

            // Absent archetypes or templates give null or an empty list, not an exception.
            Assert.Null(repository.GetArchetypePath("openEHR-EHR-OBSERVATION.pulse.v1"));
            Assert.Null(repository.GetTemplatePathByUniqueId("no-such-template"));
            Assert.Null(repository.GetTemplate("no-such-template", "No such template"));
            Assert.Empty(repository.GetArchetypeListRegEx(new List<Regex> { new Regex("pulse") }));
        }

        [Fact]
        public void OperationalTemplateRenamesExcludesNarrowsAndFillsSlots()
        {
            OPERATIONAL_TEMPLATE opt = BuildXml(Repository(), ClinicBloodPressure);

            Assert.Equal(ClinicBloodPressure, opt.template_id.value);
            Assert.Equal("Clinic blood pressure", opt.concept);
            C_ARCHETYPE_ROOT root = opt.definition;
            Assert.Equal("openEHR-EHR-COMPOSITION.encounter.v1", root.archetype_id.value);

            // the content slot is filled by the observation, renamed and narrowed to one
            var observation = (C_ARCHETYPE_ROOT)Node(root, "content");
            Assert.Equal("openEHR-EHR-OBSERVATION.blood_pressure.v1", observation.archetype_id.value);
            Assert.Equal("Clinic blood pressure", FixedName(observation));
            Assert.Equal(1, observation.occurrences.lower);
            Assert.Equal(1, observation.occurrences.upper);

            // events narrowed from 0..* to 1..3
            IntervalOfInteger events = Node(observation, "data[at0001]/events[at0002]").occurrences;
            Assert.Equal(1, events.lower);
            // upperSpecified shows the upper bound was written to the XML; without it the bound
            // would be left out.
            Assert.True(events.upperSpecified);
            Assert.Equal(3, events.upper);

            // systolic renamed, its units narrowed; the comment excluded; the low ordinal dropped
            const string items = "data[at0001]/events[at0002]/data[at0003]/items";
            C_OBJECT systolic = Node(observation, items + "[at0004]");
            Assert.Equal("Systolic pressure", FixedName(systolic));
            // A limit of 300 with upper_included false means systolic values must stay below 300.
            C_QUANTITY_ITEM unit = ((C_DV_QUANTITY)Node(systolic, "value")).list.Single();
            Assert.Equal(300f, unit.magnitude.upper);
            Assert.False(unit.magnitude.upper_included);
            // Goes to the item tree and takes its only attribute to list the node ids of all
            // remaining items, then checks that at0013 is gone while at0005 remains.
            var itemIds = ((C_COMPLEX_OBJECT)Node(observation, items.Substring(0, items.Length - "/items".Length))).attributes.Single().children.Select(c => c.node_id).ToList();
            Assert.DoesNotContain("at0013", itemIds);
            Assert.Contains("at0005", itemIds);
            // Exactly one ordinal is left, with value 2.
            ORDINAL confidence = ((C_DV_ORDINAL)Node(observation, items + "[at0009]/value")).list.Single();
            Assert.Equal(2, confidence.value);

            // the device slot in the protocol is filled by the cluster
            var device = (C_ARCHETYPE_ROOT)Node(observation, "protocol[at0018]/items[openEHR-EHR-CLUSTER.device.v1]");
            Assert.Equal("Cuff", FixedName(device));

            // the reason is constrained to a closed list of texts
            var reason = (C_STRING)((C_PRIMITIVE_OBJECT)Node(root, "context/other_context[at0001]/items[at0002]/value/value")).item;
            Assert.Equal(new[] { "Routine check", "Follow-up" }, reason.list);
            // list_open false means no text outside the list is accepted.
            Assert.False(reason.list_open);
        }

        static string TemporaryFolder()
        {
            // Each call creates a new folder with a unique name, so tests never share files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void OpeningAnArchetypeChecksItsRecordedDigest()
        {
            string folder = TemporaryFolder();
            try
            {
                const string device = "openEHR-EHR-CLUSTER.device.v1";
                string text = File.ReadAllText(Path.Combine(RepositoryFolder, device + ".adl"));
                // A copy in a private folder lets the test rewrite the archetype without touching
                // the shared repository files.
                File.WriteAllText(Path.Combine(folder, device + ".adl"), text);
                var repository = new TemplateRepository();
                repository.SetArchetypePaths(folder, null);
                RepositoryArchetypeID id = repository.GetArchetypeListRegEx(new List<Regex> { new Regex("device") }).Single();

                // Opening checks the archetype against the digest it records and stores the result
                // on the id. HasValidatedDigest shows that a check ran, and IsDigestValid gives
                // its outcome.
                repository.OpenArchetype(id);
                Assert.True(id.HasValidatedDigest);
                Assert.True(id.IsDigestValid);
                Assert.Equal("An instrument used for a medical purpose.", id.ConceptDescription);

                // a changed constraint no longer matches the digest the archetype records
                File.WriteAllText(Path.Combine(folder, device + ".adl"), text.Replace("\"pump\", \"monitor\"", "\"pump\""));
                // Reopening rechecks the same id against the edited file, which drops one value
                // from a list constraint.
                repository.OpenArchetype(id);
                Assert.False(id.IsDigestValid);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TemplateCacheBuildsOnlyWhenArchetypeDigestsMatch()
        {
            TemplateRepository repository = Repository();
            var parser = new EhrReaders.Template.TemplateParser();
            parser.OpenFile(repository.GetTemplatePathByUniqueId(ClinicBloodPressure));
            EhrReaders.Template.TEMPLATE template = parser.Template;
            var archetypeIds = new[] { "openEHR-EHR-COMPOSITION.encounter.v1", "openEHR-EHR-OBSERVATION.blood_pressure.v1", "openEHR-EHR-CLUSTER.device.v1" };
            // Each archetype is loaded through its own ArchetypeObjectCache, and the results are
            // combined into one ArchetypeObjectCacheEx for the template cache.
            var archetypes = new ArchetypeObjectCacheEx(archetypeIds.Select(id => new ArchetypeObjectCache(repository).Get(id)).ToArray());
            // Integrity checks come from each archetype's repository metadata, in the order of
            // archetypeIds, so index 1 is the observation.
            template.integrity_checks = archetypeIds.Select(id => repository.ArchetypeMetaData(new EhrClasses.openEHR.Common.Generic.ARCHETYPE_ID(id)).GetIntegrityCheck()).ToArray();

            // Get builds the operational template. With matching digests the content slot holds
            // the observation.
            var cache = new EmbeddedTemplateCacheEx(new[] { template }, archetypes, new System.Globalization.CultureInfo("en"), null, true);
            Assert.Equal("openEHR-EHR-OBSERVATION.blood_pressure.v1", ((C_ARCHETYPE_ROOT)Node(cache.Get(ClinicBloodPressure).definition, "content")).archetype_id.value);

            ((EhrReaders.Template.ArchetypeIntegrity)template.integrity_checks[1]).digest.Value = "00000000000000000000000000000000";
            cache = new EmbeddedTemplateCacheEx(new[] { template }, archetypes, new System.Globalization.CultureInfo("en"), null, true);
            var failure = Assert.Throws<Lanrafen.KnowledgeRepository.ArtefactBuilders.IntegrityFailException>(() => cache.Get(ClinicBloodPressure));
            Assert.Contains("openEHR-EHR-OBSERVATION.blood_pressure.v1", failure.Message);
        }

        [Fact]
        public void WorkingArchetypesAreListedOnlyWhenDraftsAreAllowed()
        {
            string working = TemporaryFolder();
            try
            {
                // The draft copy is stored under a file name containing device-pump, which the
                // pattern below matches. It exists only in the working folder.
                File.Copy(Path.Combine(RepositoryFolder, "openEHR-EHR-CLUSTER.device.v1.adl"), Path.Combine(working, "openEHR-EHR-CLUSTER.device-pump.v1.adl"));
                var repository = new TemplateRepository();
                repository.SetArchetypePaths(RepositoryFolder, working);
                var changes = new List<bool>();
                // Each RepositoryChanged event records whether archetypes changed. Allowing drafts
                // raises it exactly once, with true.
                repository.RepositoryChanged += (sender, e) => changes.Add(e.ArchetypesChanged);
                var pumps = new List<Regex> { new Regex("device-pump") };

                Assert.Empty(repository.GetArchetypeListRegEx(pumps));
                repository.AllowDraftArchetypes = true;
                Assert.Single(repository.GetArchetypeListRegEx(pumps));
                Assert.Equal(new[] { true }, changes);
            }
            finally
            {
                Directory.Delete(working, true);
            }
        }

        [Fact]
        public void TemplateWrittenAfterListingIsFoundByItsId()
        {
            string folder = TemporaryFolder();
            try
            {
                var repository = new TemplateRepository();
                repository.TemplatePath = folder;
                // The folder is listed while still empty, and the template file is written
                // afterwards. Lookup by id still finds it, so it is not limited to what the
                // earlier listing saw.
                Assert.Empty(repository.GetTemplateListRegEx(new List<Regex> { new Regex(".*") }));

                string copy = Path.Combine(folder, "copy.oet");
                File.WriteAllText(copy, File.ReadAllText(Path.Combine(RepositoryFolder, "encounter_blood_pressure.oet")));
                Assert.Equal(copy, repository.GetTemplatePathByUniqueId(ClinicBloodPressure));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
