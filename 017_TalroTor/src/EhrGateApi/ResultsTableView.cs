/*
 * Materialises a view over a source result set as a DataTable whose columns come from the view's
 * SELECT items. Each constructor stores select and maps, then LoadData runs CreateColumns, which
 * expands wildcards and resolves template aliases to paths. Those paths come from mapping files in
 * the TemplateMappings knowledge repository, found through the variable-to-templateMapId table
 * that PreProcessMaps builds lazily from MAPS. Ordinary columns carry a DataValueHelper that
 * LoadData asks for each wrapped source row's value, while iif items become expression columns.
 */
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

using TalroTor.Common;
using TalroTor.EhrBank;
using TalroTor.EhrBank.VirtualEhrApi;
using TalroTor.EhrGate.Resultset;
using TalroTor.EhrGate.ResultSet;
using TalroTor.OpenEhrV1.Extract.Common;


namespace TalroTor.EhrGateApi
{
	public class ResultsTableView: DataTable, IResultSet
	{
		#region RELATED STATEMENTS
		/// <summary>
		/// A template alias is either a bare word of letters, digits, underscores and hyphens, or
		/// square brackets around whitespace-separated words such as [Blood Pressure]. The brackets
		/// are not part of the captured value.
		/// </summary>
		private const string templateAlias = @"((?<tAlias>[a-zA-Z_0-9-]+)|(\[(?<tAlias>(([a-zA-Z0-9_-])+\s+[a-zA-Z_0-9-]+)*)\]))";
		private const string alias = @"((?<alias>[a-zA-Z_0-9-]+)|(\[(?<alias>(([a-zA-Z0-9_-])+\s+[a-zA-Z_0-9-]+)*)\]))";
		private const string identifier = @"(?<identifier>[a-z_A-Z0-9]+)";
		
		/// <summary>
		/// Matches "variable.templateAlias" with an optional name, so "c.Systolic as sys" yields
		/// identifier c, tAlias Systolic and alias sys. Only as, AS and As are recognised.
		/// </summary>
		private const string selectAliasPattern = @"^(\s*" + identifier + @"\." + templateAlias + @"(\s+(as|AS|As)\s+" + alias + @")?\s*)$";
		/// <summary>
		/// Matches one MAPS entry such as "c to BpMap" or "c to [Some Map]", capturing the variable
		/// and its templateMapId.
		/// </summary>
		private const string mapsPattern = @"^((?<identifier>[a-z_A-Z0-9]+)\s*(to|TO|To)\s*((?<templateMapId>[a-zA-Z_0-9-]+)|(\[(?<templateMapId>.*)\]))\s*)$";
		/// <summary>
		/// Matches "*" for every mapped variable or "c.*" for one variable.
		/// </summary>
		private const string selectWildcardPattern = @"^(((?<variableWildcard>([a-zA-Z][a-zA-Z0-9_]*))\.\*)|(?<wildcard>\*))$";
		
		private  static Regex aliasRegex = new Regex(selectAliasPattern, RegexOptions.Compiled);
		private static Regex mapsRegex = new Regex(mapsPattern);
		private static Regex selectWildcardRegex = new Regex(selectWildcardPattern);
		
		#endregion
		
		#region MEMBER DATA

		private string[] select;
		private string[] where;
		private string[] maps;
		private IConfigurationSource configSource;
		
		private IResultSet sourceResultsSet;
		private Dictionary<string, string> templateMaps; //key - variable identifier, value - templateMapId 
		
		private int totalResults;
        private IResultColumn[] columns;
        /// <summary>
        /// Built from the table's rows on the first read of IResultSet.Rows and reused afterwards,
        /// so rows added later are not included.
        /// </summary>
        private List<ResultDataRow> rows;
		#endregion
		
		/// <summary>
		/// Passes no MAPS, so only plain path items can be selected; alias items and wildcards need
		/// maps.
		/// </summary>
		public ResultsTableView(IConfigurationSource configSource, IResultSet sourceResultSet, string name, string[] select, string[] where):
			this(configSource, sourceResultSet, name, select, where, null)
		{
		}
		
		/// <summary>
		/// LoadData runs here and fills the table during construction, so every field that
		/// CreateColumns reads must be set before it. LoadData casts each source row to
		/// ResultDataRow.
		/// </summary>
		public ResultsTableView(IConfigurationSource configSource, IResultSet sourceResultSet, string name, string[] select, string[] where, string[] maps):
			base(name)
		{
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
		/// Wraps an EhrBank result set so it can act as the source table, and passes no WHERE. The
		/// chained constructor has already loaded the data when a non-empty TableViewWhere makes
		/// this throw.
		/// </summary>
		public ResultsTableView(IConfigurationSource configSource, TalroTor.EhrBank.IResultSet resultSet, ResultsViewExpression viewExpression):
		this(configSource, 
		     new ResultsTable(viewExpression.TableViewName, 
		                      new VirtualResultSet(resultSet)), 
			 viewExpression.TableViewName, viewExpression.TableViewSelect, 
		     null, viewExpression.Maps)
		{

			if (!string.IsNullOrEmpty(viewExpression.TableViewWhere))
			{
				throw new NotSupportedException("View filter criteria not supported");
			}
		}
		
		public ResultsTableView(IConfigurationSource configSource, XVersionedObject<TalroTor.OpenEhrV1.Composition.Composition> versionedComposition, ResultsViewExpression viewExpression):
		base(viewExpression.TableViewName)
		{
			Check.Require(configSource != null, "configSource must not be null");
			this.configSource = configSource;
			// In-memory source with one composition column and one row per entry of Versions, in
			// enumeration order.
			ResultsTable resultsInRam = new ResultsTable();
			resultsInRam.Columns.Add("composition", typeof(TalroTor.OpenEhrV1.Composition.Composition));
			TalroTor.OpenEhrV1.Composition.Composition comp;
			foreach (TalroTor.OpenEhrV1.Common.ChangeControl.OriginalVersion<TalroTor.OpenEhrV1.Composition.Composition> version in versionedComposition.Versions)
			{
				comp = version.Data;
				resultsInRam.Rows.Add(comp);
			}
			this.sourceResultsSet = resultsInRam;
			this.maps = viewExpression.Maps;
			this.select = viewExpression.TableViewSelect;
			
			// Here the WHERE check runs before any data is loaded.
			if (!string.IsNullOrEmpty(viewExpression.TableViewWhere))
			{
				throw new NotSupportedException("View filter criteria not supported");
			}
			
			LoadData();
		}
		
		public IResultSet SourceResultsSet
		{
			get {return sourceResultsSet;}
		}
		
		public string[] Select
		{
			get {return select;}
		}
		
		public string[] Where
		{
			get {return where;}
			set {where = value;}
		}
		
		public string[] Maps
		{
			get {return maps;}
		}


		#region MY_METHODS
		#region Load Columns and Data
		/// <summary>
		/// BeginLoadData and EndLoadData suspend notifications, index maintenance and constraints
		/// while rows are added. Each source row gets a new WrappedRow, so its path-existence
		/// caches cover only that row.
		/// </summary>
		private void LoadData()
		{
			CreateColumns();
			BeginLoadData();
			ResultDataRow row;
			DataRow dr;
			WrappedRow wrappedRow;
			foreach (IResultRow r in sourceResultsSet.Rows)
			{
				row = (ResultDataRow)r;
				dr = NewRow();
				wrappedRow = new WrappedRow(row);
				foreach (DataColumn column in Columns)
				{
					TalroTor.EhrGate.ResultSet.DataValueHelper helper = column.ExtendedProperties["Path"] as TalroTor.EhrGate.ResultSet.DataValueHelper;
					// Expression columns made for iif items have no helper and are skipped. Their
					// values come from DataColumn.Expression and cannot be assigned.
					if (helper != null)
					{
						dr[column] = helper.GetValue(wrappedRow);
					}
				}
				Rows.Add(dr);
			}
			
			EndLoadData();
		}
		
		private string GetTemplateMapId(string variable)
		{
			Check.Require(!string.IsNullOrEmpty(variable), "variable must not be null or empty.");
			// The variable-to-templateMapId table is built on first use and then reused.
			if (templateMaps == null)
			{
				PreProcessMaps();
			}
			return GetTemplateMapId(templateMaps, variable);
		}
		
		/// <summary>
		/// Null Maps gives an empty table. A repeated entry for a variable is accepted only with
		/// the same templateMapId: "c to A" twice is fine, but "c to A" with "c to B" throws.
		/// </summary>
		private void PreProcessMaps()
		{
			templateMaps = new Dictionary<string, string>();
			if (Maps != null)
			{
				foreach (string map in Maps)
				{
					Match m = mapsRegex.Match(map);
					if (!m.Success)
						throw new ApplicationException("eachMap must be valid maps pattern: " + map);
					GroupCollection groups = m.Groups;
					string identifierString = groups["identifier"].Value;
					string mapTableId = groups["templateMapId"].Value;
					
					if (!templateMaps.ContainsKey(identifierString))
						templateMaps.Add(identifierString, mapTableId);
					else if (mapTableId != templateMaps[identifierString])
						throw new ApplicationException(string.Format("{0} vairable maps two different templateMapIds ({1}, {2})", identifierString, templateMaps[identifierString], mapTableId));
				}
			}
		}
		
		/// <summary>
		/// Returns null both when no maps exist and when the variable is unmapped; callers that
		/// need a map throw on null.
		/// </summary>
		private static string GetTemplateMapId(Dictionary<string, string> templateMapsDic, string variableName)
		{
			Check.Require(templateMapsDic != null, "templateMapsDic must not be null.");
			if (templateMapsDic.Count > 0)
			{
				if(!templateMapsDic.ContainsKey(variableName))
				{
					return null;
				}
				else
				{
					return templateMapsDic[variableName];
				}
			}
			return null;
		}
		

		/// <summary>
		/// Resolves a template alias to its mapped path and throws when the mapping file lacks it.
		/// The mappings are fetched anew on every call.
		/// </summary>
		private string GetAliasPath(string templateMapId, string alias)
		{
			Check.Require(!string.IsNullOrEmpty(templateMapId), "mapTableId must not be null or empty.");
			Check.Require(!string.IsNullOrEmpty(alias), "alias must not be null or empty.");
			Dictionary<string, string> tempDic = GetTemplateMappings(templateMapId);
			if (!tempDic.ContainsKey(alias))
			{
				throw new ApplicationException(string.Format("{0} alias not existing in the template mapping file {1}",alias, templateMapId));
			}
			return tempDic[alias];
		}
		
		/// <summary>
		/// Turns each SELECT item, after wildcard expansion, into one column, in order. iif items
		/// become expression columns; alias items like "c.Systolic" and path items like "c/x as v"
		/// become object columns that LoadData fills.
		/// </summary>
		private void CreateColumns()
		{
			string[] selectedItems = PreProcessSelect(); 
			string alias = null;
			string path = null;
			string templateMapId = null;
			string columName = null;
			foreach (string item in selectedItems)
			{
				alias = null;
				path = null;
				templateMapId = null;
				columName = null;
				if (item.StartsWith("iif(", StringComparison.InvariantCultureIgnoreCase))
				{
					// The text after " as " becomes the column name and the text before it the
					// expression, so "iif(a>1,'y','n') as flag" gives column flag. Without " as ",
					// the whole item is both.
					ParseSelectPathExpr(item, ref columName, ref path, ref templateMapId);
					DataColumn dc = new DataColumn(columName);
					dc.Caption = columName;
					dc.Expression = path;
					this.Columns.Add(dc);
					continue;
				}
				else
				{ 
					Match aliasMatch = aliasRegex.Match(item);
					if (aliasMatch.Success)
					{
						// The first value filled here is the template alias and the fourth is the
						// optional "as" name, which becomes columName.
						ParseSelectAliasExpr(ref alias, ref path, ref templateMapId, ref columName, aliasMatch);
					}
					else
					{
						// Wildcard expansions land here, since "c/path as Alias" does not fit the
						// alias pattern.
						ParseSelectPathExpr(item, ref alias, ref path, ref templateMapId);
					}
					
					string dcName = columName;
					// Example: with MAPS "c to BpMap, d to LabMap", "c.Systolic" has no "as" name.
					// It takes the template alias and, because Maps holds two entries, the
					// templateMapId prefix: BpMap.Systolic. With one entry it would be just
					// Systolic.
					if (string.IsNullOrEmpty(columName))
					{
						dcName = alias;
						if (!string.IsNullOrEmpty(templateMapId) && Maps.Length > 1)
						{
							dcName = templateMapId + "." + alias;
						}
					}
					
					DataColumn dataColumn = new DataColumn(dcName, typeof(object));
					dataColumn.Caption = dcName;
					dataColumn.ExtendedProperties.Add("Path", new TalroTor.EhrGate.ResultSet.DataValueHelper(dcName, path, null));
					Columns.Add(dataColumn);
				}
			}
		}
		
		/// <summary>
		/// Builds the path as the variable name followed by the mapped path; the "as" name is empty
		/// when absent. Throws when MAPS is missing, the variable is unmapped or the alias is not
		/// in the mapping file.
		/// </summary>
		private void ParseSelectAliasExpr(ref string templateAlias, ref string path, ref string templateMapId, ref string alias, Match match)
		{
			GroupCollection groups = match.Groups;
			string identifierString = groups["identifier"].Value;
			if (string.IsNullOrEmpty(identifierString))
				throw new ApplicationException("variable must not be null or empty.");
			
			templateAlias = groups["tAlias"].Value;
			if (string.IsNullOrEmpty(templateAlias))
				throw new ApplicationException("template alias must not be null or empty.");
			if (Maps == null || Maps.Length == 0)
				throw new ApplicationException("Since alias is specified in VIEW SELECT, Maps statement " +
				                               "must be required in the VIEW in order to find the alias associated template mapping files.");
			
			templateMapId = GetTemplateMapId(identifierString);
			
			if (string.IsNullOrEmpty(templateMapId))
				throw new ApplicationException("cannot find templateMap ID for variable " + identifierString);
			
			string aliasPath = GetAliasPath(templateMapId, templateAlias);
			
			if (string.IsNullOrEmpty(aliasPath))
				throw new ApplicationException("aliasPath must not be null or empty.");
			
			path = identifierString + aliasPath;
			
			alias = groups["alias"].Value;
		}
		
		/// <summary>
		/// Splits only on a lowercase " as " with single spaces, so "c/x AS v" keeps the whole text
		/// as both path and name. A templateMapId is looked up only with an "as" name and a "/"
		/// after the first character; "c/x as v" looks up c.
		/// </summary>
		private void ParseSelectPathExpr(string item, ref string alias, ref string path, ref string templateMapId)
		{
			string[] words = item.Split(new string[] {" as "}, StringSplitOptions.RemoveEmptyEntries);
			path = words[0];
			alias = path;
			if (words.Length == 2)
			{
				alias = words[1];
                
				int indexToSlash = path.IndexOf("/");
				if (indexToSlash > 0 )
				{
					string identifierString = path.Substring(0, indexToSlash);
					templateMapId = GetTemplateMapId(identifierString);
				}
				else
				{
					templateMapId = null;
				}
			}
		}
		
		/// <summary>
		/// Keeps plain items in place and replaces each wildcard item, at its position, with the
		/// items it expands to.
		/// </summary>
		private string[] PreProcessSelect()
		{
			Check.Require(select != null, "select must not be null.");
			
			List<string> allSelections = new List<string>();
			foreach (string item in select)
			{
				Match m = selectWildcardRegex.Match(item);
				
				if (!m.Success)
				{
					allSelections.Add(item);
				}
				else
				{
					string variable = m.Groups["variableWildcard"].Value;
					string[] wildcardReplacements = GetSelectedItems(item, variable);
					allSelections.AddRange(wildcardReplacements);
				}
			}
			
			return allSelections.ToArray();
		}
		
		/// <summary>
		/// "c.*" expands one variable. "*" expands every variable named in MAPS, in the map table's
		/// enumeration order, and needs at least one MAPS entry.
		/// </summary>
		private string[] GetSelectedItems(string selectWildcardString, string variable)
		{
			List<string> items = new List<string>();
			if (!string.IsNullOrEmpty(variable))
			{
				string[] theItems = GetSelectedItemsForVariable(variable);
				items.AddRange(theItems);
			}
			else
			{
				if (templateMaps == null)
				{
					PreProcessMaps();
				}
				if (templateMaps == null || templateMaps.Count == 0)
				{
					throw new ApplicationException("SELECT * requires templateMapId specified in the Maps clause.");
				}
				foreach (string v in templateMaps.Keys)
				{
					string[] theItems = GetSelectedItemsForVariable(v);
					items.AddRange(theItems);
				}
			}
			
			if (items.Count == 0) return null;
			else
			{
				return items.ToArray();
			}
		}
		
		/// <summary>
		/// Each alias in the variable's mapping file becomes a path item: alias Systolic mapped to
		/// "/data/sys" for variable c gives "c/data/sys as Systolic". An unmapped variable or an
		/// empty mapping file throws.
		/// </summary>
		private string[] GetSelectedItemsForVariable(string variable)
		{
			Check.Require(!string.IsNullOrEmpty(variable), "variable must not be null or empty.");
			
			List<string> items = new List<string>();
			string templateMapId = GetTemplateMapId(variable);
			
			if (string.IsNullOrEmpty(templateMapId))
				throw new ApplicationException("cannot find templateMap ID for variable " + variable);
			
			Dictionary<string,string> theDic = GetTemplateMappings(templateMapId);
			if (theDic.Count == 0)
			{
				throw new ApplicationException(templateMapId + " template mapping file doesn't have any aliases and paths.");
			}
			
			foreach (string alias in theDic.Keys)
			{
				string item = string.Format("{0}{1} as {2}", variable, theDic[alias], alias);
				items.Add(item);
			}
			
			return items.ToArray();
		}
		
		/// <summary>
		/// Without a supplied configuration source, the default Enterprise Library source is
		/// created and kept for later calls. The entry for templateMapId is flattened to
		/// alias-to-template_path, and a null or empty entry yields an empty dictionary.
		/// </summary>
		private Dictionary<string, string> GetTemplateMappings(string templateMapId)
		{
			Check.Require(!string.IsNullOrEmpty(templateMapId), "templateMapId must not be null or empty.");
			if (configSource == null)
			{
				configSource = ConfigurationSourceFactory.Create();
			
			}
			
			IKnowledgeRepository kr = KnowledgeRepositoryFactory.CreateKnowledgeRepository(configSource, "TemplateMappings");
            if (kr == null)
            {
            	throw new ApplicationException("TemplateMappings knowlege repository is not specified in the configuration file.");
            }
            
            Dictionary<string, templateMappingsMap> templateMapsMap = kr.GetItem<Dictionary<string, templateMappingsMap>>(templateMapId, new TemplateMappingsReader());
            Dictionary<string,string> ret = new Dictionary<string, string>();
            if (templateMapsMap != null && templateMapsMap.Count > 0)
            {
            	foreach (string alias in templateMapsMap.Keys)
            	{
            		ret.Add(alias, templateMapsMap[alias].template_path);
            	}
            }
            return ret;
		}

		#endregion
		#endregion

		#region  IResultSet Members

	    int IResultSet.TotalResults
		{
			get { return Rows.Count; }
		}
		
		/// <summary>
		/// Captures values of ColumnNames for Exposure
		/// </summary>
		IResultColumn[] IResultSet.Columns
		{
			// Builds a fresh array on every read, reflecting the table's current columns.
			get 
			{ 
				// Each table column is given as a result column of the same name.
				columns = new IResultColumn[Columns.Count];
				for (int i = 0; i < columns.Length; i++)
					columns[i] = new ResultDataColumn(Columns[i].ColumnName, Columns[i].ColumnName);
				return columns;
			}
		}
		
		IResultRow[] IResultSet.Rows
		{
			get 
			{
				if (rows==null)
				{
					rows = new List<ResultDataRow>(Rows.Count);
					foreach (DataRow dr in Rows)
					{
						rows.Add(new ResultDataRow(dr));
					}
				}
				// Each read copies the cached list into a new array.
				return rows.ToArray();
			}
		}
		
		IResultRow IResultSet.this[int index]
		{
			// Goes through Rows, so each indexed read first copies the whole cached list to an
			// array.
			get { return ((IResultSet)this).Rows[index]; }
		}
		#endregion

		#region  ICollection Members


		void System.Collections.ICollection.CopyTo(System.Array array, int index)
		{
			throw new Exception("The method or operation is not implemented.");
		}


		int System.Collections.ICollection.Count
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}


		bool System.Collections.ICollection.IsSynchronized
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}
		
		public int Count
		{
			get { return Rows.Count; }
		}
		
		public void CopyTo(System.Array array, int index)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		
		public bool IsSynchronized
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}
		
		public object SyncRoot
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}
		
		#endregion
		
		#region  ICollection Members


		object System.Collections.ICollection.SyncRoot
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		#endregion
		
		#region  IEnumerable Members


		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			// Callers holding the view as IEnumerable enumerate the table's DataRow objects, not
			// ResultDataRow wrappers.
			return Rows.GetEnumerator();
		}
		
		#endregion
		#region IListSource Members

		/// <summary>
		/// Data binding receives DefaultView, and false here tells binders that the list holds rows
		/// rather than further lists.
		/// </summary>
		bool System.ComponentModel.IListSource.ContainsListCollection
		{
			get { return false; }
		}

		IList System.ComponentModel.IListSource.GetList()
		{
			return DefaultView;
		}
		
		#endregion



		#region IEnumerable Members


		public IEnumerator GetEnumerator()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
		#region IListSource Members


		public bool ContainsListCollection
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}


		public IList GetList()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
		#region IResultSet Members


		string IResultSet.Name
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}
		#endregion
	}
}
