/*
 * Builds a DataTable view over a source result set, turning each SELECT item into a column and
 * each source row into a table row. Each constructor stores select and maps, then LoadData calls
 * CreateColumns. CreateColumns expands * and var.* wildcards, turns iif items into computed
 * expression columns, and stores a DataValueHelper in the ExtendedProperties of every other
 * column. Items like var.alias and wildcards are resolved in two steps: the variable is looked up
 * in the MAPS entries ("var to templateMapId"), and the alias in a mapping dictionary read from
 * the TemplateMappings knowledge repository. Each source row is wrapped in a WrappedRow, and each
 * helper reads its cell by navigating the row's object along an archetype path.
 */
#region using namespace

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text.RegularExpressions;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using DesignByContract;
using Lanrafen.KnowledgeRepositoryClient;
using Lanrafen.KnowledgeRepositoryClient.EhrMetaData;
using TalroTor.EhrBank;
using TalroTor.EhrBank.VirtualEhrApi;
using TalroTor.EhrGate.Resultset;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Composition.Content.Navigation;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;
using TalroTor.OpenEhrV1.Extract.Common;
using TalroTor.OpenEhrV1.Support.Identification;


#endregion

namespace TalroTor.EhrGateApi {
    public class ResultsTableView : DataTable, IResultSet, ICollection, IListSource {
        public ResultsTableView(IConfigurationSource configSource, 
            IResultSet sourceResultSet, string name, 
            string[] select, string[] where) : this(configSource, sourceResultSet, name,
                                  select, where, null) {

        }

        /// <summary>
        /// LoadData reads select and maps, so both must be assigned before it is called at the end
        /// of this constructor.
        /// </summary>
        public ResultsTableView(IConfigurationSource configSource, 
            IResultSet sourceResultSet, 
            string name, string[] select, string[] where, string[] maps) : base(name) {

            Check.Require(configSource != null, "configSource must not be null");
            Check.Require(select != null && select.Length > 0, "select must not be null or empty.");

            this.configSource = configSource;

            this.sourceResultsSet = sourceResultSet;
            this.maps = maps;
            this.select = select;
            this.where = where;

            LoadData();
        }

        /// <summary>
        /// Wraps the EhrBank result set in a VirtualResultSet and a ResultsTable named after the
        /// view. The chained constructor runs first, so the data is already loaded when a WHERE
        /// clause raises NotSupportedException.
        /// </summary>
        public ResultsTableView(IConfigurationSource configSource, TalroTor.EhrBank.IResultSet resultSet, ResultsViewExpression viewExpression) 
            : this(configSource, new ResultsTable(viewExpression.TableViewName, new VirtualResultSet(resultSet)), viewExpression.TableViewName, 
				viewExpression.TableViewSelect, null, viewExpression.Maps) {

            if (!string.IsNullOrEmpty(viewExpression.TableViewWhere)) {
                throw new NotSupportedException("View filter criteria not supported");
            }

         
        }

        /// <summary>
        /// Builds a one-column source table named "composition", with one row per version holding
        /// that version's Composition in the order Versions yields them. Path items reach it as
        /// composition/..., since DataValueHelper reads the cell by the text before the first "/".
        /// </summary>
        public ResultsTableView(IConfigurationSource configSource, XVersionedObject<Composition> versionedComposition, ResultsViewExpression viewExpression) : base(viewExpression.TableViewName){
            Check.Require(configSource != null, "configSource must not be null");
            this.configSource = configSource;
            ResultsTable workData = new ResultsTable();
            workData.Columns.Add("composition", typeof(Composition));

            Composition composition;
            foreach (OriginalVersion<Composition> originalComposition in versionedComposition.Versions) {
                composition = originalComposition.Data;
                workData.Rows.Add(composition);
            }

            this.sourceResultsSet = workData;

         
            this.maps = viewExpression.Maps;
            this.select = viewExpression.TableViewSelect;

            // Here the WHERE check runs before LoadData, so nothing is loaded when it throws.
            if (!string.IsNullOrEmpty(viewExpression.TableViewWhere)) {
                throw new NotSupportedException("View filter criteria not supported");
            }

            LoadData();
        }

        #region public properties

        public IResultSet SourceResultsSet {
            get {
                return sourceResultsSet;
            }
        }

        public string[] Select {
            get {
                return select;
            }
        }

        public string[] Where {
            get {
                return where;
            }
            set {
                where = value;
            }
        }

        public string[] Maps {
            get {
                return this.maps;
            }
        }


        #endregion


        #region private functions

        /// <summary>
        /// Columns must exist before rows are filled, because each cell is read through its
        /// column's helper. Columns without a helper are the iif columns, whose values DataTable
        /// computes from their Expression. BeginLoadData/EndLoadData suspend notifications, index
        /// upkeep and constraints during the fill.
        /// </summary>
        private void LoadData() {
            CreateColumns();

            BeginLoadData();
            foreach (ResultDataRow row in sourceResultsSet.Rows) {
                DataRow dataRow = this.NewRow();

                // A fresh wrapper per source row keeps the cache of found and missing entry paths
                // scoped to that row, so all columns of one row share it.
                WrappedRow wrappedRow = new WrappedRow(row);

                foreach (DataColumn column in Columns) {
                    DataValueHelper helper = column.ExtendedProperties[DataValuePropertyName] as DataValueHelper;

                    if (helper != null) {
                        dataRow[column] = helper.GetValue(wrappedRow);
                    }
                }

                this.Rows.Add(dataRow);
            }

            EndLoadData();
            totalResults = Rows.Count;
        }

        /// <summary>
        /// Builds the variable-to-templateMapId dictionary on first use; returns null when the
        /// variable is not mapped.
        /// </summary>
        private string GetTemplateMapId(string variable) {
            Check.Require(!string.IsNullOrEmpty(variable), "variable must not be null or empty.");

            if (templateMaps == null) {
                PreProcessMaps();
            }

            return GetTemplateMapId(templateMaps, variable);
        }

        /// <summary>
        /// Each MAPS entry must read "var to Id" or "var to [Id]", with to written as to, TO or To.
        /// Repeating a variable with the same Id is accepted, but "o to T1" followed by "o to T2"
        /// throws. With no Maps the dictionary stays empty, so every later lookup returns null.
        /// </summary>
        private void PreProcessMaps() {
            templateMaps = new Dictionary<string, string>();

            if (Maps != null) {
                Match match;
                GroupCollection mapsGroup;
                string identifier;
                string templateMapId;
                foreach (string eachMap in this.Maps) {
                    match = mapsRegex.Match(eachMap);

                    if (!match.Success) {
                        throw new ApplicationException("eachMap must be valid maps pattern: " + eachMap);
                    }

                    mapsGroup = match.Groups;
                    identifier = mapsGroup["identifier"].Value;
                    templateMapId = mapsGroup["templateMapId"].Value;

                    if (!templateMaps.ContainsKey(identifier)) {
                        templateMaps.Add(identifier, templateMapId);
                    } else if (templateMapId != templateMaps[identifier]) {

                        throw new ApplicationException(string.Format("{0} vairable maps two different templateMapIds ({1}, {2})", identifier, templateMaps[identifier], templateMapId));
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an empty dictionary or an unknown variable instead of throwing; callers
        /// decide whether that is an error.
        /// </summary>
        private static string GetTemplateMapId(Dictionary<string, string> templateMapsDic, string variableName) {
            Check.Require(templateMapsDic != null, "templateMapsDic must not be null.");

            if (templateMapsDic.Count > 0) {
                if (!templateMapsDic.ContainsKey(variableName)) {
                    return null;
                }

                return templateMapsDic[variableName];
            } else {
                return null;
            }
        }

        /// <summary>
        /// Throws when the alias is not a key of the mapping dictionary; otherwise returns the path
        /// text stored for that alias.
        /// </summary>
        private string GetAliasPath(string templateMapId, string alias) {
            Check.Require(!string.IsNullOrEmpty(templateMapId), "mapTableId must not be null or empty.");
            Check.Require(!string.IsNullOrEmpty(alias), "alias must not be null or empty.");

            Dictionary<string, string> templateMappings = GetTemplateMappings(templateMapId);

            if (!templateMappings.ContainsKey(alias)) {
                throw new ApplicationException(string.Format("{0} alias not existing in the template mapping file {1}", alias, templateMapId));
            }

            return templateMappings[alias];
        }

        /// <summary>
        /// Runs once, before any row is loaded, over the select list after wildcard expansion.
        /// </summary>
        private void CreateColumns() {
            string[] preProcessedSelect = PreProcessSelect();
            string alias;
            string templateAlias;
            string path;
            string templateMapId;
            DataColumn column;


            foreach (string item in preProcessedSelect) {
                alias = null;
                path = null;
                templateAlias = null;
                templateMapId = null;

                // An iif item becomes a computed column. For "iif(a > 1, 'hi', 'lo') as flag",
                // ParseSelectPathExpr gives alias "flag" and path "iif(a > 1, 'hi', 'lo')". That
                // path becomes the column Expression, which DataTable evaluates against the other
                // columns of the row.
                if (item.StartsWith("iif(",StringComparison.InvariantCultureIgnoreCase)) {
                    ParseSelectPathExpr(item, ref alias, ref path, ref templateMapId);
                    column = new DataColumn(alias);
                    column.Caption = alias;
                    column.Expression = path;
                    Columns.Add(column);
                } else {
                    // Items such as "o.sys" or "o.[blood pressure] as bp" are template aliases;
                    // anything else is a literal path, optionally followed by " as name".
                    Match aliasMatch = aliasRegex.Match(item);

                    if (aliasMatch.Success) {
                        ParseSelectAliasExpr(out templateAlias, out path, out templateMapId, out alias, aliasMatch);
                    } else {
                        ParseSelectPathExpr(item, ref templateAlias, ref path, ref templateMapId);
                    }

                    // An explicit alias names the column. Otherwise the template alias names it,
                    // or for path items the " as " name or the path itself. That name is prefixed
                    // with the templateMapId when more than one map exists: with maps "o to T1"
                    // and "p to T2", "o.sys" becomes column "T1.sys". A non-empty templateMapId
                    // only arises from a non-null Maps, so Maps is set whenever Length is read
                    // here.
                    string columnName = alias;
                    if (string.IsNullOrEmpty(alias)) {
                        columnName = templateAlias;
                        if (!string.IsNullOrEmpty(templateMapId) && Maps.Length > 1) {
                            columnName = templateMapId + "." + templateAlias;
                        }
                    }

                    // When the column name equals the path, the helper reads the source column of
                    // that name directly instead of navigating.
                    column = new DataColumn(columnName, typeof(object));
                    column.Caption = columnName;
                    column.ExtendedProperties.Add(DataValuePropertyName, new DataValueHelper(columnName, path));
                    Columns.Add(column);
                }
            }
        }

        /// <summary>
        /// For "o.[blood pressure] as bp" this gives variable "o", template alias "blood pressure"
        /// and alias "bp". The path is the variable followed directly by the mapped path text, with
        /// no separator added. alias is an empty string when no "as" part is given.
        /// </summary>
        private void ParseSelectAliasExpr(out string templateAlias, out string path, out string templateMapId, out string alias, Match match) {

            GroupCollection matchGroups = match.Groups;

            string variable = matchGroups["identifier"].Value;

            if (string.IsNullOrEmpty(variable)) {
                throw new ApplicationException("variable must not be null or empty.");
            }

            templateAlias = matchGroups["tAlias"].Value;

            if (string.IsNullOrEmpty(templateAlias)) {
                throw new ApplicationException("template alias must not be null or empty.");
            }

            if (Maps == null || Maps.Length == 0) {
                throw new ApplicationException("Since alias is specified in VIEW SELECT, Maps statement must be required in the VIEW in order to find the alias associated template mapping files.");
            }

            templateMapId = GetTemplateMapId(variable);

            if (string.IsNullOrEmpty(templateMapId)) {
                throw new ApplicationException("cannot find templateMap ID for variable " + variable);
            }

            string aliasPath = GetAliasPath(templateMapId, templateAlias);

            if (string.IsNullOrEmpty(aliasPath)) {
                throw new ApplicationException("aliasPath must not be null or empty.");
            }

            path = variable + aliasPath;//variable must exist at this point
            alias = matchGroups["alias"].Value;
        }

        /// <summary>
        /// Splits on the exact lowercase " as ", so "x AS y" stays one piece, used as both path and
        /// name. Only with exactly two pieces is the alias taken from the second piece and the
        /// templateMapId looked up from the text before the first "/". A path that starts with "/"
        /// or has none gets null.
        /// </summary>
        private void ParseSelectPathExpr(string item, ref string alias, ref string path, ref string templateMapId) {
            string[] select = item.Split(new string[] { " as " }, StringSplitOptions.RemoveEmptyEntries);
            path = select[0];
            alias = path;
            if (select.Length == 2) {
                alias = select[1];

                int firstSlash = path.IndexOf("/");
                if (firstSlash > 0) {
                    string variable = path.Substring(0, firstSlash);
                    templateMapId = GetTemplateMapId(variable);
                } else {
                    templateMapId = null;
                }
            }
        }

        //WILDCARD parsing
        private string[] PreProcessSelect() {
            Check.Require(select != null, "select must not be null.");

            List<string> selectList = new List<string>();


            Match match;
            string variableName;
            string[] selectedItems;

            // Items keep their order: a "*" or "var.*" item is replaced in place by its expansion,
            // and any other item is copied unchanged.
            foreach (string item in select) {
                match = selectWildcardRegex.Match(item);

                if (!match.Success) { //normal path expr
                    selectList.Add(item);
                } else { //Wildcard   
                    variableName = match.Groups["variableWildcard"].Value;

                    selectedItems = GetSelectedItems(item, variableName);
                    selectList.AddRange(selectedItems);
                }
            }

            return selectList.ToArray();
        }



        /// <summary>
        /// "o.*" expands only o, while a bare "*" expands every variable in the MAPS dictionary, in
        /// its enumeration order, and throws when there are no maps.
        /// </summary>
        private string[] GetSelectedItems(string selectWildcardString, string variable) {
            List<string> resultList = new List<string>();
            if (!string.IsNullOrEmpty(variable)) {
                string[] selectedItems = GetSelectedItemsForVariable(variable);
                resultList.AddRange(selectedItems);
            } else {
                if (templateMaps == null) {
                    PreProcessMaps();
                }

                if (templateMaps == null || templateMaps.Count == 0) {
                    throw new ApplicationException("SELECT * requires templateMapId specified in the Maps clause.");
                }

                foreach (string eachVar in templateMaps.Keys) {
                    string[] selectedItems = GetSelectedItemsForVariable(eachVar);
                    resultList.AddRange(selectedItems);
                }
            }

            if (resultList.Count == 0) {
                return null;
            } else {
                return resultList.ToArray();
            }
        }

        /// <summary>
        /// Produces one "var + path as alias" item per mapping entry. For variable o and entry sys
        /// → "/x/value" the item is "o/x/value as sys", which CreateColumns then handles as a path
        /// item. Throws when the variable is unmapped or the mapping is empty.
        /// </summary>
        private string[] GetSelectedItemsForVariable(string variable) {
            Check.Require(!string.IsNullOrEmpty(variable), "variable must not be null or empty.");
            List<string> resultList = new List<string>();

            string templateMapId = GetTemplateMapId(variable);

            if (string.IsNullOrEmpty(templateMapId)) {
                throw new ApplicationException("cannot find templateMap ID for variable " + variable);
            }

            Dictionary<string, string> templateMappings = GetTemplateMappings(templateMapId);

            if (templateMappings.Count == 0) {
                throw new ApplicationException(templateMapId + " template mapping file doesn't have any aliases and paths.");
            }

            string resultItem;

            foreach (string key in templateMappings.Keys) {
                resultItem = string.Format("{0}{1} as {2}", variable, templateMappings[key], key);

                resultList.Add(resultItem);
            }

            return resultList.ToArray();
        }

        /// <summary>
        /// Every constructor checks configSource for null, and the factory fallback covers a null
        /// value. The repository is created and asked for the mapping on each call, and this class
        /// keeps no copy of the result.
        /// </summary>
        private Dictionary<string, string> GetTemplateMappings(string templateMapId) {
            Check.Require(!string.IsNullOrEmpty(templateMapId), "templateMapId must not be null or empty.");

            if (configSource == null) {
                configSource = ConfigurationSourceFactory.Create();
            }

            IKnowledgeRepository rep = KnowledgeRepositoryFactory.CreateKnowledgeRepository(configSource, "TemplateMappings");

            if (rep == null) {
                throw new ApplicationException("TemplateMappings knowlege repository is not specified in the configuration file.");
            }

            Dictionary<string, string> templateMappings = rep.GetItem<Dictionary<string, string>>(templateMapId, new TemplateMappingsReader());

            return templateMappings;
        }


        #endregion

        #region ICollection Members


        public int Count {
            get { return Rows.Count; }
        }

        public void CopyTo(Array array, int index) {
            throw new Exception("The method or operation is not implemented.");
        }

        public bool IsSynchronized {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public object SyncRoot {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public System.Collections.IEnumerator GetEnumerator() {
            throw new Exception("The method or operation is not implemented.");
        }

        void ICollection.CopyTo(Array array, int index) {
            throw new Exception("The method or operation is not implemented.");
        }

        int ICollection.Count {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        bool ICollection.IsSynchronized {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        object ICollection.SyncRoot {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Enumeration through the IEnumerable interface yields the DataRow objects of Rows.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() {
            return Rows.GetEnumerator();
        }

        #endregion

        #region IListSource Members

        public bool ContainsListCollection {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public System.Collections.IList GetList() {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IListSource.ContainsListCollection {
            get { return false; }
        }

        /// <summary>
        /// Code that binds through IListSource receives the table's DefaultView, and
        /// ContainsListCollection false tells it that this view is the list itself.
        /// </summary>
        IList IListSource.GetList() {
            return DefaultView;
        }

        #endregion

        #region IResultSet Members

        string IResultSet.Name {
            get {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        int IResultSet.TotalResults {
            get {
                return this.totalResults;
            }
        }

        /// <summary>
        /// Accepts "var.alias" or "var.[words separated by spaces]", optionally followed by
        /// as/AS/As and a name in either of the same two forms; it fills the groups identifier,
        /// tAlias and alias.
        /// </summary>
        private static Regex aliasRegex = new Regex(@"^(\s*(?<identifier>[a-z_A-Z0-9]+)\.((?<tAlias>[a-zA-Z_0-9-]+)|(\[(?<tAlias>(([a-zA-Z0-9_-])+\s+[a-zA-Z_0-9-]+)*)\]))(\s+(as|AS|As)\s+((?<alias>[a-zA-Z_0-9-]+)|(\[(?<alias>(([a-zA-Z0-9_-])+\s+[a-zA-Z_0-9-]+)*)\])))?\s*)$",RegexOptions.Compiled);
        /// <summary>
        /// Matches one MAPS entry such as "o to T1" or "o to [name with spaces]".
        /// </summary>
        private static Regex mapsRegex = new Regex(@"^((?<identifier>[a-z_A-Z0-9]+)\s*(to|TO|To)\s*((?<templateMapId>[a-zA-Z_0-9-]+)|(\[(?<templateMapId>.*)\]))\s*)$");
        /// <summary>
        /// Matches either a lone "*" (variableWildcard empty) or "var.*", where var starts with a
        /// letter.
        /// </summary>
        private static Regex selectWildcardRegex = new Regex(@"^(((?<variableWildcard>([a-zA-Z][a-zA-Z0-9_]*))\.\*)|(?<wildcard>\*))$");

        IResultColumn[] IResultSet.Columns {
            get {
                // Each table column is given as a result column of the same name.
                this.columns = new IResultColumn[this.Columns.Count];
                for (int i = 0; i < columns.Length; i++)
                    columns[i] = new ResultDataColumn(this.Columns[i].ColumnName, this.Columns[i].ColumnName);
                return columns;
            }
        }

        /// <summary>
        /// The row wrappers are built on first access and cached, so rows added later are not seen;
        /// each read still returns a new array.
        /// </summary>
        IResultRow[] IResultSet.Rows {
            get {
                if (rows == null) {
                    this.rows = new List<ResultDataRow>(this.Rows.Count);
                    foreach (DataRow resultRow in this.Rows) {
                        rows.Add(new ResultDataRow(resultRow));
                    }
                }
                return this.rows.ToArray();
            }
        }

        IResultRow IResultSet.this[int index] {
            get {
                return ((IResultSet)this).Rows[index];
            }
        }

        #endregion

        #region private fields
        /// <summary>
        /// Key under which CreateColumns stores the DataValueHelper in a column's
        /// ExtendedProperties and LoadData finds it.
        /// </summary>
        private const string DataValuePropertyName = "Path";
        private IConfigurationSource configSource;
        private IResultSet sourceResultsSet;

        private string[] select;
        private string[] where;
        private string[] maps;

        /// <summary>
        /// Null until PreProcessMaps first runs; an empty dictionary means no MAPS were given.
        /// </summary>
        private Dictionary<string, string> templateMaps;
        private int totalResults;

        private IResultColumn[] columns;
        private List<ResultDataRow> rows;

        private const string templateAlias = "((?<tAlias>[a-zA-Z_0-9-]+)|(\\[(?<tAlias>(([a-zA-Z0-9_-])+\\s+[a-zA-Z_0-9-]+)*)\\]))";
        private const string alias = "((?<alias>[a-zA-Z_0-9-]+)|(\\[(?<alias>(([a-zA-Z0-9_-])+\\s+[a-zA-Z_0-9-]+)*)\\]))";
        private const string identifier = "(?<identifier>[a-z_A-Z0-9]+)";
        /// <summary>
        /// Joins the three fragments above into the same pattern text as aliasRegex.
        /// </summary>
        private const string selectAliasPattern = @"^(\s*" + identifier + "\\." + templateAlias + "(\\s+(as|AS|As)\\s+" + alias + ")?\\s*)$";
        private const string mapsPattern = "^((?<identifier>[a-z_A-Z0-9]+)\\s*(to|TO|To)\\s*((?<templateMapId>[a-zA-Z_0-9-]+)|(\\[(?<templateMapId>.*)\\]))\\s*)$";
        private const string selectWildcardPattern = "^(((?<variableWildcard>([a-zA-Z][a-zA-Z0-9_]*))\\.\\*)|(?<wildcard>\\*))$";
        #endregion

    }

    /// <summary>
    /// Wraps one source row and passes indexer and enumeration calls through. It also records which
    /// "identifier/entryPath" keys exist on the row's object, so helpers for later columns skip an
    /// entry already known to be absent.
    /// </summary>
    class WrappedRow : IResultRow {

        public WrappedRow(IResultRow row) {
            Check.Require(row != null, "row must not be null.");
            innerRow = row;
        }

        #region IResultRow Members

        public object this[int index] {
            get { return innerRow[index]; }
        }

        public object this[string columnName] {
            get { return innerRow[columnName]; }
        }

        #endregion

        #region IEnumerable Members

        public System.Collections.IEnumerator GetEnumerator() {
            return innerRow.GetEnumerator();
        }

        #endregion


        /// <summary>
        /// True only when CheckEntryExists earlier found this entry missing; a key not yet checked
        /// gives false.
        /// </summary>
        public bool SkipEntry(string identifier, string entryPath) {
            string path = string.Format("{0}/{1}", identifier, entryPath);

            return nonExistingEntryPaths.ContainsKey(path);
        }

        /// <summary>
        /// Records whether the entry path exists on the object. GetValue calls SkipEntry first and
        /// returns before reaching here for a key already recorded as missing, so
        /// nonExistingEntryPaths.Add does not meet a duplicate key.
        /// </summary>
        public void CheckEntryExists(object identifier, string entryPath, Pathable pathableObject) {
            Check.Require(!string.IsNullOrEmpty(entryPath), "entryPath must not be null or empty.");
            Check.Require(pathableObject != null, "pathableObject must not be null.");

            string path = string.Format("{0}/{1}", identifier, entryPath);

            if (existingEntryPaths.ContainsKey(path)) {
                return;
            }

            if (pathableObject.PathExists(entryPath)) {
                existingEntryPaths.Add(path, new object());
            } else {
                nonExistingEntryPaths.Add(path, new object());
            }
        }

        IResultRow innerRow;


        Dictionary<string, object> existingEntryPaths = new Dictionary<string, object>();
        Dictionary<string, object> nonExistingEntryPaths = new Dictionary<string, object>();

    }



    /// <summary>
    /// Reads one column's cell from a source row, either by direct column name or by navigating an
    /// archetype path below a variable.
    /// </summary>
    class DataValueHelper {

        public DataValueHelper(string alias, string path) {
            Check.Require(!string.IsNullOrEmpty(alias), "alias must not be null or empty.");
            Check.Require(!string.IsNullOrEmpty(path), "path must not be null or empty.");
            this.alias = alias;

            // When the path equals the alias or holds no "/", the cell is read from the source
            // column named by the path, not by path navigation.
            if (path == alias || path.IndexOf("/") < 0) {
                this.path = path;
                return;
            }

            // Splits "var/rest" into identifier "var" and path "/rest".
            identifier = path.Substring(0, path.IndexOf("/"));
            this.path = path.Substring(identifier.Length);

            if (this.path.EndsWith("/value") && !this.path.EndsWith("/value/value")) {//ITEM_STRUCTURE/value/value
                // For "o/a/b/value" the element path is "/a/b", the item whose Value or
                // NullFlavour is wanted; a path ending in "/value/value" leaves elementPath null.
                elementPath = path.Substring(identifier.Length, path.LastIndexOf("/value") - identifier.Length);
            }

            entryPath = GetEntryPath();
        }

        /// <summary>
        /// Scans path steps from the last toward the first. It stops at the nearest step whose
        /// archetype id, split on the listed entry class names, yields more than one non-empty
        /// piece, for example an id with text both before and after one of those names, and returns
        /// that step's path. An empty string means no step qualified, which turns off the
        /// missing-entry check for this column.
        /// </summary>
        private string GetEntryPath() {
            string result = string.Empty;

            Path p = new Path(path);
            p.MoveLast();

            do {

                string[] pathSegs = p.Current.ArchetypeId.Split(new string[] {"OBSERVATION",
                    "ADMIN_ENTRY", "EVALUATION", 
                    "NSTRUCTION", "ACTION" }, StringSplitOptions.RemoveEmptyEntries);

                if (pathSegs.Length > 1) {
                    result = p.Current.Path;
                    break;
                }

                
            } while (p.PrecedingStep());

            return result;
        }



        /// <summary>
        /// Order of cases: with no variable, the source column is read by name. DBNull is returned
        /// when the entry is known missing or the variable cell is DBNull. A non-Pathable object
        /// gets a Path lookup on the raw value. Anything else goes through the element route or the
        /// exact path. A null or DBNull result from the Pathable routes triggers the entry check,
        /// so later columns of the same row can skip the entry.
        /// </summary>
        public object GetValue(WrappedRow row) {
            object returnValue = DBNull.Value;


            if (identifier == null) {
                returnValue = row[path];
            } else {
                if (row.SkipEntry(identifier, entryPath)) {
                    return returnValue;
                }

                object target = row[identifier];

                if (target == DBNull.Value) {
                    return returnValue;
                }                

                Pathable pathable = target as Pathable;

                if (pathable == null) {
                    // Non-Pathable values are navigated by Path itself and returned without the
                    // uniqueness or entry checks.
                    returnValue = new Path(path).ItemAtPath(row[identifier]);

                    return returnValue;
                }

                // The element route runs only when elementPath exists on the object; a path
                // matching several items throws rather than picking one.
                if (!string.IsNullOrEmpty(elementPath) && pathable.PathExists(elementPath)) {
                    if (!pathable.PathUnique(elementPath)) {
                        throw new ApplicationException("path must be unique: " + elementPath);
                    }


                    // Any item at elementPath that is not an Element gives null here, and the
                    // value is then read at the exact path.
                    Element element = pathable.ItemAtPath(elementPath) as Element;


                    if (element == null) {
                        if (pathable.PathExists(path)) {
                            returnValue = pathable.ItemAtPath(path);
                        }
                    } else if (element.Value == null) {
                        // An Element without a Value puts its NullFlavour in the cell.
                        returnValue = element.NullFlavour;
                    } else {
                        returnValue = element.Value;
                    }
                } else {
                    //key insight: only check the exact path: path; if the path doesn't exist, then we should consider it as invalid
                    //all paths which are derived shouldn't be considered

                    if (pathable.PathExists(path)) {
                        if (!pathable.PathUnique(path)) {
                            throw new ApplicationException("path must be unique: " + path);
                        }


                        returnValue = pathable.ItemAtPath(path);
                    }
                }

                // Only an empty result triggers the existence check, so PathExists runs at most
                // once per missing entry in a row; later columns stop early at SkipEntry.
                if (returnValue == null || returnValue == DBNull.Value) {
                    if (!string.IsNullOrEmpty(entryPath)) {
                        row.CheckEntryExists(identifier, entryPath, pathable);
                    }
                }

            }

            return returnValue;
        }

        private string alias;
        private string path;
        private string identifier;
        private string elementPath;
        private string entryPath;
    }



}
