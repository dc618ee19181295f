using System;
using System.IO;
using System.Xml.Serialization;
using GoldParser;
using EhrBankQueryObjectModel;
using TalroTor.Common;

namespace EqlParser
{
    /// <summary>
    /// Converts query text to the Query model through an XML step, and a Query back to text,
    /// optionally in refactored form.
    /// </summary>
    public class AQLSerializer
    {
        /// <summary>
        /// The serializer is built once, on first use, for the Query type with this default
        /// namespace; XML read by ReadXml must use the same namespace or it will not map onto the
        /// model.
        /// </summary>
        static TalroTor.Common.Lazy<XmlSerializer> lazySerializer = new TalroTor.Common.Lazy<XmlSerializer>(
            () => { return new XmlSerializer(typeof(Query), "TalroTor/EhrBank/EQOM"); });

        /// <summary>
        ///     Deserialises an AQL query into a Query Object Model Query object.
        /// </summary>
        /// <param name="aqlQuery">A string of AQL to be parsed</param>
        /// <returns></returns>
        /// <exception cref="EqlParserException">Thrown when an error occurs during the parsing of the AQL query</exception>
        public static EhrBankQueryObjectModel.Query Deserialise(string aqlQuery)
        {
            // Empty or null input is rejected before parsing with ApplicationException, not
            // EqlParserException.
            if (string.IsNullOrEmpty(aqlQuery)) throw new ApplicationException("aqlQuery must not be null or empty.");
            //Parse and convert the EqlQuery into an XML representation of the Query object
            var xml = ToXml(aqlQuery);
            //Deserialise the XML into the Query Object Model.
            var query = ReadXml(xml);

            return query;
        }

        public static string Serialise(EhrBankQueryObjectModel.Query query)
        {
            return Serialise(query, false);
        }

        /// <summary>
        ///     Parses the supplied AQL query and returns an XML document representing the Query Object Model.
        /// </summary>
        /// <param name="aqlQuery">A string of AQL to be parsed</param>
        /// <returns></returns>
        /// <exception cref="EqlParserException">Thrown when an error occurs during the parsing of the AQL query</exception>
        public static string ToXml(string aqlQuery)
        {
            return ParseQueryExpression(aqlQuery);
        }

        /// <summary>
        ///     Deserialises an XML representation of a Query Object Model Query object, into an actual query model object.
        /// </summary>
        /// <param name="aqlQueryXml">A string of XML to be deserialised into an actual query object</param>
        /// <returns></returns>
        public static EhrBankQueryObjectModel.Query ReadXml(string aqlQueryXml)
        {
            // ReadXml checks its own input because it is public and can be called without ToXml.
            if (string.IsNullOrEmpty(aqlQueryXml)) throw new ApplicationException("aqlQueryXml must not be null or empty.");
            using (TextReader reader = new StringReader(aqlQueryXml))
            {
                var query = lazySerializer.Value.Deserialize(reader) as EhrBankQueryObjectModel.Query;
                return query;
            }
        }

        /// <summary>
        ///     Serialises a query into an AQL string.
        /// </summary>
        /// <param name="query">A query to be serialised into a string. This should come from the Archetype Query Language object model.</param>
        /// <returns></returns>
        public static string Serialise(EhrBankQueryObjectModel.Query query, bool queryRefactor)
        {
            // A null query throws here; nothing is checked beforehand.
            return query.ToString(queryRefactor);
        }

        /// <summary>
        ///     Deserialises an AQL query into a query model, followed by refactoring
        ///     of the where clause into its orthogonal form, after which it is redeserialized into
        ///     a query model.
        /// </summary>
        /// <param name="aqlQuery">A string of AQL to be parsed</param>
        /// <returns></returns>
        /// <exception cref="EqlParserException">Thrown when an error occurs during the parsing of the EQL query</exception>
        public static EhrBankQueryObjectModel.Query Deserialise(string aqlQuery, bool queryRefactor)
        {
            // as normal
            var q = Deserialise(aqlQuery);

            // deserialisation, followed by refactoring
            // where required
            if (!queryRefactor) return q; // no refactoring ..
            // Refactoring happens only when asked and only when the model reports it is needed;
            // otherwise the first parse is returned unchanged.
            if (!q.NeedRefactoring()) return q; // no refactoring ..

            // apply refactor
            var aqlQuery1 = q.ToString(true);

            // re-deserialise
            q = Deserialise(aqlQuery1);

            return q;
        }

        /// <summary>
        /// The parser is created lazily on first use and then reused by all calls; the lock below
        /// depends on this single instance.
        /// </summary>
        private static TalroTor.Common.Lazy<EqlParser> lazyParser = new TalroTor.Common.Lazy<EqlParser>(() => new EqlParser());

        /// <summary>
        ///     This is sufficiently expensive
        ///     that we want to only deal lazily
        ///     with instantiation
        /// </summary>
        private static string ParseQueryExpression(string eqlString)
        {
            // get a lexer instance
            var p = lazyParser.Value;

            // The parser instance is shared by every caller, so parsing and reading its state
            // (line, token, stack, XML) must happen under one lock; releasing it between
            // ParseQuery and ToXml would let another thread overwrite the result.
            lock (lazyParser)
            {
                // parse the query
                ParseMessage message = p.ParseQuery(eqlString);

                switch (message)
                {
                    case ParseMessage.LexicalError:

                        // raise an error with the parse information
                        throw new EqlParserException("LEXICAL ERROR IN QUERY. Line " + p.CurrentLineNumber
                            + ". Cannot recognize token: " + p.CurrentToken.Data);

                    case ParseMessage.SyntaxError:

                        // unexpected token
                        // need to get the parse stack to
                        // see which tokens were valid
                        string expectingNames = "";
                        // On a syntax error the parser's token stack holds the symbols that were
                        // valid at that point, so their names form the "Expecting" list, separated
                        // by single spaces.
                        GoldParser.TokenStack expectedTokens = p.GetTokens();
                        for (int n = 0; n < expectedTokens.Count; n++)
                        {
                            expectingNames += " " + ((GoldParser.Symbol)expectedTokens[n]).Name;
                        }

                        // raise an error with the parse information
                        throw new EqlParserException("SYNTAX ERROR IN QUERY. Line " + p.CurrentLineNumber + ". Expecting: " + expectingNames.TrimStart());

                    case ParseMessage.Accept:
                        // Only an accepted parse yields XML; every other status ends in an
                        // exception, so callers never receive partial output.
                        string xml = p.ToXml();
                        // success - need to get the results
                        return xml;

                    case ParseMessage.InternalError:
                        throw new EqlParserException("INTERNAL ERROR IN QUERY! Something is horribly wrong");

                    case ParseMessage.CommentError:
                        throw new EqlParserException("COMMENT ERROR IN QUERY! Unexpected end of file");

                    // Any status not handled above is treated as a programming error rather than a
                    // query error, hence the different exception type.
                    default:
                        throw new InvalidOperationException("Unexpected parser status");
                }
            }
        }
    }
}
