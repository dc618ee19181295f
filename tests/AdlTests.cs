/*
 * Tests that the archetype object cache reads the blood pressure archetype from the test data
 * folder with the expected terms, ontology and constraint tree, and that its digest behaves as
 * expected. Archetypes builds a repository and cache over a folder. Node and Primitive walk the
 * constraint tree along slash-separated attribute[node id] steps, so each assertion can name the
 * constraint it checks. The second test reads the archetype, writes a changed copy as XML into a
 * temporary folder, and reads the digest back through a second cache built on that folder.
 */
using System;
using System.IO;
using System.Linq;
using Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using OpenEhr.V1.Its.Xml.AM;
using Xunit;

namespace TemplateTool.Tests
{
    public class AdlTests
    {
        const string BloodPressure = "openEHR-EHR-OBSERVATION.blood_pressure.v1";

        /// <summary>
        /// Each call returns a new repository and cache rooted at the given folder, which lets the
        /// second test read from a folder of its own; the second path argument is passed as null.
        /// </summary>
        static ArchetypeObjectCache Archetypes(string folder)
        {
            var repository = new TemplateRepository();
            repository.SetArchetypePaths(folder, null);
            return new ArchetypeObjectCache(repository);
        }

        /// <summary>
        /// Resolved against the test run's base directory, so data/repository has to sit beside the
        /// test binaries.
        /// </summary>
        static readonly string RepositoryFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "repository");

        /// <summary>The object at a path of attribute[node id] steps; a step without a node id takes the attribute's first object.</summary>
        static C_OBJECT Node(C_OBJECT node, string path)
        {
            foreach (string step in path.Split('/'))
            {
                // Splitting "data[at0001]" gives "data", "at0001" and an empty string, so parts[1]
                // is the node id; "items" gives a single part, and the attribute's first child is
                // taken.
                string[] parts = step.Split('[', ']');
                // The cast throws if the current object is not complex, and Single throws unless
                // exactly one attribute has the name, so a wrong path fails the test instead of
                // returning a wrong node.
                C_ATTRIBUTE attribute = ((C_COMPLEX_OBJECT)node).attributes.Single(a => a.rm_attribute_name == parts[0]);
                // Single also requires exactly one child with the given node id.
                node = parts.Length > 1 ? attribute.children.Single(c => c.node_id == parts[1]) : attribute.children[0];
            }
            return node;
        }

        static C_PRIMITIVE Primitive(C_OBJECT node, string path)
        {
            // The cast throws when the path ends on an object that is not a primitive one.
            return ((C_PRIMITIVE_OBJECT)Node(node, path)).item;
        }

        [Fact]
        public void ArchetypeReadsWithItsTermsAndConstraints()
        {
            ARCHETYPE archetype = Archetypes(RepositoryFolder).Get(BloodPressure);

            Assert.Equal(BloodPressure, archetype.archetype_id.value);
            Assert.Equal("at0000", archetype.concept);
            Assert.Equal("To record a blood pressure reading.", archetype.description.details[0].purpose);
            ARCHETYPE_TERM systolic = archetype.ontology.term_definitions[0].items.Single(t => t.code == "at0004");
            Assert.Equal("Systolic", systolic.items.Single(i => i.id == "text").Value);
            Assert.Equal("Cuff sizes", archetype.ontology.constraint_definitions[0].items[0].items[0].Value);
            Assert.Equal("terminology:SNOMED-CT?subset=cuff_sizes", archetype.ontology.constraint_bindings[0].items[0].value);

            C_COMPLEX_OBJECT definition = archetype.definition;
            // Takes the first attribute of the data node as its events attribute, and the cast
            // requires it to be a multiple attribute.
            var events = (C_MULTIPLE_ATTRIBUTE)((C_COMPLEX_OBJECT)Node(definition, "data[at0001]")).attributes[0];
            Assert.False(events.cardinality.is_ordered);
            Assert.True(Node(definition, "data[at0001]/events[at0002]").occurrences.upper_unbounded);

            const string items = "data[at0001]/events[at0002]/data[at0003]/items";
            var systolicValue = (C_DV_QUANTITY)Node(definition, items + "[at0004]/value");
            Assert.Equal("125", systolicValue.property.code_string);
            Assert.Equal("mm[Hg]", systolicValue.list[0].units);
            Assert.False(systolicValue.list[0].magnitude.upper_included);
            var position = (C_CODE_PHRASE)Node(definition, items + "[at0006]/value/defining_code");
            Assert.Equal(new[] { "at0007", "at0008" }, position.code_list);
            Assert.Equal("at0008", position.assumed_value.code_string);
            var confidence = (C_DV_ORDINAL)Node(definition, items + "[at0009]/value");
            // Each ordinal becomes "value:code"; for example, value 1 with code at0010 gives
            // "1:at0010". The sequence is compared element by element, so the order of the list
            // matters.
            Assert.Equal(new[] { "1:at0010", "2:at0011" }, confidence.list.Select(o => o.value + ":" + o.symbol.defining_code.code_string));
            Assert.Equal("ac0001", ((CONSTRAINT_REF)Node(definition, items + "[at0012]/value/defining_code")).reference);
            Assert.True(Node(definition, items + "[at0013]/value").any_allowed);

            const string state = "data[at0001]/events[at0002]/state[at0014]/items";
            // The strings are compared in order, so "rest", "light" and "heavy" must appear in
            // that sequence.
            Assert.Equal(new[] { "rest", "light", "heavy" }, ((C_STRING)Primitive(definition, state + "[at0015]/value/value")).list);
            var tilt = (C_BOOLEAN)Primitive(definition, state + "[at0016]/value/value");
            // The tilt constraint allows only true.
            Assert.True(tilt.true_valid && !tilt.false_valid);
            // Event at0017's data is a reference to the data path under event at0002, not an
            // object of its own.
            Assert.Equal("/data[at0001]/events[at0002]/data[at0003]",
                ((ARCHETYPE_INTERNAL_REF)Node(definition, "data[at0001]/events[at0017]/data")).target_path);

            const string protocol = "protocol[at0018]/items";
            IntervalOfInteger cuffs = ((C_INTEGER)Primitive(definition, protocol + "[at0019]/value/magnitude")).range;
            // Only the bounds 1 and 4 are compared; whether each bound is included is not checked.
            Assert.Equal(new[] { 1, 4 }, new[] { cuffs.lower, cuffs.upper });
            Assert.Equal("[A-Z][A-Za-z0-9 ]*", ((C_STRING)Primitive(definition, protocol + "[at0020]/value/value")).pattern);
            Assert.Equal("yyyy-mm-ddTHH:MM:??", ((C_DATE_TIME)Primitive(definition, protocol + "[at0021]/value/value")).pattern);
            var device = (ARCHETYPE_SLOT)Node(definition, protocol + "[at0022]");
            // The slot accepts the device cluster and rejects the battery cluster, so its include
            // and exclude rules are both exercised.
            Assert.True(OperationalTemplateUtilities.SlotAllowsArchetype(device, "openEHR-EHR-CLUSTER.device.v1"));
            Assert.False(OperationalTemplateUtilities.SlotAllowsArchetype(device, "openEHR-EHR-CLUSTER.battery.v1"));
        }

        [Fact]
        public void DigestLeavesTheDescriptionOutWhicheverFormTheArchetypeIsIn()
        {
            ArchetypeObjectCache archetypes = Archetypes(RepositoryFolder);
            // An archetype that is not in the folder gives a null digest rather than an exception.
            Assert.Null(archetypes.GetDigest("openEHR-EHR-OBSERVATION.absent.v1"));
            ARCHETYPE archetype = archetypes.Get(BloodPressure);
            string digest = archetypes.GetDigest(BloodPressure);
            // The digest is expected to equal the value stored under the id MD5-CAM-1.0.1 in the
            // description's other details.
            Assert.Equal(archetype.description.other_details.Single(d => d.id == "MD5-CAM-1.0.1").Value, digest);

            // A new GUID-named folder for each run keeps this copy apart from the repository data
            // and from other runs.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                // Changing the lifecycle state before saving means the unchanged digest that is
                // expected below shows the description does not enter it.
                archetype.description.lifecycle_state = "Published";
                // The file is named after the archetype id plus ".xml", which the second cache is
                // expected to find by that id.
                using (var stream = File.Create(Path.Combine(folder, BloodPressure + ".xml")))
                {
                    new System.Xml.Serialization.XmlSerializer(typeof(ARCHETYPE)).Serialize(stream, archetype);
                }
                Assert.Equal(digest, Archetypes(folder).GetDigest(BloodPressure));
            }
            finally
            {
                // Runs even when an assertion fails, and deletes the folder with everything
                // written to it.
                Directory.Delete(folder, true);
            }
        }
    }
}
