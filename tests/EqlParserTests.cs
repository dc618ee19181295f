/*
 * Tests that AQL text parses into the query object model and prints back as text. Parse turns the
 * text into XML with AQLSerializer.ToXml and reads that XML into the model with ReadXml. Text
 * prints the model with ToString(false) and turns CRLF into LF, so expected strings can use \n.
 * The tests cover containment with predicates and WHERE, matches conditions, VERSION classes, TOP
 * and ORDER BY, boolean containment with parentheses, and the line-numbered errors raised for bad
 * syntax or unknown tokens.
 */
using EqlParser;
using EhrBankQueryObjectModel;
using Xunit;

namespace TemplateTool.Tests
{
    using Query = EhrBankQueryObjectModel.Query;

    public class EqlParserTests
    {
        /// <summary>
        /// The same path is used in the SELECT and in the WHERE of the first test.
        /// </summary>
        const string Systolic = "o/data[at0001]/events[at0006]/data[at0003]/items[at0004]/value/magnitude";

        // Text to XML and XML to the object model, as 013's Query does with AQLSerializer.
        static Query Parse(string aql)
        {
            return AQLSerializer.ReadXml(AQLSerializer.ToXml(aql));
        }

        static string Text(Query query)
        {
            // The CRLF line breaks in the printed text become LF, so the comparisons do not depend
            // on the platform's line endings.
            return query.ToString(false).Replace("\r\n", "\n");
        }

        [Fact]
        public void QueryWithContainmentAndWhereParsesIntoTheModelAndPrintsBackTheSameText()
        {
            string aql =
                "SELECT " + Systolic + " as systolic, c/name/value as name\n" +
                "FROM EHR e [ehr_id/value = '7d44b88c'] CONTAINS COMPOSITION c [openEHR-EHR-COMPOSITION.encounter.v1] CONTAINS OBSERVATION o [openEHR-EHR-OBSERVATION.blood_pressure.v1]\n" +
                "WHERE (" + Systolic + " > 140 AND c/name/value = 'Encounter')";

            Query query = Parse(aql);

            // The text comes back unchanged, so this input is already in printed form: upper-case
            // keywords, spaces around predicates and operators, and the WHERE in parentheses as
            // written.
            Assert.Equal(aql, Text(query));
            Assert.Equal("7d44b88c", query.GetEhrUid());
            // FROM nests: the EHR contains the composition, whose own Contains holds the
            // observation.
            var observation = (PrimitiveClassExpr)((PrimitiveClassExpr)query.From.Contains.ClassExpr).Contains.ClassExpr;
            Assert.Equal("openEHR-EHR-OBSERVATION.blood_pressure.v1", observation.ArchetypeId);
        }

        [Fact]
        public void MatchesConditionsReadIntoTheModelAndPrintBack()
        {
            string from = "\nFROM EHR e CONTAINS COMPOSITION c [openEHR-EHR-COMPOSITION.encounter.v1]\nWHERE ";

            // A list of strings is printed with spaces inside the braces, while a regex list keeps
            // its form. The third case shows matches inside a path predicate of the SELECT.
            Assert.Equal("SELECT c" + from + "c/name/value matches { 'a', 'b' }", Text(Parse("SELECT c" + from + "c/name/value matches {'a', 'b'}")));
            Assert.Equal("SELECT c" + from + "c/name/value matches {/enc.*/}", Text(Parse("SELECT c" + from + "c/name/value matches {/enc.*/}")));
            Assert.Equal("SELECT o/data[name/value matches {/any.*/}]", Text(Parse("SELECT o/data[name/value matches {/any.*/}] FROM EHR e CONTAINS OBSERVATION o")).Split('\n')[0]);
        }

        [Fact]
        public void VersionClassKeepsItsIdentifierAndTakesAUidPredicate()
        {
            // Version written in mixed case is accepted, and EHR takes a predicate with no
            // identifier.
            Query byUid = Parse("SELECT v FROM EHR[UID='7d44b88c'] CONTAINS Version v[uid='8e1f::sys::1'] CONTAINS COMPOSITION c");
            var version = (PrimitiveClassExpr)byUid.From.Contains.ClassExpr;
            Assert.Equal("v", version.Identifier);
            // The uid predicate is a comparison whose right side holds the value without its
            // quotes.
            Assert.Equal("8e1f::sys::1", ((ValuePredicateOperand)((ComparablePredicateExpr)version.Predicate).RightExpr).DataValue);
            Assert.Equal("c", ((PrimitiveClassExpr)version.Contains.ClassExpr).Identifier);

            Query all = Parse("SELECT v/uid/value FROM EHR[uid='7d44b88c'] CONTAINS VERSION v CONTAINS COMPOSITION c");
            // An EHR with no identifier prints its predicate straight after the word EHR.
            Assert.Equal("FROM EHR [uid = '7d44b88c'] CONTAINS VERSION v CONTAINS COMPOSITION c", Text(all).Split('\n')[1]);
            // all_versions is kept as a bracketed predicate of the version.
            Assert.Equal("FROM EHR e CONTAINS VERSION v [all_versions]", Text(Parse("SELECT v FROM EHR e CONTAINS VERSION v[all_versions]")).Split('\n')[1]);
        }

        [Fact]
        public void TopAndOrderByAreReadWithoutEnteringTheSelectOrWhere()
        {
            Query query = Parse("select top 10 forward c/name/value from EHR e contains COMPOSITION c[openEHR-EHR-COMPOSITION.encounter.v1] " +
                "where c/name/value = 'x' order by c/context/start_time/value descending, c/name/value");

            // TOP 10 FORWARD and ORDER BY do not appear in the printed text, yet the two order
            // paths are kept in query.OrderBy.
            Assert.Equal("SELECT c/name/value\nFROM EHR e CONTAINS COMPOSITION c [openEHR-EHR-COMPOSITION.encounter.v1]\nWHERE c/name/value = 'x'", Text(query));
            Assert.Equal(2, query.OrderBy.Paths.Count);
            Assert.Equal("c/context/start_time/value", query.OrderBy.Paths[0].ToString());
            // the short direction keywords are read as the long ones
            query = Parse("select c/name/value from EHR e contains COMPOSITION c order by c/context/start_time/value desc, c/name/value asc");
            // OrderBy.ToString prints only the paths, without directions.
            Assert.Equal("c/context/start_time/value, c/name/value", query.OrderBy.ToString());
        }

        [Fact]
        public void ContainsWithBooleanAndParenthesesKeepsItsGrouping()
        {
            string aql = "SELECT c\nFROM COMPOSITION c [openEHR-EHR-COMPOSITION.encounter.v1] CONTAINS (OBSERVATION o [openEHR-EHR-OBSERVATION.a.v1] OR EVALUATION v [openEHR-EHR-EVALUATION.b.v1])";

            Query query = Parse(aql);

            Assert.Equal(aql, Text(query));
            // The parenthesised OR becomes a BooleanClassExpr with op_or.
            Assert.Equal(OperatorKind.Operator.op_or, ((BooleanClassExpr)query.From.Contains.ClassExpr).Type);
            // Parentheses around a plain containment chain are dropped when it is printed.
            Assert.Equal("SELECT c\nFROM EHR e CONTAINS COMPOSITION c CONTAINS OBSERVATION o", Text(Parse("SELECT c FROM EHR e CONTAINS (COMPOSITION c CONTAINS OBSERVATION o)")));
        }

        [Fact]
        public void SyntaxAndLexicalErrorsRaiseEqlParserExceptionWithTheLineNumber()
        {
            var syntax = Assert.Throws<EqlParserException>(() => AQLSerializer.ToXml("SELECT c\nFROM EHR e /* first\nline */ CONTAINS COMPOSITION c\nWHERE c/name/value = = 'x'"));
            Assert.StartsWith("SYNTAX ERROR IN QUERY. Line 4. Expecting: String Integer", syntax.Message);

            var lexical = Assert.Throws<EqlParserException>(() => AQLSerializer.ToXml("SELECT c\nFROM EHR e CONTAINS COMPOSITION c ~"));
            Assert.Equal("LEXICAL ERROR IN QUERY. Line 2. Cannot recognize token: ~", lexical.Message);
        }
    }
}
