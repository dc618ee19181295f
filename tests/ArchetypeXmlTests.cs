/*
 * Tests reading and writing template (.oet), archetype XML and operational template (.opt) files
 * against samples under data/xml. Templates go through TemplateParser, either from a file or from
 * an XML fragment wrapped in a template root. They are checked for the constraint options they
 * carry and for how a failed read or write sets TemplateAvailable, WriteFileError and Status.
 * Archetypes are read with XmlSerializer and put through a BinaryFormatter round trip, and
 * operational templates are cloned and written again. Round trips are compared with
 * XNode.DeepEquals once namespace declarations are stripped from both sides.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;
using System.Xml.Linq;
using EhrReaders.Template;
using Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate;
using OpenEhr.V1.Its.Xml.AM;
using TemplateTool.RMAttributes;
using Xunit;

namespace TemplateTool.Tests
{
    public class ArchetypeXmlTests
    {
        /// <summary>
        /// Path of the blood-pressure observation inside the composition; view-constraint paths
        /// below it are made relative to it when moved.
        /// </summary>
        const string BloodPressure = "/content[openEHR-EHR-OBSERVATION.blood_pressure.v1]";

        static string Data(string name)
        {
            // Samples are looked up under data/xml beside the test assembly's base directory, so
            // the result does not depend on the working directory.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "xml", name);
        }

        static TEMPLATE Open(string path)
        {
            var parser = new TemplateParser();
            parser.OpenFile(path);
            // The parser's status text is the assert message, so a failed parse shows its reason.
            Assert.True(parser.TemplateAvailable(), parser.Status());
            return parser.Template;
        }

        static T ReadXml<T>(string name)
        {
            using (var stream = File.OpenRead(Data(name)))
            {
                // The file's root element must match the XML mapping of T, or Deserialize throws.
                return (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        static TEMPLATE ReadTemplate(string xml)
        {
            var parser = new TemplateParser();
            // The fragment is wrapped in a template root that declares the template namespace as
            // default and the xsi prefix, so callers can use xsi:type without declaring it.
            parser.ReadXml("<template xmlns='openEHR/v1/Template' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'>" + xml + "</template>");
            return parser.Template;
        }

        [Fact]
        public void TemplateWrittenBackKeepsItsConstraints()
        {
            var parser = new TemplateParser();
            parser.OpenFile(Data("blood_pressure_visit.oet"));
            // A GUID file name in the temp folder keeps repeated runs from sharing one output
            // file.
            string written = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".oet");
            try
            {
                // Failure is read from WriteFileError rather than caught, with Status as the
                // assert message.
                parser.WriteFormattedFile(written);
                Assert.False(parser.WriteFileError, parser.Status());

                // The written file must equal the source once namespace declarations are removed
                // from both, so only where prefixes are declared may differ.
                Assert.True(XNode.DeepEquals(WithoutNamespaceDeclarations(XElement.Load(Data("blood_pressure_visit.oet"))), WithoutNamespaceDeclarations(XElement.Load(written))));

                // Reopening the written file checks that each kind of content reads back typed,
                // not just as matching text.
                TEMPLATE template = Open(written);
                Assert.Equal("Record a blood pressure at a visit.", template.description.details.purpose);
                var integrity = Assert.IsType<ArchetypeIntegrity>(Assert.Single(template.integrity_checks));
                // The digest text is compared character for character.
                Assert.Equal("5B3C5A0B0C0D0E0F101112131415161A", integrity.digest.Value);
                RESOURCE_ANNOTATIONS annotations = Assert.Single(template.annotations);
                // The first annotation item reads back as a string and the second as a raw
                // XmlElement whose table attribute stays readable.
                Assert.Equal("Observation", annotations.items[0].Item);
                Assert.Equal("vitals", Assert.IsAssignableFrom<XmlElement>(annotations.items[1].Item).GetAttribute("table"));

                var composition = Assert.IsType<COMPOSITION>(template.definition);
                // hide_on_form is only meaningful together with its Specified flag, so both are
                // checked.
                Assert.True(composition.Context.hide_on_formSpecified && composition.Context.hide_on_form);
                var observation = Assert.IsType<OBSERVATION>(Assert.Single(composition.Content));
                Assert.Equal("openEHR-EHR-CLUSTER.device.v1", Assert.IsType<CLUSTER>(Assert.Single(observation.Items)).archetype_id);

                // The six rules, in file order, cover a hidden node, quantity limits, an open text
                // list with an exclusion, an ordinal, a duration pattern and a max of 0.
                statement[] rules = observation.Rule;
                Assert.Equal(6, rules.Length);
                Assert.True(rules[0].hide_on_form);
                quantityUnitConstraint unit = Assert.Single(Assert.IsType<quantityConstraint>(rules[1].constraint).unitMagnitude);
                // Both magnitude bounds must come back flagged as present, not only carry values.
                Assert.True(unit.minMagnitudeSpecified && unit.maxMagnitudeSpecified);
                Assert.Equal(300, unit.maxMagnitude);
                var text = Assert.IsType<textConstraint>(rules[2].constraint);
                Assert.False(text.limitToList);
                Assert.Equal(new[] { "local::at1003" }, text.excludedValues);
                Assert.IsType<ordinalConstraint>(rules[3].constraint);
                Assert.Equal("PTH", Assert.IsType<durationConstraint>(rules[4].constraint).pattern);
                Assert.Equal("0", rules[5].max);
            }
            finally
            {
                File.Delete(written);
            }
        }

        [Fact]
        public void AbsentTemplateOptionsReadAsTheirDefaultsAndStayAbsentWhenWritten()
        {
            // One text rule and one quantity rule with no options set, to see what the parser
            // fills in for absent attributes.
            TEMPLATE template = ReadTemplate(
                "<definition xsi:type='ELEMENT' archetype_id='openEHR-EHR-ELEMENT.x.v1'>" +
                "<Rule path='/value'><constraint xsi:type='textConstraint'><includedValues>a</includedValues></constraint></Rule>" +
                "<Rule path='/value'><constraint xsi:type='quantityConstraint'><unitMagnitude><unit>kg</unit><minMagnitude>1</minMagnitude></unitMagnitude></constraint></Rule>" +
                "</definition>");

            statement[] rules = template.definition.Rule;
            var text = (textConstraint)rules[0].constraint;
            // Absent limitToList and allowTerminologyLookUp read as true, not as the bool default
            // false.
            Assert.True(text.limitToList);
            Assert.True(text.allowTerminologyLookUp);
            Assert.False(rules[0].hide_on_formSpecified || rules[0].cloneSpecified);
            quantityUnitConstraint unit = ((quantityConstraint)rules[1].constraint).unitMagnitude[0];
            // Only the minimum given in the XML is flagged specified; the missing maximum stays
            // unflagged.
            Assert.True(unit.minMagnitudeSpecified);
            Assert.False(unit.maxMagnitudeSpecified);

            var parser = new TemplateParser();
            parser.Template = template;
            // Serialising the same object must not emit the values the read filled in, so reading
            // and then writing leaves those options out of the file.
            string xml = parser.Serialise();
            Assert.DoesNotContain("limitToList", xml);
            Assert.DoesNotContain("allowTerminologyLookUp", xml);
            Assert.DoesNotContain("hide_on_form", xml);
            Assert.DoesNotContain("maxMagnitude", xml);
        }

        [Fact]
        public void UnreadableTemplateGivesNoTemplateAndSaysWhy()
        {
            var parser = new TemplateParser();
            // Truncated XML: the read fails without throwing, leaves no template and gives a
            // non-empty status.
            parser.ReadXml("<template xmlns='openEHR/v1/Template'><id>");
            Assert.False(parser.TemplateAvailable());
            Assert.NotEqual("", parser.Status());

            // Well-formed XML whose xsi:type maps to no class is also reported as no template
            // rather than as an exception.
            parser.ReadXml("<template xmlns='openEHR/v1/Template' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'><definition xsi:type='UNKNOWN_TYPE'/></template>");
            Assert.False(parser.TemplateAvailable());

            // For a missing file, the status names the file.
            parser.OpenFile(Data("no_such_template.oet"));
            Assert.False(parser.TemplateAvailable());
            Assert.Contains("no_such_template.oet", parser.Status());
        }

        [Fact]
        public void WriteToMissingFolderIsReportedAsWriteError()
        {
            var parser = new TemplateParser();
            parser.Template = new TEMPLATE { id = "t", name = "t" };
            // The GUID folder is never created, so the write fails; the failure comes back through
            // WriteFileError and a status naming the file, not as an exception.
            parser.WriteFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "t.oet"));
            Assert.True(parser.WriteFileError);
            Assert.Contains("t.oet", parser.Status());
        }

        [Fact]
        public void ConvertAnnotationsSettingIsReadFromAndWrittenToOtherDetails()
        {
            TEMPLATE template = Open(Data("blood_pressure_visit.oet"));
            // The sample reads false, while a blank template below reads true, so true is what is
            // reported when nothing is stored.
            Assert.False(template.AskToConvertAnnotations());
            template.SetAskToConvertAnnotationsProperty(true);
            Assert.True(template.AskToConvertAnnotations());
            // Setting the value again keeps a single entry in other_details instead of adding a
            // second one.
            Assert.Single(template.description.other_details);

            var blank = new TEMPLATE();
            Assert.True(blank.AskToConvertAnnotations());
            blank.SetAskToConvertAnnotationsProperty(false);
            Assert.False(blank.AskToConvertAnnotations());
        }

        [Fact]
        public void ViewConstraintsOfATemplateMoveToAnEmbeddedTemplateWithRelativePaths()
        {
            TEMPLATE template = Open(Data("blood_pressure_visit.oet"));
            // ViewConstraints wraps the template's view entries; the data node under the
            // observation is listed as visible with the value true.
            var constraints = new ViewConstraints(template.view);
            ViewConstraint visible = Assert.Single(constraints.GetConstraints(BloodPressure + "/data[at0001]"));
            Assert.Equal(ViewConstraint.VisibleInViewId, visible.Id);
            Assert.Equal("true", visible.Value);

            var embedded = new TEMPLATE();
            // Moving re-roots the constraints under BloodPressure into the embedded template,
            // cutting that prefix so BloodPressure/data[at0001] becomes /data[at0001].
            constraints.MoveConstraints(BloodPressure, embedded);
            T_VIEWConstraints moved = Assert.Single(embedded.view);
            Assert.Equal("/data[at0001]", moved.path);
            // The moved constraints now belong to the embedded template and leave the export.
            Assert.Null(constraints.GetEhrReaderViewConstraints());
        }

        [Fact]
        public void ArchetypeXmlReadsWithItsTermsAndConstraints()
        {
            // The device cluster sample is read straight into the ARCHETYPE classes, and the
            // asserts walk its terms, bindings and definition tree by position.
            ARCHETYPE archetype = ReadXml<ARCHETYPE>("device_cluster.xml");

            Assert.Equal("openEHR-EHR-CLUSTER.device.v1", archetype.archetype_id.value);
            Assert.Equal("en", archetype.original_language.code_string);
            Assert.Equal("To record details about a device.", archetype.description.details[0].purpose);
            CodeDefinitionSet terms = Assert.Single(archetype.ontology.term_definitions);
            Assert.Equal("en", terms.language);
            ARCHETYPE_TERM kind = terms.items.Single(t => t.code == "at0001");
            Assert.Equal("Kind", kind.items.Single(i => i.id == "text").Value);
            Assert.Equal("ac0001", archetype.ontology.constraint_bindings[0].items[0].code);

            C_COMPLEX_OBJECT definition = archetype.definition;
            // An open upper bound is a separate flag: upper_unbounded is true while upperSpecified
            // stays false.
            Assert.True(definition.occurrences.upper_unbounded);
            Assert.False(definition.occurrences.upperSpecified);
            var items = Assert.IsType<C_MULTIPLE_ATTRIBUTE>(Assert.Single(definition.attributes));
            Assert.Equal(1, items.existence.lower);
            Assert.Equal(1, items.cardinality.interval.lower);
            Assert.Equal(3, items.children.Length);

            // items.children[0] is an element, its first attribute holds the coded-text object,
            // and that object's first attribute holds the code phrase.
            var codedText = (C_COMPLEX_OBJECT)((C_COMPLEX_OBJECT)items.children[0]).attributes[0].children[0];
            var code = Assert.IsType<C_CODE_PHRASE>(codedText.attributes[0].children[0]);
            Assert.Equal("local", code.terminology_id.value);
            Assert.Equal(new[] { "at0002", "at0003" }, code.code_list);
            Assert.Equal("at0003", code.assumed_value.code_string);

            var text = (C_COMPLEX_OBJECT)((C_COMPLEX_OBJECT)items.children[1]).attributes[0].children[0];
            var primitive = Assert.IsType<C_PRIMITIVE_OBJECT>(text.attributes[0].children[0]);
            var strings = Assert.IsType<C_STRING>(primitive.item);
            Assert.Equal(new[] { "pump", "monitor" }, strings.list);
            // The string list is open, so values other than pump and monitor are allowed;
            // list_open is read together with its Specified flag.
            Assert.True(strings.list_openSpecified && strings.list_open);

            var slot = Assert.IsType<ARCHETYPE_SLOT>(items.children[2]);
            // The slot's single include is a binary expression that matches archetype_id/value
            // against a regular-expression pattern; the operator is compared by its numeric code.
            var matches = Assert.IsType<EXPR_BINARY_OPERATOR>(Assert.Single(slot.includes).expression);
            Assert.Equal(2007, matches.@operator.value);
            Assert.Equal("archetype_id/value", ((EXPR_LEAF)matches.left_operand).item);
            var pattern = Assert.IsType<C_STRING>(((EXPR_LEAF)matches.right_operand).item);
            Assert.Equal(@"openEHR-EHR-CLUSTER\.battery\.v1", pattern.pattern);
        }

        [Fact]
        public void ArchetypeSurvivesTheBinaryCopyTheArchetypeCacheHandsOut()
        {
            ARCHETYPE archetype = ReadXml<ARCHETYPE>("device_cluster.xml");
            using (var stream = new MemoryStream())
            {
                // BinaryFormatter needs every type reached from the archetype to be serialisable;
                // the slot checked below lies deep in that graph.
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, archetype);
                stream.Position = 0;
                var copy = (ARCHETYPE)formatter.Deserialize(stream);
                Assert.Equal(archetype.archetype_id.value, copy.archetype_id.value);
                Assert.IsType<ARCHETYPE_SLOT>(((C_ATTRIBUTE)copy.definition.attributes[0]).children[2]);
            }
        }

        [Fact]
        public void OperationalTemplateCloneIsASeparateCopyThatWritesAsRead()
        {
            OPERATIONAL_TEMPLATE template;
            using (var stream = File.OpenRead(Data("device_report.opt")))
            {
                // The .opt sample is read by the library's own serializer, not by XmlSerializer.
                template = OpenEhr.V1.Its.Xml.XmlSerializer.DeserializeOperationalTemplate(stream);
            }

            OPERATIONAL_TEMPLATE clone = template.Clone();

            // The definition tree must be copied, not shared, so edits to the clone leave the
            // original unchanged.
            Assert.NotSame(template, clone);
            Assert.NotSame(template.definition, clone.definition);
            var items = (C_MULTIPLE_ATTRIBUTE)clone.definition.attributes[0];
            var battery = Assert.IsType<C_ARCHETYPE_ROOT>(items.children[1]);
            Assert.Equal("openEHR-EHR-CLUSTER.battery.v1", battery.archetype_id.value);
            // Occurrences keep track of which bounds were present: the battery root has a lower
            // bound but no upper one.
            Assert.True(battery.occurrences.lowerSpecified);
            Assert.False(battery.occurrences.upperSpecified);

            XElement written;
            using (var stream = new MemoryStream())
            {
                OpenEhr.V1.Its.Xml.XmlSerializer.Serialize(stream, clone);
                stream.Position = 0;
                written = XElement.Load(stream);
            }
            // Writing the clone must give back the content of the source file.
            Assert.True(XNode.DeepEquals(WithoutNamespaceDeclarations(XElement.Load(Data("device_report.opt"))), WithoutNamespaceDeclarations(written)));
        }

        static XElement WithoutNamespaceDeclarations(XElement element)
        {
            // Declarations are removed in place on the element passed in; DeepEquals would
            // otherwise count them as attribute differences.
            element.DescendantsAndSelf().Attributes().Where(a => a.IsNamespaceDeclaration).Remove();
            return element;
        }
}
}
