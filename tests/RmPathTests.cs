/*
 * Exercises openEHR reference-model paths: parsing a path into attribute and predicate steps,
 * resolving paths on a hand-built blood pressure composition, checking a version against
 * reference-model invariants, and creating missing nodes from constraint trees. NewComposition
 * builds a fresh composition for each test, so changes made in one test never reach another.
 * Examples are nulling a value or changing the category. Every resolved path starts from the
 * Observation and Items constants. Constraint assembles the nested definitions that the build
 * tests attach to a composition before calling BuildPath or the composition builder.
 */
using System;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.EhrGate.ArchetypedBuilder;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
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
using Xunit;
using OeList = TalroTor.OpenEhrV1.Support.Assumed;

namespace TemplateTool.Tests
{
    public class RmPathTests
    {
        /// <summary>
        /// Root step that selects the content item by archetype id. Archetype roots are addressed
        /// by archetype id, while the inner nodes further down are addressed by at-codes.
        /// </summary>
        private const string Observation = "/content[openEHR-EHR-OBSERVATION.bp.v1]";
        /// <summary>
        /// Path to the item tree's items list. Tests append a predicate such as [at0004] or
        /// [at0004, 'Systolic'] to pick an element, so both readings sit under this one prefix.
        /// </summary>
        private const string Items = Observation + "/data[at0001]/events[at0006]/data[at0003]/items";

        /// <summary>
        /// Every element gets the same node id at0004, so only the name tells the readings apart.
        /// The value is a quantity in mm[Hg] whose magnitude the tests read back.
        /// </summary>
        private static Element NewElement(string name, double magnitude)
        {
            return new Element { ArchetypeNodeId = "at0004", Name = new DvText(name), Value = new DvQuantity(magnitude, "mm[Hg]") };
        }

        /// <summary>
        /// A blood pressure composition whose two readings share node id at0004 and differ by name.
        /// </summary>
        private static Composition NewComposition()
        {
            // Nodes are built bottom-up: tree, event, history, observation, composition. Each
            // level's ArchetypeNodeId is the code that Items uses as a predicate; an id that
            // differs, as at0005 in a later test, matches nothing.
            ItemTree tree = new ItemTree { ArchetypeNodeId = "at0003", Name = new DvText("blood pressure"),
                Items = new OeList.List<Item> { NewElement("Systolic", 120), NewElement("Diastolic", 80) } };
            PointEvent<ItemStructure> anyEvent = new PointEvent<ItemStructure> { ArchetypeNodeId = "at0006", Name = new DvText("any event"), Data = tree };
            History<ItemStructure> history = new History<ItemStructure> { ArchetypeNodeId = "at0001", Name = new DvText("history"),
                Events = new OeList.List<Event<ItemStructure>> { anyEvent } };
            // ArchetypeDetails marks the observation as an archetype root, which is the node the
            // archetype-id predicate in Observation selects.
            Observation observation = new Observation { ArchetypeNodeId = "openEHR-EHR-OBSERVATION.bp.v1", Name = new DvText("Blood pressure"),
                ArchetypeDetails = new Archetyped(new ArchetypeId("openEHR-EHR-OBSERVATION.bp.v1"), null, "1.0.1"), Data = history };
            return new Composition { ArchetypeNodeId = "openEHR-EHR-COMPOSITION.encounter.v1", Name = new DvText("Encounter"),
                Content = new OeList.List<ContentItem> { observation } };
        }

        [Fact]
        public void PathIsParsedIntoStepsAndResolvedOnComposition()
        {
            // The predicate combines node id and name, so this step can pick one of the two at0004
            // elements.
            Path path = new Path(Items + "[at0004 and name/value='Systolic']/value");
            // A new Path is positioned on its first step: attribute content, with the
            // observation's archetype id as its predicate.
            Assert.Equal("content", path.CurrentAttribute);
            Assert.Equal("openEHR-EHR-OBSERVATION.bp.v1", path.Current.ArchetypeId);
            // MoveLast jumps to the final step, value, which has no predicate, so
            // IsCurrentIdentified is false.
            path.MoveLast();
            Assert.Equal("value", path.CurrentAttribute);
            Assert.False(path.IsCurrentIdentified);
            // PrecedingStep moves back one step and returns true when such a step exists.
            // Current.Path then gives the prefix up to and including that step, with the name
            // predicate in its long name/value form.
            Assert.True(path.PrecedingStep());
            Assert.Equal("at0004", path.Current.NodeId);
            Assert.Equal("Systolic", path.Current.NameValue);
            Assert.Equal(Items + "[at0004 and name/value='Systolic']", path.Current.Path);

            // The same path string resolves to the systolic quantity through the composition and
            // through a freshly parsed Path. Assert.Same shows both give the very same instance.
            Composition composition = NewComposition();
            DvQuantity systolic = (DvQuantity)composition.ItemAtPath(path.ToString());
            Assert.Equal(120, systolic.Magnitude);
            Assert.Same(systolic, new Path(path.ToString()).ItemAtPath(composition));
        }

        [Fact]
        public void PredicatesSelectByArchetypeIdNodeIdAndName()
        {
            Composition composition = NewComposition();

            // PathUnique holds because there is only one content item. The concept asserted next,
            // bp, is the segment between OBSERVATION. and .v1 in the archetype id.
            Assert.True(composition.PathUnique(Observation));
            Assert.Equal("bp", ((Locatable)composition.ItemAtPath(Observation)).Concept);
            Assert.False(composition.PathExists("/content[openEHR-EHR-OBSERVATION.other.v1]"));

            // A predicate with only the node id matches both readings. PathExists is true,
            // PathUnique is false and ItemsAtPath returns two items.
            Assert.True(composition.PathExists(Items + "[at0004]"));
            Assert.False(composition.PathUnique(Items + "[at0004]"));
            Assert.Equal(2, composition.ItemsAtPath(Items + "[at0004]").Count);

            // The short form [at0004, 'Diastolic'] also selects by name. PathOfItem returns the
            // long form with name/value, so paths produced by the model differ in text from the
            // short form accepted as input.
            Element diastolic = (Element)composition.ItemAtPath(Items + "[at0004, 'Diastolic']");
            Assert.Equal(80, ((DvQuantity)diastolic.Value).Magnitude);
            Assert.Equal(Items + "[at0004 and name/value='Diastolic']", composition.PathOfItem(diastolic));
            // A predicate with only the name is enough when the names differ.
            Assert.Equal(80, ((DvQuantity)composition.ItemAtPath(Items + "[name/value='Diastolic']/value")).Magnitude);
            // The positional [1] and the ambiguous [at0004] resolve to the same element. Position
            // is 1-based, so an ItemAtPath that matches several nodes returns the first in list
            // order, the systolic reading.
            Assert.Same(composition.ItemAtPath(Items + "[at0004]"), composition.ItemAtPath(Items + "[1]"));
        }

        [Fact]
        public void PathThatDoesNotExistFindsNothing()
        {
            Composition composition = NewComposition();

            // No item has node id at0005. Existence fails, and ItemAtPath on a deeper path returns
            // null instead of throwing. The protocol attribute is never set, so ItemsAtPath on it
            // gives an empty list.
            Assert.False(composition.PathExists(Items + "[at0005]"));
            Assert.Null(composition.ItemAtPath(Items + "[at0005]/value"));
            Assert.Empty(composition.ItemsAtPath(Observation + "/protocol"));
            // An unclosed predicate bracket is rejected by the Path constructor itself, before any
            // resolution happens.
            Assert.Throws<ArgumentException>(() => new Path("/content[at0001"));
        }

        [Fact]
        public void ValidatorChecksVersionAndNodesAgainstReferenceModelInvariants()
        {
            // The first Validate call returns normally only because these mandatory attributes are
            // filled in: language, territory, category and composer on the composition, and
            // language, encoding and subject on the observation.
            Composition composition = NewComposition();
            composition.Language = new CodePhrase("en", "ISO_639-1");
            composition.Territory = new CodePhrase("GB", "ISO_3166-1");
            composition.Category = new DvCodedText("persistent", "431", "openehr");
            composition.Composer = new PartySelf();
            Observation observation = (Observation)composition.Content[0];
            observation.Language = composition.Language;
            observation.Encoding = new CodePhrase("UTF-8", "IANA_character-sets");
            observation.Subject = new PartySelf();
            AuditDetails audit = new AuditDetails("test.system", OpenEhrFactory.Instance.DvCodedText(AuditChangeType.creation));
            audit.Committer = new PartyIdentified("committer");
            // The version id has the form object id::system id::version number. The version wraps
            // the composition with its audit details.
            OriginalVersion<Composition> version = new OriginalVersion<Composition>(new ObjectVersionId("8849182c-82ad-4088-a07f-48ead4180515::test.system::1"),
                null, OpenEhrFactory.Instance.DvCodedText(VersionLifecycleState.complete), audit, null, composition);
            // Validator settings come from the configuration source. When every invariant holds,
            // the call returns without throwing.
            IConfigurationSource configSource = ConfigurationSourceFactory.Create();
            RmValidator.Validate(version, configSource);

            // Two faults are introduced together. The exception message lists both, the category
            // error and the element error. The element error is located by a positional path such
            // as items[1], not by node id.
            Element systolic = (Element)composition.ItemAtPath(Items + "[at0004, 'Systolic']");
            systolic.Value = null;
            composition.Category = new DvCodedText("persistent", "999", "openehr");
            ApplicationException error = Assert.Throws<ApplicationException>(() => RmValidator.Validate(version, configSource));
            Assert.Contains("composition category must be a code of the openEHR group composition category", error.Message);
            Assert.Contains("/content[1]/data/events[1]/data/items[1]: an element without value must have a null flavour", error.Message);
            // A null flavour clears only the element violation. The bad category still makes
            // Validate throw, but the message no longer mentions null flavour.
            systolic.NullFlavour = new DvCodedText("unknown", "253", "openehr");
            Assert.DoesNotContain("null flavour", Assert.Throws<ApplicationException>(() => RmValidator.Validate(version, configSource)).Message);
        }
    

        /// <summary>
        /// Builds one constraint node with at most one attribute; a null attribute gives a leaf.
        /// The children become that attribute's allowed objects, so nested calls mirror the path.
        /// </summary>
        private static CComplexObject Constraint(string rmTypeName, string nodeId, string attribute, params CObject[] children)
        {
            CComplexObject result = new CComplexObject { RmTypeName = rmTypeName, NodeId = nodeId };
            if (attribute != null)
                result.Attributes = new OeList.List<CAttribute> { new CAttribute { RmAttributeName = attribute, Children = new OeList.List<CObject>(children) } };
            return result;
        }

        [Fact]
        public void BuildPathCreatesMissingNodesFromTheirConstraints()
        {
            CComplexObject definition = Constraint("COMPOSITION", "openEHR-EHR-COMPOSITION.encounter.v1", "content",
                Constraint("OBSERVATION", "openEHR-EHR-OBSERVATION.bp.v1", "data",
                    Constraint("HISTORY", "at0001", "events", Constraint("POINT_EVENT", "at0006", null))));
            // ConstraintAtPath walks the constraint tree with the same attribute[node id] steps as
            // data paths. An attribute that is absent from the tree gives null.
            Assert.Equal("POINT_EVENT", definition.ConstraintAtPath(Observation + "/data[at0001]/events[at0006]").RmTypeName);
            Assert.Null(definition.ConstraintAtPath(Observation + "/protocol"));

            // The composition starts with no content. Attaching the definition through IRmType
            // gives BuildPath the constraints it uses to create each missing node.
            Composition composition = new Composition { ArchetypeNodeId = "openEHR-EHR-COMPOSITION.encounter.v1", Name = new DvText("Encounter") };
            ((IRmType)composition).Constraint = definition;
            // The name predicate on the last step supplies the name of the new event.
            string eventPath = Observation + "/data[at0001]/events[at0006 and name/value='any event']";
            ((IRmType)composition).BuildPath(new Path(eventPath));

            // Each created node keeps the constraint it was built from, which is the same instance
            // ConstraintAtPath returns. Each node is also linked to its parent: the event's parent
            // is the history, whose parent is the observation.
            PointEvent<ItemStructure> anyEvent = (PointEvent<ItemStructure>)composition.ItemAtPath(eventPath);
            Assert.Equal("any event", anyEvent.Name.Value);
            Assert.Same(definition.ConstraintAtPath(eventPath), ((IRmType)anyEvent).Constraint);
            Assert.IsType<Observation>(anyEvent.Parent.Parent);
        }
    

        /// <summary>
        /// Minimal concrete builder. It passes a fixed version id and lifecycle state to the base
        /// with no audit or contribution, and its Validate returns a constant true, so the test
        /// exercises only node building.
        /// </summary>
        private class CheckedCompositionBuilder : CompositionBuilderBase
        {
            public CheckedCompositionBuilder(Composition composition)
                : base(new ObjectVersionId("8849182c-82ad-4088-a07f-48ead4180515::test.system::1"), null,
                    OpenEhrFactory.Instance.DvCodedText(VersionLifecycleState.complete), null, null, composition)
            {
            }

            protected override bool Validate()
            {
                return true;
            }
        }

        [Fact]
        public void CompositionBuilderAddsNodesFromTheTemplateAndSetsValuesAtPaths()
        {
            // Under content the template allows only the bp observation, and under items only the
            // at0004 element. Adding an observation with another archetype id is expected to fail
            // further down.
            CComplexObject definition = Constraint("COMPOSITION", "openEHR-EHR-COMPOSITION.encounter.v1", "content",
                Constraint("OBSERVATION", "openEHR-EHR-OBSERVATION.bp.v1", "data",
                    Constraint("HISTORY", "at0001", "events",
                        Constraint("POINT_EVENT", "at0006", "data", Constraint("ITEM_TREE", "at0003", "items", Constraint("ELEMENT", "at0004", null))))));
            // The observation added later is asserted to carry the language code en.
            Composition composition = new Composition { ArchetypeNodeId = "openEHR-EHR-COMPOSITION.encounter.v1", Name = new DvText("Encounter"),
                Language = new CodePhrase("en", "ISO_639-1") };
            ((IRmType)composition).Constraint = definition;
            ICompositionBuilder builder = new CheckedCompositionBuilder(composition);
            string eventAdded = null;
            // EventAdded supplies the path of an added event. The handler keeps the last one so it
            // can be compared with what AddPointEvent returned.
            builder.EventAdded += delegate(object sender, CompositionBuilderEventArgs e) { eventAdded = e.Path; };

            // Each Add call returns the path of the node it created, and the next call extends
            // that path. The observation path feeds the event call, and the event path feeds the
            // element calls.
            string observationPath = builder.AddObservation("/content", "openEHR-EHR-OBSERVATION.bp.v1", "Blood pressure");
            string eventPath = builder.AddPointEvent(observationPath + "/data[at0001]/events[at0006]", "any event", new DvDateTime("2024-01-02T10:00:00"));
            string systolicPath = builder.AddElement(eventPath + "/data[at0003]/items[at0004]", "Systolic");
            builder.SetQuantityValue(systolicPath, 120, "mm[Hg]");
            // The second element shares node id at0004 and is told apart by name, so its returned
            // path carries the name/value predicate. No Set call follows, so its value stays null.
            string diastolicPath = builder.AddElement(eventPath + "/data[at0003]/items[at0004]", "Diastolic");

            Assert.Equal(Observation, observationPath);
            Assert.Equal(eventPath, eventAdded);
            Assert.Equal(Items + "[at0004 and name/value='Diastolic']", diastolicPath);
            Assert.Equal("en", ((Observation)composition.ItemAtPath(observationPath)).Language.CodeString);
            Assert.Equal(120, ((DvQuantity)builder.ItemAtPath(Items + "[at0004, 'Systolic']/value")).Magnitude);
            Assert.Null(((Element)builder.ItemAtPath(diastolicPath)).Value);
            // An archetype id the definition does not allow under content makes AddObservation
            // throw an ApplicationException.
            Assert.Throws<ApplicationException>(() => builder.AddObservation("/content", "openEHR-EHR-OBSERVATION.other.v1", "Other"));

            // After the diastolic element is removed, only the systolic element carries at0004, so
            // the node-id path is unique again.
            builder.RemoveAtPath(diastolicPath);
            Assert.False(builder.PathExists(diastolicPath));
            Assert.True(builder.PathUnique(Items + "[at0004]"));
            // The builder acts as its own Version.
            Assert.Same(builder, builder.Version);
        }
    }
}
