/*
 * Holds one query in two forms, its text and the XML object-model form that AQLSerializer.ToXml
 * produces, and rewrites, renders and sends it to an IOpenEhrServer. Setting QueryStatement stores
 * the text and converts it to XML. The EhrUid setter and SubstituteParameters work on fresh loads
 * of that XML: the first writes back an EHR id, the second returns a copy with parameter operands
 * replaced by literal values. Before a run, GetQueryStatement sends either the stored text or,
 * when parameters were added, the substituted XML printed through the object model. The static
 * Build and Get...EqlExpr helpers walk the XML by element name and xsi:type and assemble query
 * text, recursing into nested boolean, contains and predicate elements. Several helpers move the
 * navigator they are handed, so each caller depends on where the previous helper left it.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Security;
using System.Text.RegularExpressions;
using EqlParser;
using EhrBankQueryObjectModel;
using System.Collections.Generic;

using DesignByContract;
using TalroTor.EhrBank;

namespace TalroTor.EhrGate.Query
{
    /// <summary>
    /// Represents an extended ehr query that can be execueted
    /// on the VirtualEhrApi (<see cref="TalroTor.EhrGate.IEhrGateManager"/>)
    /// </summary>
    [Serializable]
    public class Query
    {

        #region Constants

        /// <summary>
        /// Namespace that every lookup through MoveToChild, SelectChildren and MoveToFollowing
        /// passes, so only elements in it are found; the comparisons on Name elsewhere do not check
        /// it.
        /// </summary>
        private const String queryXmlDefaultNamespace = "TalroTor/EhrBank/EQOM";
        /// <summary>
        /// Standard XML Schema instance namespace; the xsi:type attribute read through it decides
        /// which rendering or rewriting branch handles each element.
        /// </summary>
        private const String queryXmlXsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

        #endregion

        #region Fields

        /// <summary>
        /// XML form of the query, filled by the QueryStatement setter and replaced by the EhrUid
        /// setter; it stays null until QueryStatement is set, and EhrUid's setter,
        /// SubstituteParameters and the QueryStatement getter all load it.
        /// </summary>
        private string queryStatementXml = null;
        /// <summary>
        /// Id under which RunQuery submits the query and RetrieveResults later fetches its results;
        /// Execute, RunQuery and RetrieveResults require it to be non-empty, while
        /// ExecuteAndRetrieve does not use it.
        /// </summary>
        private string queryId = null;
        /// <summary>
        /// Literal ehr id captured by the latest successful HasEhrIdPredicate match; it is an empty
        /// string when that predicate named a parameter instead of a quoted id.
        /// </summary>
        private string original_ehr_id_value = null;
        /// <summary>
        /// Parameter name, without the $, captured by the latest successful HasEhrIdPredicate
        /// match; it is empty when the predicate held a quoted id.
        /// </summary>
        private string ehr_id_parameter_name = null;
        /// <summary>
        /// Query text as last set or regenerated; HasEhrIdPredicate matches against it and
        /// GetQueryStatement sends it unchanged when no parameters were added.
        /// </summary>
        private string originalQueryStatement = null;

        /// <summary>
        /// Parameters kept unique by name through AddParameter; SubstituteParameters reads their
        /// values, and the EhrUid getter looks one up when the ehr id is a parameter.
        /// </summary>
        private List<QueryParameter> queryParameters = new List<QueryParameter>();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new query
        /// </summary>
        public Query()
        { }
        /// <summary>
        /// Creates a query with the given queryId
        /// </summary>
        /// <param name="queryId">The id of the query to create</param>
        public Query(string queryId)
        {
            // Only the id is stored; QueryStatement must still be set before the query can be
            // rendered, rewritten or run.
            this.queryId = queryId;
        }

        #endregion

        #region Properties

        /// <summary>
        /// If the query has an 'ehr id' predicate the value will be returned. If
        /// not the string will be null
        /// </summary>
        public String EhrUid
        {

            // Each read calls HasEhrIdPredicate first, which overwrites the two captured ehr id
            // fields, so the result follows the current query text and not an earlier match.
            get
            {

                // When the text has no ehr id predicate, null is returned even if a parameter
                // holding an id was added.
                if (HasEhrIdPredicate() == false)
                {
                    return null;
                }

                // An empty captured value means the predicate used a parameter, as in FROM EHR
                // e[ehr_id/value=$ehrId], so the value has to come from the parameter list.
                if (string.IsNullOrEmpty(original_ehr_id_value))
                {
                    if (string.IsNullOrEmpty(ehr_id_parameter_name))
                    {
                        // A predicate that matched with neither a quoted id nor a parameter name
                        // is rejected here with ApplicationException.
                        throw new ApplicationException("If the query has ehr_id predicate and if ehr_id_value is null or empty, the ehr_id_parameter must not be null or empty.");
                    }
                    else
                    {
                        // Exact, case-sensitive lookup of the captured name, e.g. ehrId from
                        // $ehrId; it yields null when no parameter of that name was added.
                        string parameterValue = GetParameterValueByName(ehr_id_parameter_name);
                        if (!string.IsNullOrEmpty(parameterValue))
                        {
                            return parameterValue;
                        }
                    }
                }
                // Reached for a quoted id, e.g. abc-123 from ehr[uid='abc-123'], and also when the
                // named parameter is missing or empty, in which case the captured value returned
                // here is the empty string.
                return original_ehr_id_value;
            }

            // Writes the id into the XML form: it fills an existing ehr predicate's literal value
            // or parameter, otherwise it rebuilds From as an EHR class with a uid predicate that
            // contains the original class, and finally regenerates the query text from the new
            // XML.
            set
            {
                Check.Require((!string.IsNullOrEmpty(value)), "EhrId cannot be null or empty.");

                XmlDocument queryXmlDocument = new XmlDocument();
                // With no resolver, LoadXml does not try to fetch external DTDs or entities that
                // the stored text refers to.
                queryXmlDocument.XmlResolver = null;
                // Loads queryStatementXml, so QueryStatement must have been set before this setter
                // is used.
                queryXmlDocument.LoadXml(this.queryStatementXml);

                XPathNavigator itemNav = queryXmlDocument.CreateNavigator();
                // Moves from the document node to the root element, so that From can be looked up
                // among the root's children.
                itemNav.MoveToFirstChild();
                // Only From elements that are direct children of the root and in the query
                // namespace are found; when none exists the final else throws
                // NotSupportedException.
                XPathNodeIterator fromIterator = itemNav.SelectChildren("From", queryXmlDefaultNamespace);

                //this returns: From
                if (fromIterator.Count > 0)
                {

                    // Only the first From element is examined and rewritten.
                    fromIterator.MoveNext();
                    XPathNavigator fromNav = fromIterator.Current;

                    // The first ClassName child of From decides the branch; if From has no
                    // ClassName, none of the branches below run and the setter returns without
                    // changing anything.
                    XPathNodeIterator className = fromNav.SelectChildren("ClassName", queryXmlDefaultNamespace);

                    if (className.MoveNext())
                    {
                        //this returns: From > ClassName
                        XPathNavigator classNameNav = className.Current;

                        // Set by whichever branch places the id; the XML and text are written back
                        // only when it is true, otherwise NotSupportedException is thrown.
                        bool ehrValueIsInserted = false;

                        //check if query has ehr_id predicate
                        if (String.Compare(classNameNav.Value, "ehr", true) == 0)
                        {


                            // The sibling directly after an ehr ClassName must be named Predicate;
                            // an ehr class without one is rejected rather than given a new
                            // predicate.
                            if (classNameNav.MoveToNext())
                            {
                                //if Predicate exists
                                if (classNameNav.Name == "Predicate")
                                {


                                    //there can be two options. Value predicate or parameter predicate
                                    if (classNameNav.MoveToFollowing("RightExpr", queryXmlDefaultNamespace))
                                    {
                                        // A parameter operand keeps its $name in the XML; the id
                                        // becomes that parameter's value and is put into the query
                                        // later by SubstituteParameters.
                                        if (classNameNav.GetAttribute("type", queryXmlXsiNamespace) == "ParameterPredicateOperand")
                                        {

                                            if (classNameNav.MoveToChild("Name", queryXmlDefaultNamespace))
                                            {
                                                // The parameter name as stored in the XML, without
                                                // the $ that rendering adds in front of it.
                                                string parameterName = classNameNav.Value;
                                                // This goes through AddParameter, so a parameter of
                                                // the same name only takes the new value.
                                                QueryParameter param = new QueryParameter(parameterName, value);
                                                this.AddParameter(param);
                                                ehrValueIsInserted = true;
                                            }
                                            else
                                            {
                                                throw new NotSupportedException("The query XML string is not valid.<RightExpr xsi:type=\"ParameterPredicateOperand\"> must have a childe element <Name>");
                                            }
                                        }
                                        //it is a value operator then
                                        else if (classNameNav.GetAttribute("type", queryXmlXsiNamespace) == "ValuePredicateOperand")
                                        {
                                            // A literal operand has its DataValue text replaced in
                                            // place; an equal value still counts as inserted, so
                                            // the text is regenerated below either way.
                                            if (classNameNav.MoveToChild("DataValue", queryXmlDefaultNamespace))
                                            {
                                                if (classNameNav.Value != value)
                                                {
                                                    classNameNav.SetValue(value);
                                                    ehrValueIsInserted = true;
                                                }
                                                else
                                                {
                                                    ehrValueIsInserted = true;
                                                }
                                            }
                                            else
                                            {
                                                throw new NotSupportedException("<RightExpr xsi:type=\"ValuePredicateOperand\"> element must have a <DataValue> child element");
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    throw new NotSupportedException("<ClassName>EHR</ClassName> should have a predicate.");
                                }
                            }
                            else
                            {
                                throw new NotSupportedException("<ClassName>EHR</ClassName> should have a predicate.");
                            }
                        }
                        //check if query has not Ehr_id predicate
                        if (!ehrValueIsInserted && fromNav.MoveToFirstChild())
                        {
                            // Only a non-ehr first class gets a new EHR ClassName; fromNav stays
                            // on the original ClassName while the new siblings are inserted ahead
                            // of it.
                            if (String.Compare(fromNav.Value, "ehr", true) != 0)
                            {
                                fromNav.InsertBefore("<ClassName>EHR</ClassName>");
                            }
                            // Adds the predicate uid = id as a string literal;
                            // SecurityElement.Escape turns characters such as < and & into
                            // entities so the id parses as plain text of DataValue.
                            fromNav.InsertBefore(@"<Predicate xsi:type=""ComparablePredicateExpr""><Type>op_eq</Type><LeftExpr xsi:type=""PathPredicateOperand""><PathParts xsi:type=""ArrayOfPredicateAttribute""><PredicateAttribute><Name>uid</Name></PredicateAttribute></PathParts></LeftExpr><RightExpr xsi:type=""ValuePredicateOperand""><DataType>string</DataType><DataValue>"
                                                  + SecurityElement.Escape(value) + "</DataValue></RightExpr></Predicate>");
                            // An empty Contains placeholder is inserted last, so From now reads:
                            // EHR ClassName, uid Predicate, Contains, then the original ClassName
                            // followed by its old siblings.
                            fromNav.InsertBefore("<Contains></Contains>");


                            // The clone marks the original ClassName, because AppendChild copies
                            // the node a navigator points at while fromNav moves elsewhere.
                            XPathNavigator tmpLocatioNavigator = fromNav.Clone();
                            // Steps back to the new Contains, gives it a PrimitiveClassExpr child,
                            // copies the original ClassName into that child, then steps forward to
                            // the original node and deletes it, which leaves fromNav on the From
                            // element.
                            fromNav.MoveToPrevious();
                            fromNav.AppendChild("<ClassExpr xsi:type=\"PrimitiveClassExpr\"></ClassExpr>");
                            fromNav.MoveToFirstChild();
                            fromNav.AppendChild(tmpLocatioNavigator);
                            fromNav.MoveToParent();
                            fromNav.MoveToNext();
                            fromNav.DeleteSelf();
                            // Goes to the first Contains child of From, which is the new one
                            // because it was inserted before any original Contains.
                            fromNav.MoveToChild("Contains", queryXmlDefaultNamespace);

                            // Moves each remaining original sibling (Identifier, Predicate,
                            // Contains and so on) into the ClassExpr the same way until the new
                            // Contains is From's last child; in structure, FROM COMPOSITION c
                            // becomes FROM EHR[uid='x'] CONTAINS COMPOSITION c.
                            while (fromNav.MoveToNext())
                            {
                                tmpLocatioNavigator = fromNav.Clone();
                                fromNav.MoveToPrevious();
                                fromNav.MoveToFirstChild();
                                fromNav.AppendChild(tmpLocatioNavigator);
                                fromNav.MoveToParent();
                                fromNav.MoveToNext();
                                fromNav.DeleteSelf();
                                fromNav.MoveToChild("Contains", queryXmlDefaultNamespace);
                            }
                            ehrValueIsInserted = true;
                        }


                        // Both forms are kept in step: the text is regenerated from the new XML
                        // through the object model, so later execution and HasEhrIdPredicate work
                        // on the updated query.
                        if (ehrValueIsInserted)
                        {
                            queryStatementXml = queryXmlDocument.OuterXml;
                            originalQueryStatement = Query.GetAqlQuery(queryStatementXml);
                            return;
                        }
                        else if (!ehrValueIsInserted)
                        {
                            throw new NotSupportedException("EhrId has not been inserted into the query.");
                        }

                    }

                }
                else
                {
                    // Thrown when the root element has no From child in the query namespace.
                    throw new NotSupportedException("The query XML string is not valid.");
                }

            }

        }


        /// <summary>
        /// Checks if the query has an EhrId predicator is is 
        /// the form: ehr[ehr_id/value = 'uid']
        /// </summary>
        /// <returns>True if the query has an EhrId-predicate</returns>
        public bool HasEhrIdPredicate()
        {
            // Looks for FROM EHR, an optional alias, then a bracket predicate on ehr_id,
            // ehr_id/value, uid or ehrUid equal to a quoted id of letters, digits and hyphens or
            // to a $parameter; FROM EHR e[ehr_id/value='ab-12'] captures ehr_id_value ab-12, and
            // FROM EHR[uid=$id] captures ehr_id_parameter id.
            string matchString =
                ".*from\\s+ehr(\\s+[a-z0-9_]*)?\\s*(\\[((ehr_id(/value)?)|uid|ehrUid)\\s*=\\s*((\\'(?<ehr_id_value>[a-z0-9\\-]+)\\')|(\\$(?<ehr_id_parameter>[a-z_0-9^ ]+)))\\]).*";

            // Matched case-insensitively against the stored text, so FROM, EHR and the field names
            // may be written in any case.
            Match m = Regex.Match(originalQueryStatement, matchString, RegexOptions.IgnoreCase);

            if (!m.Success)
            {
                // On no match the two captured fields keep whatever an earlier match left in them.
                return false;
            }

            GroupCollection groups = m.Groups;


            // Both fields are overwritten on every match; a group that took no part yields an
            // empty string, not null, which the EhrUid getter treats as absent through
            // IsNullOrEmpty.
            this.original_ehr_id_value = groups["ehr_id_value"].Value;
            this.ehr_id_parameter_name = groups["ehr_id_parameter"].Value;


            return true;
        }

        /// <summary>
        /// Adds a queryParameter to the query
        /// </summary>
        /// <param name="paramToAdd">The parameter to add.</param>
        public void AddParameter(QueryParameter paramToAdd)
        {
            // Names are compared exactly and case-sensitively; on a match the stored object's
            // value is overwritten and the passed object is not kept, so the list never holds two
            // parameters of one name.
            bool alreadyExists = false;
            foreach (QueryParameter param in this.queryParameters)
            {
                if (param.Name == paramToAdd.Name)
                {
                    param.Value = paramToAdd.Value;
                    alreadyExists = true;
                    break;
                }
            }


            if (!alreadyExists)
            {
                this.queryParameters.Add(paramToAdd);
            }
        }

        /// <summary>
        /// Linear search returning the value of the first parameter with exactly this name, or null
        /// when there is none.
        /// </summary>
        private String GetParameterValueByName(string name)
        {
            foreach (QueryParameter param in this.queryParameters)
            {
                if (param.Name == name)
                {
                    return param.Value;
                }
            }
            return null;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Executes the query in the EhrBank.
        /// </summary>
        /// <param name="server"></param>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        [Obsolete("Use RunQuery")]
        public int Execute(IOpenEhrServer server, string sessionId)
        {
            // The queryId is sent with the statement so the server's results can later be fetched
            // under it through RetrieveResults.
            Check.Require(!string.IsNullOrEmpty(this.queryId), "QueryId must not be null or empty");
            
            // Parameters are substituted here when any were added, so they must be set before this
            // call; see GetQueryStatement.
            string queryString = this.GetQueryStatement();
            server.RunQuery(sessionId, this.queryId, queryString);
            // Returns 0 in every case; nothing about the server call's outcome is passed back.
            return 0;

        }

        /// <summary>
        /// "Runs the query in the EhrBank. All results and the uids of the ehrs that was found they can be retireved later calling the <see cref="RetrieveResults"/>-function
        /// whith the same queryId. To RunQuery its expected that the parameters are already set
        /// </summary>
        /// <param name="server"></param>
        /// <param name="sessionId"></param>
        /// <param name="timeCommitted"></param>
        public void RunQuery(IOpenEhrServer server, string sessionId, string timeCommitted)
        {
            // Parameters have to be added before this call, because substitution happens while the
            // statement is built.
            Check.Require(!string.IsNullOrEmpty(this.queryId), "QueryId must not be null or empty");
            String queryString = this.GetQueryStatement();
            // Only submits the statement; results stay on the server until RetrieveResults is
            // called with the same queryId.
            server.RunQuery(sessionId, this.queryId, queryString, timeCommitted);
        }

        /// <summary>
        /// Chooses the text to send: with parameters, every parameter operand in a copy of the XML
        /// is replaced and the copy is printed through the object model; without parameters the
        /// stored text goes out as is, so any $name in it reaches the server unreplaced.
        /// </summary>
        private string GetQueryStatement()
        {

            /**If the the qweryParameters is not empty the parameters MUST be substituted before executing the query */
            if (this.queryParameters != null && this.queryParameters.Count > 0)
            {

                // Throws if the XML holds a parameter operand with no parameter of that name, so
                // every parameter the query uses must be added.
                string queryXml = this.SubstituteParameters();

                // Even when no operand was replaced, the text is regenerated from the XML instead
                // of taken from originalQueryStatement.
                string queryString = Query.GetAqlQuery(queryXml);

                return queryString;

            }
            else
            {
                return this.originalQueryStatement;
            }
        }

        /// <summary>
        /// Retrieves the next bunch of results for the given query. 
        /// </summary>
        /// <param name="server"></param>
        /// <param name="sessionId"></param>
        /// <param name="maxToRetrieve"></param>
        /// <returns></returns>
        public IResultSet RetrieveResults(IOpenEhrServer server, string sessionId, int maxToRetrieve)
        {
            Check.Require(!string.IsNullOrEmpty(this.queryId), "QueryId must not be null or empty");
            // Fetches at most maxToRetrieve of the results the server holds under this queryId
            // from an earlier RunQuery or Execute.
            IResultSet results = server.RetreiveResults(sessionId, this.queryId, maxToRetrieve);
            return results;
        }

        /// <summary>
        /// Executes the query and returns the first max results
        /// </summary>
        /// <param name="server">The OpenEhrServer to exceute the query on.</param>
        /// <param name="sessionId">A valid session id.</param>
        /// <returns>Result set</returns>
        public IResultSet ExecuteAndRetrieve(IOpenEhrServer server, string sessionId)
        {
            // Passes a null timeCommitted through to the server unchanged.
            return ExecuteAndRetrieve(server, sessionId, null);
        }

        /// <summary>
        /// Executes the query and returns the first max results.
        /// </summary>
        /// <param name="server">The OpenEhrServer to exceute the query on.</param>
        /// <param name="sessionId">A valid session id.</param>
        /// <param name="timeCommitted">The time to check commit times on</param>
        /// <returns>Result set</returns>
        public IResultSet ExecuteAndRetrieve(IOpenEhrServer server, string sessionId, string timeCommitted)
        {
            // Checks the XML form instead of queryId, since this path runs the statement directly
            // and sends no id.
            Check.Require(!string.IsNullOrEmpty(this.queryStatementXml), "query statement must be set");
            string queryString = this.GetQueryStatement();

            // Runs and returns results in a single call; unlike RunQuery, no queryId is sent with
            // the statement.
            IResultSet result = server.ExcecuteQuery(sessionId, queryString, timeCommitted);
            return result;
        }


        /// <summary>
        /// Gets or sets the query string.
        /// </summary>
        /// <value>The query statement string.</value>
        public string QueryStatement
        {
            get
            {

                // The getter rebuilds the text by walking the XML with BuildQueryStatement, so it
                // can differ in spacing and form from the text that was set.
                string queryString = BuildQueryStatement(this.queryStatementXml);

                return queryString;
            }
            set
            {
                Check.Require(!String.IsNullOrEmpty(value), "value (queryStatement) must not be null or empty.");
                // The text is stored before conversion, so if ToXml throws, the new text is left
                // beside the previous XML form.
                this.originalQueryStatement = value;
                // Parses the text into the XML object-model form that every rewrite and rendering
                // in this class works on.
                this.queryStatementXml = AQLSerializer.ToXml(value);

            }

        }

        /// <summary>
        /// Replaces every parameter operand in the query XML with the value of the query parameter of the same name.
        /// If the query has no parameter operands the original query XML is returned.
        /// </summary>
        /// <returns></returns>
        public string SubstituteParameters()
        {
            Check.Require(this.queryParameters != null, "The parameters list must not be null in SubstituteParameter function");
            // Works on a fresh load of queryStatementXml, so the stored XML itself is never
            // changed here and the method can be called again with other parameter values.
            XmlDocument queryXmlDocument = new XmlDocument();
            queryXmlDocument.XmlResolver = null;
            queryXmlDocument.LoadXml(this.queryStatementXml);

            XPathNavigator navigator = queryXmlDocument.CreateNavigator();
            XmlNamespaceManager nsmgr =
               new XmlNamespaceManager(queryXmlDocument.NameTable);
            // The xsi prefix must be registered for the XPath below; it maps to the
            // schema-instance namespace whatever prefix the document itself uses.
            nsmgr.AddNamespace("xsi", Query.queryXmlXsiNamespace);


            //select all parameter operand nodes
            string xPathExptession = "//*[@xsi:type='ParameterPredicateOperand']";
            // Selects every element anywhere in the document whose xsi:type is
            // ParameterPredicateOperand, whether a predicate RightExpr or a where-clause
            // RightOperand.
            XPathExpression expr =
                navigator.Compile(xPathExptession);
            expr.SetContext(nsmgr);


            XPathNodeIterator parameters = navigator.Select(expr);

            // With no parameter operands the stored XML is returned untouched, even when
            // parameters were added.
            if (parameters.Count > 0)
            {
                List<QueryParameter> queryParametersToRemove = new List<QueryParameter>();
                // The loop condition reads the parameters variable afresh each turn, so after a
                // re-select it continues with the first operand still typed as a parameter, which
                // is the next one not yet replaced.
                while (parameters.MoveNext())
                {

                    XPathNavigator parameter = parameters.Current;

                    // An element's Value is the concatenated text of all its descendants, which
                    // for an operand holding only Name is the parameter name without $.
                    String parameterName = parameter.Value;
                    bool hasBeenSubstituted = false;

                    // Every parameter operand must have a Name child; one without it aborts with
                    // InvalidOperationException.
                    if (parameter.MoveToChild("Name", queryXmlDefaultNamespace))
                    {

                        // Matched by exact name; parameters that no operand in the query uses are
                        // simply ignored.
                        foreach (QueryParameter queryParameter in this.queryParameters)
                        {
                            string parName = queryParameter.Name;
                            if (parameterName == parName)
                            {
                                // InsertAfter puts each node directly after Name, so inserting
                                // DataValue first and DataType second yields Name, DataType,
                                // DataValue; the value is escaped so it stays element text.
                                parameter.InsertAfter("<DataValue>" + SecurityElement.Escape(queryParameter.Value) + "</DataValue>");
                                parameter.InsertAfter("<DataType>string</DataType>");

                                // Retypes the operand so it reads as a literal: a predicate
                                // RightExpr becomes ValuePredicateOperand and a where-clause
                                // RightOperand becomes ValueIdentifiedOperand, matching the
                                // DataType and DataValue children just added.
                                parameter.MoveToParent();
                                if (parameter.Name == "RightExpr")
                                {
                                    if (parameter.MoveToAttribute("type", queryXmlXsiNamespace))
                                    {
                                        parameter.SetValue("ValuePredicateOperand");
                                    }
                                }
                                else if (parameter.Name == "RightOperand")
                                {
                                    if (parameter.MoveToAttribute("type", queryXmlXsiNamespace))
                                    {
                                        parameter.SetValue("ValueIdentifiedOperand");
                                    }
                                }

                                // After MoveToAttribute the navigator sits on the attribute, so it
                                // steps back to the element, finds Name again and deletes it,
                                // leaving only DataType and DataValue.
                                if (parameter.MoveToParent() && parameter.MoveToChild("Name", queryXmlDefaultNamespace))
                                {
                                    parameter.DeleteSelf();
                                    queryParametersToRemove.Add(queryParameter);

                                    //reexceute the expression in order to have the new values.
                                    parameters = navigator.Select(expr);

                                }

                                // Set even if the Name removal did not run, so the exception below
                                // fires only when no parameter had this operand's name.
                                hasBeenSubstituted = true;

                            }
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("Invalid queryXmlString");
                    }
                    // An operand with no matching parameter stops the whole substitution, e.g.
                    // $ehrId in the query with no parameter named ehrId added.
                    if (!hasBeenSubstituted)
                    {
                        throw new NotSupportedException("The query parameter (" + parameterName + ") has not been substituted.");
                    }


                }


                // Returns the modified copy; GetQueryStatement turns it into text through
                // GetAqlQuery.
                return queryXmlDocument.OuterXml;
            }
            else
            {
                return this.queryStatementXml;
            }
        }

        private static string GetAqlQuery(string queryStatementXml)
        {

            Check.Require(!string.IsNullOrEmpty(queryStatementXml), "queryStatementXml must not be null or empty.");
            // Reads the XML back into the query object model and prints it; this is how text is
            // regenerated whenever the XML has been changed.
            EhrBankQueryObjectModel.Query query = AQLSerializer.ReadXml(queryStatementXml);


            return query.ToString();
        }

        /// <summary>
        /// Creates the query statement
        /// </summary>
        /// <param name="queryStatementXml"></param>
        /// <returns></returns>
        public static string BuildQueryStatement(string queryStatementXml)
        {

            string resultString = "";

            // Renders the three clauses SELECT, FROM and WHERE, each from a fresh navigator,
            // because the helpers move the navigator they are given and leave it inside the clause
            // they rendered.
            XmlDocument queryXmlDocument = new XmlDocument();
            queryXmlDocument.XmlResolver = null;
            queryXmlDocument.LoadXml(queryStatementXml);

            XPathNavigator itemNav = queryXmlDocument.CreateNavigator();
            itemNav.MoveToFirstChild();

            //select

            if (itemNav.MoveToChild("Select", Query.queryXmlDefaultNamespace))
            {
                // Adds SELECT with its comma-separated paths, e.g. SELECT o/data as bp.
                resultString += GetSelectEqlExpr(itemNav);
            }



            // A bare FROM keyword is emitted even when the XML has no From element.
            string fromEqlExpr = "FROM";

            itemNav = queryXmlDocument.CreateNavigator();
            itemNav.MoveToFirstChild();

            if (itemNav.MoveToChild("From", Query.queryXmlDefaultNamespace))
            {
                fromEqlExpr = GetFromEqlExpr(itemNav);
            }
            // Joined with one space, so without a Select element the result starts with a space.
            resultString = resultString + " " + fromEqlExpr;



            string whereEqlExpr = "";
            itemNav = queryXmlDocument.CreateNavigator();
            itemNav.MoveToFirstChild();

            if (itemNav.MoveToChild("Where", Query.queryXmlDefaultNamespace))
            {
                // The returned text already begins with " WHERE ", so it is appended with no
                // separator; with all three parts the result reads like SELECT o/data FROM
                // COMPOSITION c WHERE (...).
                whereEqlExpr = GetWhereEqlExpr(itemNav);
            }
            if (!String.IsNullOrEmpty(whereEqlExpr))
            {
                resultString = resultString + whereEqlExpr;
            }


            return resultString;
        }

        private static String GetWhereEqlExpr(XPathNavigator where)
        {
            // Both binary and unary boolean types contain BooleanIdentifiedExpr and go to the
            // boolean renderer, a plain ComparableIdentifiedExpr goes to the comparison renderer,
            // and any other type throws NotSupportedException.
            if (where.GetAttribute("type", queryXmlXsiNamespace).Contains("BooleanIdentifiedExpr"))
            {
                return " WHERE " + GetBooleanIdentifiedEqlExpr(where);
            }
            else if (where.GetAttribute("type", queryXmlXsiNamespace) == "ComparableIdentifiedExpr")
            {
                return " WHERE " + GetComparableIdentifiedEqlExpr(where);
            }
            throw new NotSupportedException();

        }

        private static String GetBooleanIdentifiedEqlExpr(XPathNavigator booleanIdentifiedExpr)
        {
            // Works on a clone so the caller's navigator stays put; the recursive calls below
            // clone again for the same reason.
            XPathNavigator booleanIdentifiedCopy = booleanIdentifiedExpr.Clone();
            string resultString = null;
            // Binary form: Type first, then LeftExpr and RightExpr, each either a comparison or
            // another boolean expression.
            if (booleanIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) == "BinaryBooleanIdentifiedExpr")
            {
                if (booleanIdentifiedCopy.MoveToFirstChild())
                {

                    string operatorString = "";
                    // If the first child is not Type the operator stays empty, and that first
                    // child is never rendered because the loop starts at its next sibling.
                    if (booleanIdentifiedCopy.Name == "Type")
                    {
                        operatorString = GetOperatorTypeEqlExpr(booleanIdentifiedCopy.Value);
                    }

                    while (booleanIdentifiedCopy.MoveToNext())
                    {
                        // LeftExpr starts the text and RightExpr appends to it, so LeftExpr must
                        // come first; two comparisons joined by op_and give (p1 =1 AND p2 =2).
                        if (booleanIdentifiedCopy.Name == "LeftExpr" && booleanIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) == "ComparableIdentifiedExpr")
                        {
                            string tmp = GetComparableIdentifiedEqlExpr(booleanIdentifiedCopy);
                            resultString = tmp + " " + operatorString + " ";
                        }
                        else if (booleanIdentifiedCopy.Name == "LeftExpr" && booleanIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace).Contains("BooleanIdentifiedExpr"))
                        {
                            string tmp = GetBooleanIdentifiedEqlExpr(booleanIdentifiedCopy);
                            resultString = tmp + " " + operatorString + " ";
                        }
                        else if (booleanIdentifiedCopy.Name == "RightExpr" && booleanIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) == "ComparableIdentifiedExpr")
                        {
                            string tmp = GetComparableIdentifiedEqlExpr(booleanIdentifiedCopy);
                            resultString += tmp;
                        }
                        else if (booleanIdentifiedCopy.Name == "RightExpr" && booleanIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace).Contains("BooleanIdentifiedExpr"))
                        {
                            string tmp = GetBooleanIdentifiedEqlExpr(booleanIdentifiedCopy);
                            resultString += tmp;
                        }

                        else
                        {
                            throw new InvalidOperationException("A ComparableIdentifiedExpr must have a LeftOperand and a rightOperand. Other elements are not allowed.");
                        }
                    }

                }
            }
            else if (booleanIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) == "UnaryBooleanIdentifiedExpr")
            {
                // Unary form: Type, then an Expression child holding a boolean, unary or
                // comparison expression; op_not over EXISTS o/data gives (NOT EXISTS o/data ).
                if (booleanIdentifiedCopy.MoveToFirstChild())
                {
                    string operatorString = "";
                    if (booleanIdentifiedCopy.Name == "Type")
                    {
                        operatorString = GetOperatorTypeEqlExpr(booleanIdentifiedCopy.Value);
                    }

                    if (booleanIdentifiedCopy.MoveToNext())
                    {
                        if(booleanIdentifiedCopy.Name != "Expression"){
                            throw new ApplicationException("name must be Expression");
                        }

                        string type = booleanIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace);
                        
                        string tmp = null;
                        if(type.Contains("BooleanIdentifiedExpr")){
                            tmp = GetBooleanIdentifiedEqlExpr(booleanIdentifiedCopy);
                            resultString = operatorString + " " + tmp + " ";
                        }else if(type == "UnaryIdentifiedExpr"){
                            tmp = GetUnaryIdentifiedEqlExpr(booleanIdentifiedCopy);
                            resultString = operatorString + " " + tmp + " ";
                        }else if(type == "ComparableIdentifiedExpr"){
                            tmp = GetComparableIdentifiedEqlExpr(booleanIdentifiedCopy);
                            resultString = operatorString + " " + tmp + " ";
                        }else{
                            throw new ApplicationException("type not supported: " + type);
                        }
                        
                    }

                }

            }
            else
            {
                // Any other boolean type is rejected with InvalidOperationException.
                throw new InvalidOperationException();
            }
            // Every boolean expression is wrapped in parentheses; an element with no children
            // yields () because a null string concatenates as empty.
            return "(" + resultString + ")";
        }

        private static String GetComparableIdentifiedEqlExpr(XPathNavigator comparableIdentified)
        {
            // Works on a clone so the caller's navigator does not move.
            XPathNavigator comparableIdentifiedCopy = comparableIdentified.Clone();
            if (comparableIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) == "ComparableIdentifiedExpr")
            {
                string resultString = null;
                // Children must be Type, then a LeftOperand of type IdentifiedPath, then one
                // RightOperand; LeftOperand resets the text, so it has to come before
                // RightOperand.
                if (comparableIdentifiedCopy.MoveToFirstChild())
                {
                    string operatorString = "";
                    if (comparableIdentifiedCopy.Name == "Type")
                    {
                        operatorString = GetOperatorTypeEqlExpr(comparableIdentifiedCopy.Value);
                        while (comparableIdentifiedCopy.MoveToNext())
                        {
                            if (comparableIdentifiedCopy.Name == "LeftOperand" && comparableIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) == "IdentifiedPath")
                            {
                                string tmp = GetIdentifiedPathEqlExpr(comparableIdentifiedCopy);
                                // The operator follows the path after one space and the right
                                // operand is appended with none: path o/data/value, op_gt and
                                // integer 5 give o/data/value >5.
                                resultString = tmp + " " + operatorString;
                            }
                            else if (comparableIdentifiedCopy.Name == "RightOperand" && comparableIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) == "ValueIdentifiedOperand")
                            {
                                string tmp = GetValueIdentifiedOperandEqlExpr(comparableIdentifiedCopy);
                                resultString += tmp;
                            }
                            else if (comparableIdentifiedCopy.Name == "RightOperand" && comparableIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) == "ValueListOperand")
                            {

                                string tmp = GetValueListOperandEqlExpr(comparableIdentifiedCopy);
                                resultString += tmp;
                            }
                            else if (comparableIdentifiedCopy.Name == "RightOperand" && comparableIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) == "UriOperand")
                            {

                                string tmp = GetUriOperandEqlExpr(comparableIdentifiedCopy);
                                resultString += tmp;
                            }
                            else if (comparableIdentifiedCopy.Name == "RightOperand" && comparableIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) == "PrimitiveOperand")
                            {

                                string tmp = GetPrimitiveOperandEqlExpr(comparableIdentifiedCopy);
                                resultString += tmp;
                            }
                            else
                            {
                                // Any other child or operand type aborts, naming the offending
                                // element and its xsi:type.
                                throw new InvalidOperationException("A ComparableIdentifiedExpr must have a LeftOperand and a rightOperand. Other elements are not allowed." + comparableIdentifiedCopy.Name + " " + comparableIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace));
                            }
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException("A where clause must start with a type node.");
                    }

                }
                // Null when the element has no children at all.
                return resultString;

            }
            else
            {
                throw new InvalidOperationException();
            }

        }

        private static String GetUnaryIdentifiedEqlExpr(XPathNavigator unaryIdentified)
        {
            XPathNavigator unaryIdentifiedCopy = unaryIdentified.Clone();
            if (unaryIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) != "UnaryIdentifiedExpr")
            {
                throw new ApplicationException("unaryIdentifiedCopy node must have type UnaryIdentifiedExpr");
            }
            string resultString = null;
            // Expects Type, then one IdentifiedPath child; op_exists over path o/data yields
            // EXISTS o/data.
            if (unaryIdentifiedCopy.MoveToFirstChild())
            {
                string operatorString = "";
                if (unaryIdentifiedCopy.Name == "Type")
                {
                    operatorString = GetOperatorTypeEqlExpr(unaryIdentifiedCopy.Value);

                    if (unaryIdentifiedCopy.MoveToNext())
                    {
                        // Rejected only when both the element's name and its xsi:type differ from
                        // IdentifiedPath.
                        if (unaryIdentifiedCopy.Name != "IdentifiedPath" && unaryIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) != "IdentifiedPath")
                        {
                            throw new ApplicationException("name and type must be IdentifiedPath");
                        }
                        string tmp = GetIdentifiedPathEqlExpr(unaryIdentifiedCopy);
                        resultString = operatorString + " " + tmp;
                    }
                    else
                    {
                        throw new ApplicationException("unaryIdentifiedpath must have children node.");
                    }
                }
                else
                {
                    throw new InvalidOperationException("A where clause must start with a type node.");
                }

            }
            // Null when the element has no children.
            return resultString;
        }

        private static String GetValueListOperandEqlExpr(XPathNavigator valueListOperand)
        {

            Check.Require(valueListOperand.Name == "RightOperand"
            && valueListOperand.GetAttribute("type", queryXmlXsiNamespace) == "ValueListOperand",
            "valueListOperand's name must be RightOperand, and type must be 'ValueListOperand'");

            XPathNavigator valueListCopy = valueListOperand.Clone();

            string resultString = null;
            // The only child must be List, whose children are each rendered as a value operand and
            // joined with ", ": strings a and b give { 'a', 'b' }, and an empty List gives "{  }".
            if (valueListCopy.MoveToFirstChild())
            {
                if (valueListCopy.Name != "List")
                {
                    throw new ApplicationException("valueListCopy name must be List");
                }

                if (valueListCopy.MoveToFirstChild())
                {

                    do
                    {
                        // Each List child must carry xsi:type ValueIdentifiedOperand, otherwise
                        // the value renderer throws InvalidOperationException.
                        String tmp = GetValueIdentifiedOperandEqlExpr(valueListCopy);
                        if (resultString == null)
                        {
                            resultString = tmp;
                        }
                        else
                        {
                            resultString = resultString + ", " + tmp;
                        }

                    } while (valueListCopy.MoveToNext());

                }

            }

            return "{ " + resultString + " }";

        }

        private static String GetValueIdentifiedOperandEqlExpr(XPathNavigator valueIdentified)
        {
            XPathNavigator valueIdentifiedCopy = valueIdentified.Clone();
            string resultString = null;
            if (valueIdentifiedCopy.GetAttribute("type", queryXmlXsiNamespace) == "ValueIdentifiedOperand")
            {
                // DataType must be the first child; otherwise nothing is rendered and null is
                // returned.
                if (valueIdentifiedCopy.MoveToFirstChild() && valueIdentifiedCopy.Name == "DataType")
                {
                    // String and date values are quoted, or written as {/pattern/} when the second
                    // child is Pattern instead of DataValue.
                    if (valueIdentifiedCopy.Value == "string" || valueIdentifiedCopy.Value == "date")
                    {
                        if (valueIdentifiedCopy.MoveToNext())
                        {
                            if (valueIdentifiedCopy.Name == "DataValue")
                            {
                                // resultString is still null here, so only the value appears
                                // between the quotes, e.g. '2010-01-01'.
                                resultString = "'" + resultString + valueIdentifiedCopy.Value + "'";
                            }
                            else if (valueIdentifiedCopy.Name == "Pattern")
                            {
                                resultString = "{/" + resultString + valueIdentifiedCopy.Value + "/}";
                            }
                        }
                    }
                    else if (valueIdentifiedCopy.Value == "double" || valueIdentifiedCopy.Value == "integer" || valueIdentifiedCopy.Value == "float" || valueIdentifiedCopy.Value == "boolean")
                    {
                        // Numbers and booleans are written bare, e.g. integer 5 gives 5.
                        if (valueIdentifiedCopy.MoveToNext() && valueIdentifiedCopy.Name == "DataValue")
                        {
                            resultString = valueIdentifiedCopy.Value;
                        }
                    }
                    else
                    {
                        // Any other DataType throws NotSupportedException.
                        throw new NotSupportedException();
                    }
                }//valueIdentifiedCopy.Name must be DataType and children can either be Value or Pattern
            }
            else
            {
                throw new InvalidOperationException();
            }
            return resultString;
        }

        private static String GetUriOperandEqlExpr(XPathNavigator valueIdentified)
        {

            Check.Require(valueIdentified.GetAttribute("type", queryXmlXsiNamespace) == "UriOperand",
                    "valueIdentified type must be UriOperand.");

            XPathNavigator valueIdentifiedCopy = valueIdentified.Clone();

            string resultString = null;

            // The first child must be a non-empty Value, emitted inside braces as { value }; any
            // other shape throws ApplicationException.
            if (valueIdentifiedCopy.MoveToFirstChild())
            {
                if (valueIdentifiedCopy.Name == "Value")
                {
                    resultString = valueIdentifiedCopy.Value;
                    if (string.IsNullOrEmpty(resultString))
                    {
                        throw new ApplicationException("valueIdentifiedExpr must not be null or empty.");

                    }
                }
                else
                {
                    throw new ApplicationException("valueIdentifiedCopy.Name must be Value.");
                }
            }
            else
            {
                throw new ApplicationException("valueIdentifiedCopy must have a child.");
            }
            return "{ " + resultString + " }";
        }
        private static String GetPrimitiveOperandEqlExpr(XPathNavigator valueIdentified)
        {

            Check.Require(valueIdentified.GetAttribute("type", queryXmlXsiNamespace) == "PrimitiveOperand",
                    "valueIdentified type must be PrimitiveOperand.");

            XPathNavigator valueIdentifiedCopy = valueIdentified.Clone();

            string resultString = null;

            // Only an Item of xsi:type CString whose first child is Pattern is handled, rendered
            // as {/pattern/}; every other item type or shape throws.
            if (valueIdentifiedCopy.MoveToChild("Item", Query.queryXmlDefaultNamespace))
            {
                string itemType = valueIdentifiedCopy.GetAttribute("type", Query.queryXmlXsiNamespace);
                switch (itemType)
                {
                    case "CString":
                        if (valueIdentifiedCopy.MoveToFirstChild())
                        {
                            if (valueIdentifiedCopy.Name == "Pattern")
                            {
                                resultString = "{/" + valueIdentifiedCopy.Value + "/}";
                            }
                            else
                            {
                                throw new NotSupportedException("CString.List is not supported yet: " + valueIdentifiedCopy.Name);
                            }
                        }
                        else
                        {
                            throw new ApplicationException("CString must have children element which can be either Pattern or List");
                        }
                        break;

                    default:
                        throw new NotSupportedException("type not supported yet: " + itemType);
                }



            }
            else
            {
                throw new ApplicationException("PrimitiveOperand must have a child.");
            }
            return resultString;
        }

        private static String GetFromEqlExpr(XPathNavigator from)
        {
            // Moves the navigator it is given rather than a clone; BuildQueryStatement passes one
            // used for nothing else.
            StringBuilder result = new StringBuilder("FROM ");

            if (from.MoveToFirstChild())
            {
                // Without a ClassName as the first child, only "FROM " is returned.
                if (from.Name == "ClassName")
                {
                    result.Append(from.Value);

                    // Siblings are rendered in document order and names other than Predicate,
                    // Contains and Identifier are skipped: ClassName EHR, Identifier e and a uid
                    // Predicate give FROM EHR e[uid='x'].
                    while (from.MoveToNext())
                    {
                        switch (from.Name)
                        {
                            case "Predicate":
                                result.Append("[" + GetPredicateEqlExpr(from) + "]");
                                break;
                            case "Contains":
                                // When Contains has a child, GetContainsEqlExpr leaves the
                                // navigator below the Contains element, so the next MoveToNext
                                // does not return to From's children and the loop ends there.
                                result.Append(GetContainsEqlExpr(from));
                                break;
                            case "Identifier":
                                result.Append(" " + from.Value);
                                break;
                        }
                    }
                }

            }
            return result.ToString();
        }

        private static String GetContainsEqlExpr(XPathNavigator contains)
        {

            String result = "";
            if (contains.Name == "Contains")
            {
                // The keyword is added only when called on an element named Contains, with a space
                // on each side.
                result = " CONTAINS ";
            }
            // Renders the ClassExpr child by its xsi:type, primitive or boolean; any other type
            // adds nothing beyond the keyword.
            if (contains.MoveToFirstChild() && contains.Name == "ClassExpr")
            {
                if (contains.GetAttribute("type", queryXmlXsiNamespace) == "PrimitiveClassExpr")
                {
                    result += GetPrimitiveClassExpr(contains);
                }
                else if (contains.GetAttribute("type", queryXmlXsiNamespace) == "BooleanClassExpr")
                {
                    result += GetBooleanClassExpr(contains);
                }

            }
            return result;

        }

        private static String GetPrimitiveClassExpr(XPathNavigator primitiveClassExpr)
        {

            Check.Require(primitiveClassExpr != null, "primitiveClassExpr must not be null.");
            Check.Require(primitiveClassExpr.GetAttribute("type", queryXmlXsiNamespace) == "PrimitiveClassExpr", "xsi:type must be PrimitiveClassExpr");

            String result = "";

            // Remembers this element's name so the navigator can be walked back up to it at the
            // end, letting the caller continue with its siblings.
            String groupNodeName = primitiveClassExpr.LocalName;

            if (primitiveClassExpr.MoveToFirstChild())
            {
                if (primitiveClassExpr.Name == "ClassName")
                {
                    // A non-empty ClassName is required; each part is followed by a space, so
                    // COMPOSITION with Identifier c gives "COMPOSITION c ".
                    if (!String.IsNullOrEmpty(primitiveClassExpr.Value))
                    {
                        result += primitiveClassExpr.Value + " ";
                        while (primitiveClassExpr.MoveToNext())
                        {
                            if (primitiveClassExpr.Name == "Identifier")
                            {
                                result += primitiveClassExpr.Value + " ";
                            }
                            else if (primitiveClassExpr.Name == "Predicate")
                            {
                                result += "[" + GetPredicateEqlExpr(primitiveClassExpr) + "]";
                            }
                            else if (primitiveClassExpr.Name == "Contains")
                            {
                                // A nested Contains renders recursively, e.g. "COMPOSITION c
                                // CONTAINS OBSERVATION o ".
                                result += GetContainsEqlExpr(primitiveClassExpr);
                            }

                        }
                    }
                    else
                    {
                        throw new MissingFieldException("The <ClassName> element in a <Contains> must have a value");
                    }
                }
            }

            // Returns the navigator from wherever the children left it to the element this method
            // was called on.
            MoveToParentOf(primitiveClassExpr, groupNodeName);

            // Text holding AND or OR with spaces around them, in any case, is wrapped in
            // parentheses so a nested boolean class expression stays grouped inside the text
            // around it.
            if (result.ToUpper().Contains(" AND ") || result.ToUpper().Contains(" OR "))
            {
                result = "(" + result + ")";
            }

            return result;

        }

        private static void MoveToParentOf(XPathNavigator navigator, string elementName)
        {
            // Climbs until the navigator's Name equals elementName, so callers must pass the name
            // of an element at or above the current position, as the loop only stops on a match.
            while (navigator.Name != elementName)
            {
                navigator.MoveToParent();
            }
        }

        private static String GetBooleanClassExpr(XPathNavigator booleanClassExpr)
        {

            Check.Require(booleanClassExpr != null, "primitiveClassExpr must not be null.");
            string typeAttribute = booleanClassExpr.GetAttribute("type", queryXmlXsiNamespace);

            // A leaf of the tree, a LeftExpr or RightExpr typed PrimitiveClassExpr, goes to the
            // primitive renderer, which then returns the navigator to that element.
            if (typeAttribute == "PrimitiveClassExpr")
            {
                return GetPrimitiveClassExpr(booleanClassExpr);
            }

            string operatorString = null;
            string leftExpr = null;
            string rightExpr = null;

            string groupNodeName = booleanClassExpr.Name;

            if (booleanClassExpr.MoveToFirstChild())
            {
                do
                {
                    // Children are Type, LeftExpr and RightExpr in any order, each side rendered
                    // recursively; any other element throws NotSupportedException.
                    switch (booleanClassExpr.Name)
                    {
                        case "Type":
                            operatorString = Query.GetOperatorTypeEqlExpr(booleanClassExpr.Value);
                            break;
                        case "LeftExpr":
                            leftExpr = GetBooleanClassExpr(booleanClassExpr);
                            break;
                        case "RightExpr":
                            rightExpr = GetBooleanClassExpr(booleanClassExpr);
                            break;
                        default:
                            throw new NotSupportedException("Element is not supported in BooleanClassExpr: " + booleanClassExpr.Name);
                    }
                } while (booleanClassExpr.MoveToNext());
            }

            // Puts the navigator back on this element so the caller's sibling loop continues from
            // it.
            MoveToParentOf(booleanClassExpr, groupNodeName);

            // A side gets parentheses when it has CONTAINS after its start and no AND or OR, since
            // texts with AND or OR already come back wrapped; both LeftExpr and RightExpr must be
            // present because their texts are inspected here.
            if (leftExpr.ToLower().IndexOf("contains") > 0 && leftExpr.ToLower().IndexOf(" and ") < 0 && leftExpr.ToLower().IndexOf(" or ") < 0)
            {
                leftExpr = "(" + leftExpr + ")";
            }
            if (rightExpr.ToLower().IndexOf("contains") > 0 && rightExpr.ToLower().IndexOf(" and ") < 0 && rightExpr.ToLower().IndexOf(" or ") < 0)
            {
                rightExpr = "(" + rightExpr + ")";
            }

            // OBSERVATION o CONTAINS CLUSTER c on the left, INSTRUCTION i on the right and op_and
            // give ((OBSERVATION o  CONTAINS CLUSTER c ) AND INSTRUCTION i ).
            return "(" + leftExpr + " " + operatorString + " " + rightExpr + ")";
        }

        private static String GetPredicateEqlExpr(XPathNavigator predicate)
        {
            Check.Require(predicate != null, "The predicate element must not be null.");

            string result = "";
            // The xsi:type picks one of four renderings; any type other than the three named ones,
            // such as ComparablePredicateExpr, takes the first branch.
            string predicateType = predicate.GetAttribute("type", queryXmlXsiNamespace);


            if (predicateType != "ArchetypeNodePredicate" && predicateType != "VersionPredicateExpression" && predicateType != "BooleanPredicateExpr")
            {

                //Predicate/Type
                XPathNodeIterator predicateTypeIterator = predicate.SelectChildren("Type", Query.queryXmlDefaultNamespace);

                // Each Type child renders one path, operator and right side; with several Type
                // children their texts are concatenated with nothing in between.
                while (predicateTypeIterator.MoveNext())
                {
                    XPathNavigator predicateTypeNavigator = predicateTypeIterator.Current;
                    string type = predicateTypeNavigator.Value;

                    if (String.IsNullOrEmpty(type))
                    {
                        throw new MissingFieldException("The Type expression is missing in a predicate");
                    }


                    string leftExpr;
                    // MoveToFollowing searches forward in document order from Type for the
                    // LeftExpr, whose PathParts give the path, e.g. uid or ehr_id/value.
                    if (predicateTypeNavigator.MoveToFollowing("LeftExpr", Query.queryXmlDefaultNamespace))
                    {

                        leftExpr = "";
                        if (predicateTypeNavigator.MoveToChild("PathParts", Query.queryXmlDefaultNamespace))
                        {
                            leftExpr = Query.GetPathPartsEqlExpr(predicateTypeNavigator, "PredicateAttribute");
                        }
                        if (String.IsNullOrEmpty(leftExpr))
                        {
                            throw new MissingFieldException("The LeftExpr is missing in a predicate");
                        }
                        // The operator follows the path with no spaces, e.g. uid=.
                        result = result + leftExpr + Query.GetOperatorTypeEqlExpr(type);
                        // Climbs back from PathParts to LeftExpr so the next MoveToNext reaches
                        // its sibling RightExpr.
                        while (predicateTypeNavigator.Name != "LeftExpr")
                        {
                            predicateTypeNavigator.MoveToParent();
                        }
                    }
                    else
                    {
                        throw new NotSupportedException("Query XML string is not valid. A <Predicate> element must have child elements.>");
                    }


                    predicateTypeNavigator.MoveToNext();

                    string rightExpr = "";
                    // A right side with Name renders as $name, one with DataType and DataValue as
                    // a quoted value; the predicate inserted by the EhrUid setter renders as
                    // uid='x'.
                    if (predicateTypeNavigator.MoveToFirstChild())
                    {
                        if (predicateTypeNavigator.Name == "Name")
                        {
                            rightExpr = rightExpr + "$" + predicateTypeNavigator.Value;
                            result += rightExpr;
                        }
                        else if (predicateTypeNavigator.Name == "DataType")
                        {
                            predicateTypeNavigator.MoveToNext();
                            if (predicateTypeNavigator.Name == "DataValue")
                            {
                                rightExpr += predicateTypeNavigator.Value;
                                result = result + "'" + rightExpr + "'";
                                predicateTypeNavigator.MoveToParent();
                            }
                            else
                            {
                                throw new NotSupportedException("Query XML string is not valid. A <RightExpr> element must have either a <DataValue> element.>");
                            }
                        }
                        else
                        {
                            throw new NotSupportedException("Query XML string is not valid. A <RightExpr> element must have either a <DataType> element or a <Name> element.>");
                        }
                    }
                    else
                    {
                        throw new NotSupportedException("Query XML string is not valid. A <Predicate> element must have RightExpr child element.>");
                    }

                    if (String.IsNullOrEmpty(rightExpr))
                    {
                        throw new MissingFieldException("The RightExpr is missting in a predicate");
                    }
                }

            }
            else if (predicateType == "ArchetypeNodePredicate")
            {
                // Archetype node predicates render only their RightExpr: $name, the DataValue
                // without quotes, or {/pattern/}.
                string rightExpr = "";
                if (predicate.MoveToChild("RightExpr", Query.queryXmlDefaultNamespace))
                {
                    if (predicate.MoveToFirstChild())
                    {
                        if (predicate.Name == "Name")
                        {
                            rightExpr = rightExpr + "$" + predicate.Value;
                            predicate.MoveToParent();
                        }
                        else if (predicate.Name == "DataType")
                        {
                            predicate.MoveToNext();
                            if (predicate.Name == "DataValue")
                            {
                                rightExpr += predicate.Value;
                                predicate.MoveToParent();
                            }
                            else if (predicate.Name == "Pattern")
                            {
                                rightExpr = rightExpr + "{/" + predicate.Value + "/}";
                                predicate.MoveToParent();
                            }
                            else
                            {
                                throw new NotSupportedException("Query XML string is not valid. A <RightExpr> element must have either a <DataValue> element.>");
                            }
                        }
                        else
                        {
                            throw new NotSupportedException("Query XML string is not valid. A <RightExpr> element must have either a <DataType> element or a <Name> element.>");
                        }
                        result += rightExpr;
                    }
                    else
                    {
                        throw new NotSupportedException("Query XML string is not valid. A <RightExpr> element must have either a child element.>");
                    }
                }
                else
                {
                    throw new NotSupportedException("Query XML string is not valid. A <Predicate> element must have RightExpr child element.>");
                }

                // Returns from RightExpr to the Predicate element so the caller can continue with
                // its siblings.
                predicate.MoveToParent();
            }
            else if (predicateType == "VersionPredicateExpression")
            {
                // The first child's text is copied as it stands.
                if (predicate.MoveToFirstChild())
                {
                    string value = predicate.Value;
                    result += value;
                    predicate.MoveToParent();
                }
                else
                {
                    throw new NotSupportedException("A VersionPredicateExpression must have a Value element.");
                }
            }
            else if (predicateType == "BooleanPredicateExpr")
            {
                string rightExpr = "";
                if (predicate.MoveToFirstChild())
                {
                    //get type
                    string operatorExprString = "";
                    if (predicate.Name == "Type")
                    {
                        // The operator is lower-cased, so op_and and op_or join the two operands
                        // as and and or, e.g. a='1' or b='2'.
                        operatorExprString = Query.GetOperatorTypeEqlExpr(predicate.Value).ToLower();
                    }

                    if (String.IsNullOrEmpty(operatorExprString))
                    {
                        throw new NotSupportedException("Type element is expected in BooleanPredicateExpr");
                    }

                    string leftExpr = "";
                    if (!predicate.MoveToNext())
                    {
                        throw new InvalidOperationException("LeftExpr is expected in BooleanPredicateExpr");
                    }
                    // Each operand is rendered by a recursive call on the element itself, which
                    // leaves the navigator on that element so MoveToNext reaches the next operand.
                    leftExpr = GetPredicateEqlExpr(predicate);

                    if (String.IsNullOrEmpty(leftExpr))
                    {
                        throw new InvalidOperationException("LeftExpr in BooleanPredicateExpr must not be empty or null.");
                    }

                    if (!predicate.MoveToNext())
                    {
                        throw new InvalidOperationException("RightExpr is expected in BooleanPredicateExpr");
                    }

                    rightExpr = GetPredicateEqlExpr(predicate);
                    // A right side that is a name/value equality is written in the comma
                    // shorthand: left x1 and right name/value='Systolic' give x1, 'Systolic'.
                    // TrimStart strips leading characters from the set n,a,m,e,/,v,l,u,= and stops
                    // at the quote or $.
                    if (rightExpr.StartsWith("name/value="))
                    {
                        result = leftExpr + ", " + rightExpr.TrimStart("name/value=".ToCharArray());
                    }
                    else
                    {
                        result = leftExpr + " " + operatorExprString + " " + rightExpr;
                    }
                    if (String.IsNullOrEmpty(rightExpr))
                    {
                        throw new InvalidOperationException("rightExpr in BooleanPredicateExpr must not be empty or null.");
                    }

                }
                else
                {
                    throw new NotSupportedException("Query XML string is not valid. A <Predicate> element must have RightExpr child element.>");
                }

                // Returns to the Predicate element; the recursive calls left the navigator on the
                // second operand.
                predicate.MoveToParent();
            }

            return result;
        }

        private static String GetPathPartsEqlExpr(XPathNavigator pathParts, String attributeName)
        {
            String pathPartsString = "";

            // Renders each child named attributeName (PredicateAttribute in predicates,
            // IdentifiedAttribute in paths) as its Name, plus an optional bracketed Predicate,
            // joined by slashes.
            XPathNodeIterator predicateAttributesIterator = pathParts.SelectChildren(attributeName, Query.queryXmlDefaultNamespace);

            while (predicateAttributesIterator.MoveNext())
            {
                XPathNavigator predicateAttributes = predicateAttributesIterator.Current;
                if (predicateAttributes.MoveToChild("Name", Query.queryXmlDefaultNamespace))
                {
                    pathPartsString = pathPartsString + predicateAttributes.Value;
                    // Only a Predicate may follow Name inside a part; any other sibling throws
                    // NotSupportedException.
                    if (predicateAttributes.MoveToNext())
                    {
                        if (predicateAttributes.Name == "Predicate")
                        {

                            pathPartsString = pathPartsString + "[" + Query.GetPredicateEqlExpr(predicateAttributes) + "]";

                        }
                        else
                        {
                            throw new NotSupportedException("Cannot get PathParts AQL expression for " + predicateAttributes.Name);
                        }
                    }

                    predicateAttributes.MoveToParent();

                    // CurrentPosition is 1-based, so a slash follows every part but the last:
                    // parts data and events[x] give data/events[x].
                    if (predicateAttributesIterator.CurrentPosition < predicateAttributesIterator.Count)
                    {
                        pathPartsString += "/";
                    }
                }
            }
            return pathPartsString;
        }

        private static String GetIdentifiedPathEqlExpr(XPathNavigator identifiedPath)
        {
            string result = "";
            // Moves the navigator it is given down into the element's children and back up at the
            // end.
            if (identifiedPath.MoveToFirstChild())
            {
                string identifier = null;
                string alias = null;
                do
                {
                    // Children may come in any order: Predicate and PathParts are appended in
                    // document order, Identifier is put in front afterwards, and Name is appended
                    // after " as ".
                    switch (identifiedPath.Name)
                    {
                        case "Name":
                            alias = (identifiedPath.Value);
                            break;
                        case "Identifier":
                            identifier = (identifiedPath.Value);
                            break;
                        case "Predicate":
                            result = result + "[" + GetPredicateEqlExpr(identifiedPath) + "]";
                            break;
                        case "PathParts":
                            String pathParts = GetPathPartsEqlExpr(identifiedPath, "IdentifiedAttribute");
                            result = result + "/" + pathParts;
                            break;
                        default:
                            throw new ApplicationException("Invalid element in IdenbtifiedPath");
                    }
                } while (identifiedPath.MoveToNext());

                if (String.IsNullOrEmpty(identifier))
                {
                    // A path without an Identifier child is rejected with ApplicationException.
                    throw new ApplicationException("identifier must not be null.");
                }

                // Identifier o, PathParts data/events and Name bp give o/data/events as bp.
                result = identifier + result;

                if (!String.IsNullOrEmpty(alias))
                {
                    result = result + " as " + alias;
                }
            }
            // After the loop the navigator is on the last child, so this returns it to the
            // IdentifiedPath element for the caller.
            identifiedPath.MoveToParent();

            return result;
        }

        private static String GetSelectEqlExpr(XPathNavigator select)
        {
            string result = "SELECT ";
            if (select.MoveToFirstChild())
            {
                // After MoveToFirstChild the navigator sits on Select's first child, so
                // IdentifiedPath elements are looked for among that child's children.
                XPathNodeIterator identifiedPaths = select.SelectChildren("IdentifiedPath", Query.queryXmlDefaultNamespace);

                while (identifiedPaths.MoveNext())
                {
                    XPathNavigator identifiedPath = identifiedPaths.Current;
                    String pathEqlExpr = GetIdentifiedPathEqlExpr(identifiedPath);
                    result += pathEqlExpr;
                    // CurrentPosition is 1-based, so a separator follows every path but the last,
                    // giving SELECT o/data as bp, c/name.
                    if (identifiedPaths.CurrentPosition < identifiedPaths.Count)
                    {
                        result += ", ";
                    }
                }
            }
            return result;
        }

        private static String GetOperatorTypeEqlExpr(string eqomType)
        {

            Check.Require(!string.IsNullOrEmpty(eqomType), "The EQOM type cannot be null or empty when transfering it to EQL operator type expression");
            string result = "";
            // Relational codes map to symbols, logical ones to upper-case keywords and op_matches
            // to lower-case matches; an unknown code throws NotSupportedException.
            if (eqomType == "op_eq")
            {
                result = "=";
            }
            else if (eqomType == "op_gt")
            {
                result = ">";
            }
            else if (eqomType == "op_lt")
            {
                result = "<";
            }
            else if (eqomType == "op_le")
            {
                result = "<=";
            }
            else if (eqomType == "op_ge")
            {
                result = ">=";
            }
            else if (eqomType == "op_and")
            {
                result = "AND";
            }
            else if (eqomType == "op_or")
            {
                result = "OR";
            }
            else if (eqomType == "op_not")
            {
                result = "NOT";
            }
            else if (eqomType == "op_ne")
            {
                result = "!=";
            }
            else if (eqomType == "op_matches")
            {
                result = "matches";
            }
            else if (eqomType == "op_exists")
            {
                result = "EXISTS";
            }
            else
            {
                throw new NotSupportedException();
            }
            return result;
        }


        private string ParseQueryExpression(String eqlString)
        {
            // A new parser is created for each call; the static overload does the parsing and
            // result handling.
            EqlParser.EqlParser parser = new EqlParser.EqlParser();
            return ParseQueryExpression(parser, eqlString);
        }

        private static string ParseQueryExpression(EqlParser.EqlParser parser, String eqlString)
        {

            // The parser's status decides the outcome: only Accept yields a result, the parser's
            // XML form, and every other status becomes an exception.
            GoldParser.ParseMessage parseMessage = parser.ParseQuery(eqlString);
   
            switch (parseMessage)
            {
                case GoldParser.ParseMessage.LexicalError:
                    // Lexical errors report the current line and the token text the parser could
                    // not recognise.
                    throw new EqlParserException("LEXICAL ERROR IN QUERY. Line " + parser.CurrentLineNumber + ". Cannot recognize token: " + parser.CurrentToken.Data);
                case GoldParser.ParseMessage.SyntaxError:
                    string expected = "";

                    // For a syntax error the parser's token stack is listed by symbol name,
                    // separated by spaces, as the expected input.
                    GoldParser.TokenStack tokenStack = parser.GetTokens();

                    for (int i = 0; i < tokenStack.Count; i++)
                    {
                        GoldParser.Symbol token = (GoldParser.Symbol)tokenStack[i];
                        expected = expected + " " + token.Name;
                    }
                    throw new EqlParserException("SYNTAX ERROR IN QUERY. Line " + parser.CurrentLineNumber + ". Expecting: " + expected.TrimStart());
                case GoldParser.ParseMessage.Accept:
                    return parser.ToXml();
                case GoldParser.ParseMessage.InternalError:
                    throw new EqlParserException("INTERNAL ERROR IN QUERY! Something is horribly wrong");
                case GoldParser.ParseMessage.CommentError:
                    throw new EqlParserException("COMMENT ERROR IN QUERY! Unexpected end of file");
                default:
                    throw new InvalidOperationException("Unexpected parser status");
            }

        }

        
        #endregion
    }
}
