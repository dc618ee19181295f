/*
 * Builds query object models by hand and checks the query text they print. It also checks that a
 * round trip through an XML serializer leaves them printing the same text. PathOf turns a
 * slash-separated path with bracketed node ids into attribute parts, and each bracket becomes an
 * archetype_node_id equality predicate. Compare applies "greater than" to the systolic path of
 * alias o. Text normalises line ends so that expected strings can use \n.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using EhrBankQueryObjectModel;
using Xunit;

namespace TemplateTool.Tests
{
    using Query = EhrBankQueryObjectModel.Query;

    public class QueryObjectModelTests
    {
        const string Systolic = "data[at0001]/events[at0006]/data[at0003]/items[at0004]/value/magnitude";

        /// <summary>
        /// Each step is split at its first '[': "events[at0006]" gives the attribute events with a
        /// predicate on at0006, while "value" gives an attribute with no predicate.
        /// </summary>
        static IdentifiedPath PathOf(string identifier, string path)
        {
            var parts = new List<IdentifiedAttribute>();
            foreach (string step in path.Split('/'))
            {
                int bracket = step.IndexOf('[');
                var part = new IdentifiedAttribute(bracket < 0 ? step : step.Substring(0, bracket));
                if (bracket >= 0)
                    part.Predicate = ArchetypePredicate(step.Substring(bracket + 1).TrimEnd(']'));
                parts.Add(part);
            }
            return new IdentifiedPath { Identifier = identifier, PathParts = parts.ToArray() };
        }

        /// <summary>
        /// Printed as the id in square brackets after the class and its alias, as the expected text
        /// below shows.
        /// </summary>
        static ArchetypeNodePredicate ArchetypePredicate(string id)
        {
            return new ArchetypeNodePredicate
            {
                Type = OperatorKind.Operator.op_eq,
                LeftExpr = new PathPredicateOperand("archetype_node_id"),
                RightExpr = new ValuePredicateOperand("string", id)
            };
        }

        static ComparableIdentifiedExpr Compare(string value)
        {
            // The value is carried as an integer-typed operand, and the left side is the systolic
            // path of o at every call.
            return new ComparableIdentifiedExpr(PathOf("o", Systolic), OperatorKind.Operator.op_gt, new ValueIdentifiedOperand("integer", value));
        }

        static string Text(Query query)
        {
            return query.ToString().Replace("\r\n", "\n");
        }

        [Fact]
        public void QueryWithContainmentAndWhereRoundTripsThroughXmlAndPrintsAsEql()
        {
            var observation = new PrimitiveClassExpr("OBSERVATION", "o") { Predicate = ArchetypePredicate("openEHR-EHR-OBSERVATION.blood_pressure.v1") };
            var composition = new PrimitiveClassExpr("COMPOSITION", "c")
            {
                Predicate = ArchetypePredicate("openEHR-EHR-COMPOSITION.encounter.v1"),
                Contains = new ContainsExpr(observation)
            };
            var systolic = PathOf("o", Systolic);
            systolic.Name = "systolic";
            var query = new Query
            {
                Select = new SequenceIdentifiedPathExpr(new List<IdentifiedPath> { systolic }),
                From = new PrimitiveClassExpr("EHR", "e") { Contains = new ContainsExpr(composition) },
                Where = Compare("140")
            };

            // EHR e has no predicate and prints without brackets; the selected path prints with
            // its name as an alias.
            string expected =
                "SELECT o/" + Systolic + " as systolic\n" +
                "FROM EHR e CONTAINS COMPOSITION c [openEHR-EHR-COMPOSITION.encounter.v1] CONTAINS OBSERVATION o [openEHR-EHR-OBSERVATION.blood_pressure.v1]\n" +
                "WHERE o/" + Systolic + " > 140";
            Assert.Equal(expected, Text(query));

            // Serialized to XML and read back. The query that is read must print the same text,
            // keep the innermost class's archetype id and keep the concrete operand type on the
            // right of the WHERE.
            var serializer = new XmlSerializer(typeof(Query));
            var xml = new StringWriter();
            serializer.Serialize(xml, query);
            var read = (Query)serializer.Deserialize(new StringReader(xml.ToString()));

            Assert.Equal(expected, Text(read));
            Assert.Equal("openEHR-EHR-OBSERVATION.blood_pressure.v1", ((PrimitiveClassExpr)read.From.Contains.ClassExpr).Contains.ClassExpr is PrimitiveClassExpr p ? p.ArchetypeId : null);
            Assert.IsType<ValueIdentifiedOperand>(((ComparableIdentifiedExpr)read.Where).RightOperand);
        }

        [Fact]
        public void PrintingWrapsContentClassesInACompositionAndPushesNegationDown()
        {
            var query = new Query
            {
                Select = new SequenceIdentifiedPathExpr(new List<IdentifiedPath> { PathOf("o", Systolic) }),
                From = new PrimitiveClassExpr("OBSERVATION", "o") { Predicate = ArchetypePredicate("openEHR-EHR-OBSERVATION.blood_pressure.v1") },
                Where = new UnaryBooleanIdentifiedExpr
                {
                    Type = OperatorKind.Operator.op_not,
                    Expression = new BinaryBooleanIdentifiedExpr(Compare("140"), OperatorKind.Operator.op_and, Compare("90"))
                }
            };

            // The FROM starts at an OBSERVATION, yet the printed text puts it inside a
            // COMPOSITION. The NOT over the AND is printed with each comparison negated and the
            // two joined by OR.
            string text = Text(query);

            Assert.Contains("FROM COMPOSITION CONTAINS OBSERVATION o [openEHR-EHR-OBSERVATION.blood_pressure.v1]", text);
            Assert.EndsWith("WHERE (NOT o/" + Systolic + " > 140 OR NOT o/" + Systolic + " > 90)", text);
        }

        [Fact]
        public void ClassesOfOneTypeNestedWithoutIdentifiersLeadToTheIdentifiedOne()
        {
            var observation = new PrimitiveClassExpr("OBSERVATION", "o");
            var inner = new PrimitiveClassExpr("SECTION", null) { Contains = new ContainsExpr(observation) };
            var outer = new PrimitiveClassExpr("SECTION", null) { Contains = new ContainsExpr(inner) };

            // Levels with no identifier give their class names and the identified class gives its
            // identifier, in order from outer to inner.
            Assert.Equal(new[] { "SECTION", "SECTION", "o" }, outer.FindTreePathForIdentifier("o"));
        }
    }
}
