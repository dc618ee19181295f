/*
 * Tests XML round trips of openEHR versions and queries on versioned objects in the first class.
 * The second class tests archetype-model validation against an inline operational template.
 * BloodPressureComposition and Version build the fixture both classes share: a composition with a
 * single systolic element, wrapped in an original version with audit details and a contribution
 * reference. Writing goes through XmlSerializer.SerializeVersion into a string and reading through
 * DeserializeVersion. A round trip is judged by serializing again and comparing the text. The
 * validation tests change one node of a fresh fixture at a time and compare the validator's
 * message with the expected path and reason.
 */
using System.IO;
using System.Xml;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.Composition.Content;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataStructures.History;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Extract.Common.XmlSerializable;
using TalroTor.OpenEhrV1.OperationalTemplate;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Validation;
using TalroTor.OpenEhrV1;
using TalroTor.Terminology;
using Xunit;

namespace TemplateTool.Tests
{
    public class RmXmlTests
    {
        /// <summary>
        /// Path to the systolic quantity. RmValidationTests strips the trailing /value to reach the
        /// element itself.
        /// </summary>
        internal const string ValuePath = "/content[openEHR-EHR-OBSERVATION.bp.v1]/data[at0001]/events[at0006]/data[at0003]/items[at0004]/value";

        /// <summary>
        /// Fills in the fields that the XML form and the validator use. These are time and origin
        /// on event and history, language, encoding and subject on the observation, and a template
        /// id in the composition's ArchetypeDetails.
        /// </summary>
        internal static Composition BloodPressureComposition()
        {
            Element systolic = new Element();
            systolic.ArchetypeNodeId = "at0004";
            systolic.Name = new DvText("Systolic");
            systolic.Value = new DvQuantity(120, "mm[Hg]");
            ItemTree tree = new ItemTree();
            tree.ArchetypeNodeId = "at0003";
            tree.Name = new DvText("blood pressure");
            tree.Items = new TalroTor.OpenEhrV1.Support.Assumed.List<Item>();
            tree.Items.Add(systolic);
            PointEvent<ItemStructure> anyEvent = new PointEvent<ItemStructure>();
            anyEvent.ArchetypeNodeId = "at0006";
            anyEvent.Name = new DvText("any event");
            anyEvent.Time = new DvDateTime("2024-03-01T10:00:00");
            anyEvent.Data = tree;
            History<ItemStructure> history = new History<ItemStructure>();
            history.ArchetypeNodeId = "at0001";
            history.Name = new DvText("history");
            history.Origin = new DvDateTime("2024-03-01T10:00:00");
            history.Events = new TalroTor.OpenEhrV1.Support.Assumed.List<Event<ItemStructure>>();
            history.Events.Add(anyEvent);
            Observation observation = new Observation();
            observation.ArchetypeNodeId = "openEHR-EHR-OBSERVATION.bp.v1";
            observation.Name = new DvText("Blood pressure");
            observation.ArchetypeDetails = new Archetyped(new ArchetypeId("openEHR-EHR-OBSERVATION.bp.v1"), null, "1.0.1");
            observation.Language = new CodePhrase("en", "ISO_639-1");
            observation.Encoding = new CodePhrase("UTF-8", "IANA_character-sets");
            observation.Subject = new PartySelf();
            observation.Data = history;

            Composition composition = new Composition();
            composition.ArchetypeNodeId = "openEHR-EHR-COMPOSITION.encounter.v1";
            composition.Name = new DvText("Encounter");
            // The template id is the name the validator reports when no operational template is
            // supplied. Clearing it lets validation pass without one, as the missing-template test
            // shows.
            composition.ArchetypeDetails = new Archetyped(new ArchetypeId("openEHR-EHR-COMPOSITION.encounter.v1"),
                new TemplateId("Blood pressure encounter"), "1.0.1");
            composition.Language = new CodePhrase("en", "ISO_639-1");
            composition.Territory = new CodePhrase("NZ", "ISO_3166-1");
            composition.Category = new DvCodedText("event", "433", "openehr");
            composition.Composer = new PartyIdentified("Dr Smith");
            composition.Content = new TalroTor.OpenEhrV1.Support.Assumed.List<ContentItem>();
            composition.Content.Add(observation);
            return composition;
        }

        /// <summary>
        /// Generic, so the same wrapper serves the composition tests and the EHR status test. Id,
        /// lifecycle state, audit and contribution reference are fixed.
        /// </summary>
        internal static OriginalVersion<T> Version<T>(T data) where T : class
        {
            // The owner id asserted after reading is the part of this version id before the first
            // ::.
            return new OriginalVersion<T>(
                new ObjectVersionId("8849182c-82ad-4088-a07f-48ead4180515::test.system::1"), null,
                new DvCodedText("complete", "532", "openehr"),
                new AuditDetails("test.system", new DvDateTime("2024-03-01T10:05:00"),
                    new DvCodedText("creation", "249", "openehr"), new PartyIdentified("Dr Smith"), null),
                new ObjectRef(new HierObjectId("3f3b4a9e-2c5d-4a7e-9d1a-0b8c7e6f5a41"), "test.system", "CONTRIBUTION"),
                data);
        }

        /// <summary>
        /// Serializes into an in-memory string, so two serializations can be compared as text.
        /// </summary>
        private static string Xml(IVersion version)
        {
            StringWriter writer = new StringWriter();
            XmlSerializer.SerializeVersion(writer, version);
            return writer.ToString();
        }

        [Fact]
        public void CompositionVersionWrittenToXmlIsReadBackEqual()
        {
            string xml = Xml(Version(BloodPressureComposition()));

            // Reading back needs the data type named as the generic argument.
            Version<Composition> read = XmlSerializer.DeserializeVersion<Composition>(XmlReader.Create(new StringReader(xml)));

            // Serializing the read version and comparing text with the first output shows nothing
            // was lost or changed on the way through.
            Assert.Equal(xml, Xml(read));
            Assert.Equal("8849182c-82ad-4088-a07f-48ead4180515", read.OwnerId.Value);
            DvQuantity systolic = (DvQuantity)read.Data.ItemAtPath(ValuePath);
            Assert.Equal(120, systolic.Magnitude);
            // Reading restores parent links: the content item's Parent is the composition instance
            // that was read.
            Assert.Same(read.Data, ((Pathable)read.Data.Content[0]).Parent);
        }

        [Fact]
        public void SerializableVersionReadsTheVersionOfTheDataTypeItsXsiTypeNames()
        {
            EhrStatus status = new EhrStatus(new GenericId("1234", "hospital"), "hospital");
            // Only the non-generic wrapper type is given to the framework serializer. The test
            // expects the read wrapper to hold an OriginalVersion of EhrStatus, the data type
            // written for the version.
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(XmlSerializableVersion));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, new XmlSerializableVersion(Version(status)));

            XmlSerializableVersion read = (XmlSerializableVersion)serializer.Deserialize(new StringReader(writer.ToString()));

            OriginalVersion<EhrStatus> version = Assert.IsType<OriginalVersion<EhrStatus>>(read.Version);
            // The subject's external reference keeps both its id and its namespace across the
            // trip.
            Assert.Equal("1234", version.Data.Subject.ExternalRef.Id.Value);
            Assert.Equal("hospital", version.Data.Subject.ExternalRef.Namespace);
        }

        [Fact]
        public void UnknownRmTypeIsRefused()
        {
            // Renaming the quantity's RM type to one the model has no class for makes reading fail
            // with an XmlException, not pass silently.
            string xml = Xml(Version(BloodPressureComposition())).Replace("\"DV_QUANTITY\"", "\"DV_WEIGHT\"");

            Assert.Throws<XmlException>(() => XmlSerializer.DeserializeVersion<Composition>(XmlReader.Create(new StringReader(xml))));
        }

        [Fact]
        public void VersionedObjectFindsTheLatestTrunkVersionAndTheVersionAtATime()
        {
            // Versions are added out of commit order, so the answers below cannot come from
            // insertion order.
            VersionedFolder folder = new VersionedFolder(
                new ObjectRef(new HierObjectId("ehr1"), "test.system", "EHR"), new HierObjectId("8849182c"));
            folder.Add(FolderVersion("8849182c::test.system::2", "2024-03-02T09:00:00"));
            folder.Add(FolderVersion("8849182c::test.system::1", "2024-03-01T09:00:00"));
            folder.Add(FolderVersion("8849182c::test.system::2.1.1", "2024-03-03T09:00:00"));

            // A trunk version id has one number, while 2.1.1 is a branch from trunk version 2 and
            // committed last. The latest trunk version is therefore 2, and the latest version
            // overall is the branch, as IsBranch confirms.
            Assert.Equal("8849182c::test.system::2", folder.LatestTrunkVersion().Uid.Value);
            Assert.Equal("8849182c::test.system::2.1.1", folder.LatestVersion().Uid.Value);
            Assert.True(folder.LatestVersion().IsBranch);
            // A time after version 1's commit and before version 2's yields version 1. A time
            // before the first commit has no version.
            Assert.Equal("8849182c::test.system::1", folder.VersionAtTime(new DvDateTime("2024-03-01T12:00:00")).Uid.Value);
            Assert.False(folder.HasVersionAtTime(new DvDateTime("2024-02-28T12:00:00")));
        }

        /// <summary>
        /// The versions differ only in uid and commit time; each holds an empty folder.
        /// </summary>
        private static OriginalVersion<Folder> FolderVersion(string uid, string timeCommitted)
        {
            return new OriginalVersion<Folder>(new ObjectVersionId(uid), null,
                new DvCodedText("complete", "532", "openehr"),
                new AuditDetails("test.system", new DvDateTime(timeCommitted), new DvCodedText("creation", "249", "openehr"), new PartySelf(), null),
                null, new Folder());
        }
    }

    public class RmValidationTests
    {
        /// <summary>
        /// Inline operational template. The composition constrains category to a coded text with a
        /// code phrase, and content to the bp observation. That observation leads down to element
        /// at0004, whose value must be a DV_QUANTITY. Items also allows a CLUSTER slot at0010. The
        /// composition and the observation root both use node id at0000 and are identified by
        /// archetype_id.
        /// </summary>
        private const string Opt = @"<template xmlns='http://schemas.openehr.org/v1' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'>
  <language><terminology_id><value>ISO_639-1</value></terminology_id><code_string>en</code_string></language>
  <template_id><value>Blood pressure encounter</value></template_id>
  <concept>Blood pressure encounter</concept>
  <definition>
    <rm_type_name>COMPOSITION</rm_type_name><node_id>at0000</node_id>
    <attributes xsi:type='C_SINGLE_ATTRIBUTE'><rm_attribute_name>category</rm_attribute_name>
      <children xsi:type='C_COMPLEX_OBJECT'><rm_type_name>DV_CODED_TEXT</rm_type_name><node_id></node_id>
        <attributes xsi:type='C_SINGLE_ATTRIBUTE'><rm_attribute_name>defining_code</rm_attribute_name>
          <children xsi:type='C_CODE_PHRASE'><rm_type_name>CODE_PHRASE</rm_type_name><node_id></node_id></children>
        </attributes>
      </children>
    </attributes>
    <attributes xsi:type='C_MULTIPLE_ATTRIBUTE'><rm_attribute_name>content</rm_attribute_name>
      <children xsi:type='C_ARCHETYPE_ROOT'><rm_type_name>OBSERVATION</rm_type_name><node_id>at0000</node_id>
        <attributes xsi:type='C_SINGLE_ATTRIBUTE'><rm_attribute_name>data</rm_attribute_name>
          <children xsi:type='C_COMPLEX_OBJECT'><rm_type_name>HISTORY</rm_type_name><node_id>at0001</node_id>
            <attributes xsi:type='C_MULTIPLE_ATTRIBUTE'><rm_attribute_name>events</rm_attribute_name>
              <children xsi:type='C_COMPLEX_OBJECT'><rm_type_name>EVENT</rm_type_name><node_id>at0006</node_id>
                <attributes xsi:type='C_SINGLE_ATTRIBUTE'><rm_attribute_name>data</rm_attribute_name>
                  <children xsi:type='C_COMPLEX_OBJECT'><rm_type_name>ITEM_TREE</rm_type_name><node_id>at0003</node_id>
                    <attributes xsi:type='C_MULTIPLE_ATTRIBUTE'><rm_attribute_name>items</rm_attribute_name>
                      <children xsi:type='C_COMPLEX_OBJECT'><rm_type_name>ELEMENT</rm_type_name><node_id>at0004</node_id>
                        <attributes xsi:type='C_SINGLE_ATTRIBUTE'><rm_attribute_name>value</rm_attribute_name>
                          <children xsi:type='C_DV_QUANTITY'><rm_type_name>DV_QUANTITY</rm_type_name><node_id></node_id></children>
                        </attributes>
                      </children>
                      <children xsi:type='ARCHETYPE_SLOT'><rm_type_name>CLUSTER</rm_type_name><node_id>at0010</node_id></children>
                    </attributes>
                  </children>
                </attributes>
              </children>
            </attributes>
          </children>
        </attributes>
        <archetype_id><value>openEHR-EHR-OBSERVATION.bp.v1</value></archetype_id>
      </children>
    </attributes>
    <archetype_id><value>openEHR-EHR-COMPOSITION.encounter.v1</value></archetype_id>
  </definition>
</template>";

        /// <summary>
        /// Parses the template again on every call, so no test shares an instance with another.
        /// </summary>
        private static OperationalTemplate Template()
        {
            return OperationalTemplate.Read(XmlReader.Create(new StringReader(Opt)));
        }

        /// <summary>
        /// The terminology service and the validation scheme come from the same configuration
        /// source. The terminology check is what reports an unknown category code.
        /// </summary>
        private static ArchetypeModelValidator Validator()
        {
            IConfigurationSource config = ConfigurationSourceFactory.Create();
            return new ArchetypeModelValidator(TerminologyServiceFactory.Create(config), OptValidationScheme.Create(config));
        }

        /// <summary>
        /// Resolves the element by dropping the trailing /value from ValuePath.
        /// </summary>
        private static Element Systolic(Composition composition)
        {
            return (Element)composition.ItemAtPath(RmXmlTests.ValuePath.Substring(0, RmXmlTests.ValuePath.Length - "/value".Length));
        }

        [Fact]
        public void CompositionIsValidAgainstItsOperationalTemplate()
        {
            string message = null;

            // The true argument is the flag that, in the missing-template test, turns a missing
            // template into a failure. Here a template is supplied, and the message becomes the
            // assertion's failure text.
            bool valid = Validator().Validate(RmXmlTests.BloodPressureComposition(), true, Template(), ref message);

            Assert.True(valid, message);
            Assert.Equal("Blood pressure encounter", Template().TemplateId.Value);
        }

        [Fact]
        public void NodeTypeOrCodeTheTemplateDoesNotAllowMakesTheCompositionInvalid()
        {
            string message = null;
            Composition otherNode = RmXmlTests.BloodPressureComposition();
            // A node id the items attribute does not list is reported at the parent items path,
            // with its type and node id.
            Systolic(otherNode).ArchetypeNodeId = "at0005";
            Assert.False(Validator().Validate(otherNode, true, Template(), ref message));
            Assert.Equal("/content[openEHR-EHR-OBSERVATION.bp.v1]/data[at0001]/events[at0006]/data[at0003]/items: ELEMENT at0005 is not allowed by the template", message);

            Composition otherType = RmXmlTests.BloodPressureComposition();
            // A DV_COUNT where only DV_QUANTITY is allowed is reported at the element's value
            // path.
            Systolic(otherType).Value = new DvCount();
            Assert.False(Validator().Validate(otherType, true, Template(), ref message));
            Assert.Contains("items[at0004]/value: DV_COUNT is not allowed", message);

            Composition otherCode = RmXmlTests.BloodPressureComposition();
            // An unknown category code is reported at /category. Each Validate call replaces the
            // shared message, so the exact match checks only this failure.
            otherCode.Category = new DvCodedText("event", "999", "openehr");
            Assert.False(Validator().Validate(otherCode, true, Template(), ref message));
            Assert.Equal("/category: code 999 is not in the openEHR terminology", message);
        }

        [Fact]
        public void MissingTemplateFailsOnlyWhereARepositoryIsAvailableAndTheDataNamesOne()
        {
            string message = null;
            Composition noTemplate = RmXmlTests.BloodPressureComposition();
            // Removing the template id means the data names no template at all.
            noTemplate.ArchetypeDetails.TemplateId = null;

            // With the flag true and no template given, data that names a template fails with a
            // not-found message. With the flag false, or with no template id in the data,
            // validation passes.
            Assert.False(Validator().Validate(RmXmlTests.BloodPressureComposition(), true, null, ref message));
            Assert.Equal("Operational template 'Blood pressure encounter' of COMPOSITION not found", message);
            Assert.True(Validator().Validate(RmXmlTests.BloodPressureComposition(), false, null, ref message));
            Assert.True(Validator().Validate(noTemplate, true, null, ref message));
        }

        [Fact]
        public void ArchetypeRootDefaultValueIsArchetypedByIt()
        {
            // ConstraintAtPath selects the archetype root by archetype id. Its DefaultValue is an
            // Observation whose node id and ArchetypeDetails both carry that archetype id.
            CArchetypeRoot observation = (CArchetypeRoot)Template().Definition.ConstraintAtPath("/content[openEHR-EHR-OBSERVATION.bp.v1]");

            TalroTor.OpenEhrV1.Composition.Content.Entry.Observation value = (TalroTor.OpenEhrV1.Composition.Content.Entry.Observation)observation.DefaultValue;

            Assert.Equal("openEHR-EHR-OBSERVATION.bp.v1", value.ArchetypeNodeId);
            Assert.Equal("openEHR-EHR-OBSERVATION.bp.v1", value.ArchetypeDetails.ArchetypeId.Value);
        }
    }
}
