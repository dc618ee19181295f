/*
 * Turns a view statement into a table extract definition. The statement holds an AQL query,
 * followed by an optional VIEW TABLE AS name, KEY, MAPS, view SELECT, WHERE and ORDER BY.
 * GetResultsViewParser uses one large regular expression to cut the statement into these clauses
 * and stores them in a parser. GetTableExtractDef then resolves each select item into
 * AttributeDefs in a fixed order: iif/substring expressions first, then "variable.alias" items,
 * then wildcards, and raw paths last. Alias and wildcard items are looked up through MAPS: the
 * MAPS clause gives a template mapping id for each variable, and that mapping file gives the alias
 * entries. The MAPS dictionary is built lazily on first use. Each parser instance caches the
 * mapping files it loads from the "TemplateMappings" knowledge repository.
 */
#region using statements

using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using DesignByContract;
using TalroTor.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Lanrafen.KnowledgeRepositoryClient;
using Lanrafen.KnowledgeRepositoryClient.EhrMetaData;
using TalroTor.EhrGate.Resultset;
#endregion


namespace TalroTor.EhrGate.ResultSet
{
	class ResultsViewParser
	{
		#region data
		/// <summary>
		/// The named groups are query_id, aql, view_name, keys, maps, view_select, view_where and
		/// view_orderBy. Only the aql part is mandatory; every view clause after it is optional.
		/// </summary>
		private const string resultsQueryViewRegExPattern =
		@"((query|QUERY)\s+(as|AS)[ ]+(?<query_id>[^\r^\n]*)[\r\n])?\s*(?<aql>(select|SELECT)\s+.*([\r\n])?\s+(from|FROM|From)\s*.*[\r\n]?\s+((where|WHERE|Where)\s+.*)?)(([\r\n])*\s*(view|VIEW|View)\s+(table|TABLE|Table)\s+(as|AS|aS)\s*(?<view_name>[^\r^\n]*)(([\r\n])*\s+(KEY|key|Key)\s+(?<keys>[^\r^\n]*))?(([\r\n])*\s*((MAPS|maps|Maps)\s*(?<maps>[^\r^\n]*)([\r\n])*)?\s+(select|SELECT|Select)\s+(?<view_select>[^\r^\n]*))?)?([\r\n]*(where|WHERE|Where)[ ]+(?<view_where>[^\r^\n]*))?([\r\n]*(order|ORDER|Order)\s+(by|By|BY)(?<view_orderBy>[^\r^\n]*))?";

		// SubExpression handles two npossibilities: a square bracket followed by any number of words followed by a closing
		// square bracket, or a single character.
		private const string templateAlias = "((?<tAlias>[a-zA-Z_0-9-]+)|(\\[(?<tAlias>(([a-zA-Z0-9_-])+\\s+[a-zA-Z_0-9-]+)*)\\]))";

		private const string alias = "((?<alias>[a-zA-Z_0-9-]+)|(\\[(?<alias>(([a-zA-Z0-9_-])+\\s+[a-zA-Z_0-9-]+)*)\\]))";

		private const string identifier = "(?<identifier>[a-z_A-Z0-9]+)";

		// ex) EHR_ARCHETYPE_MICROBIOLOGY_REPORT__LOINC_18725-9___.CR_DEMOGRAPHICS.Unit_Specific_Medical_Record_Number as MRN

		private const string selectAliasPattern =
@"^(\s*(?<identifier>[a-z_A-Z0-9]+)\.((?<tAlias>[a-zA-Z_0-9-]+)|(\[(?<tAlias>(([a-zA-Z0-9_-])+\s+[a-zA-Z_0-9-]+)*)\]))(\s+(as|AS|As)\s+((?<alias>[a-zA-Z_0-9-]+)|(\[(?<alias>(([a-zA-Z0-9_-])+\s+[a-zA-Z_0-9-]+)*)\])))?\s*)$";

		/// <summary>
		/// Matches one MAPS item, "variable to mapId" or "variable TO [map id]". For example, "ehr
		/// to bp-map" gives identifier "ehr" and templateMapId "bp-map".
		/// </summary>
		private const string mapsPattern =
@"^((?<identifier>[a-z_A-Z0-9]+)\s*(to|TO|To)\s*((?<templateMapId>[a-zA-Z_0-9-]+)|(\[(?<templateMapId>.*)\]))\s*)$";

		/// <summary>
		/// "v.*" sets variableWildcard to "v". A lone "*" sets only wildcard, which leaves
		/// variableWildcard empty.
		/// </summary>
		private const string selectWildcardPattern =
@"^(((?<variableWildcard>([a-zA-Z][a-zA-Z0-9_]*))\.\*)|(?<wildcard>\*))$";

		#endregion

		#region private Static methods

		private string tableName;
		private string[] select;
		private string[] where;
		/// <summary>
		/// Holds the raw MAPS items such as "ehr to bp-map"; PreProcessMaps parses them.
		/// </summary>
		private string[] maps;
		private string[] keys;
		private string aqlQueryStatement;
		private IConfigurationSource configSource;

		/// <summary>
		/// Matches "variable.templateAlias" with an optional AS alias. The bracketed form allows
		/// words separated by spaces, so "ehr.[Systolic Pressure] as BP" gives identifier "ehr",
		/// tAlias "Systolic Pressure" and alias "BP".
		/// </summary>
		private static System.Text.RegularExpressions.Regex aliasRegex = new System.Text.RegularExpressions.Regex(selectAliasPattern, RegexOptions.Compiled);
		private static System.Text.RegularExpressions.Regex mapsRegex = new System.Text.RegularExpressions.Regex(mapsPattern);

		private static System.Text.RegularExpressions.Regex selectWildcardRegex = new System.Text.RegularExpressions.Regex(selectWildcardPattern);
		/// <summary>
		/// Maps each MAPS variable to its template mapping id. It stays null until PreProcessMaps
		/// first runs.
		/// </summary>
		private Dictionary<string, string> templateMaps;

		private static Match GetExpressionMatch(string resultQueryViewExpr)
		{
			// IgnoreCase lets the keyword alternations in the pattern match in any letter case.
			Match match = System.Text.RegularExpressions.Regex.Match(resultQueryViewExpr, resultsQueryViewRegExPattern,
				  RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace);

			return match;
		}
		#endregion


		public static ResultsViewParser GetResultsViewParser(IConfigurationSource configSource, string queryResultsViewStatement)
		{
			Match match = GetExpressionMatch(queryResultsViewStatement);
			// A statement that does not match the pattern fails the requirement before any clause
			// is read.
			Check.Require(match.Success, "view expression is not valid: " + queryResultsViewStatement);

			GroupCollection groups = match.Groups;
			string aqlQuery = groups["aql"].Value;
			string viewSelect = groups["view_select"].Value;
			string maps = groups["maps"].Value;
			string keys = groups["keys"].Value;
			string viewWhere = groups["view_where"].Value;
			string viewOrderBy = groups["view_orderby"].Value;
			string viewName = groups["view_name"].Value;

			// to deal with compound function for the select
			// "substring (Entry Review/Author/Unit_Specific_Medical_Record_Number/identifier/id/value, 2, 6)";
			// split by comma
			string[] select = TalroTor.EhrGate.Resultset.ResultsViewExpression.GetSelectExpr(viewSelect).ToArray();
			string[] keyAttr = null;
			if (!String.IsNullOrEmpty(keys))
				keyAttr = keys.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);

			string[] templateMaps = null;
			if (!String.IsNullOrEmpty(maps))
				templateMaps = maps.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);

			string[] whereAttr = null;
			if (!String.IsNullOrEmpty(viewWhere))
				whereAttr = new string[] { viewWhere };

			ResultsViewParser parser = new ResultsViewParser(configSource, aqlQuery, viewName, select, keyAttr, whereAttr, templateMaps);

			return parser;
		}

		/// <summary>
		/// The copy refers to the same clause arrays as the source, but starts with its own empty
		/// MAPS dictionary and mapping cache.
		/// </summary>
		protected ResultsViewParser(ResultsViewParser rsParser) : this(rsParser.configSource, rsParser.aqlQueryStatement, rsParser.tableName, rsParser.select, rsParser.keys, rsParser.where, rsParser.maps)
		{
		}

		/// <summary>
		/// Caches mapping files by template map id. Because the field belongs to the instance, each
		/// parser, copies included, loads its own files.
		/// </summary>
		Hashtable templateMappingCache = Hashtable.Synchronized(new Hashtable());

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="aqlQuery"></param>
		/// <param name="name"></param>
		/// <param name="select"></param>
		/// <param name="where"></param>
		public ResultsViewParser(IConfigurationSource configSource, string aqlQuery, string name, string[] select, string[] keys, string[] where, string[] maps)
		{
			// KEY, WHERE and MAPS may be null; only the configuration source and a non-empty
			// select are required.
			Check.Require(configSource != null, "configSource must not be null");
			Check.Require(select != null && select.Length > 0, "select must not be null or empty.");

			this.configSource = configSource;
			this.aqlQueryStatement = aqlQuery;
			this.tableName = name;
			this.maps = maps;

			this.select = select;
			this.where = where;
			this.keys = keys;
		}

		/// <summary>
		/// get selcte array
		/// </summary>
		public string[] Select
		{
			get
			{
				return select;
			}
		}

		/// <summary>
		/// property for where clause
		/// </summary>
		public string[] Where
		{
			get
			{
				return where;
			}
			set
			{
				where = value;
			}
		}

		/// <summary>
		/// property for Maps clause
		/// </summary>
		public string[] Maps
		{
			get
			{
				return maps;
			}
		}

		
		/// <summary>
		/// gets the paths of the templates for a specific variable with alias name
		/// </summary>
		/// <param name="variable">variable specified in the view Select statement</param>
		/// <returns></returns>
		private string GetTemplateMapId(string variable)
		{
			// Returns null when the variable has no MAPS entry.
			Check.Require(!String.IsNullOrEmpty(variable), "variable must not be null or empty."); 

			// preprocess to get templateMaps
			if (templateMaps == null)
				PreProcessMaps();

			return GetTemplateMapId(templateMaps, variable);
		}

		/// <summary>
		/// preprocess to get template mapping id.
		/// </summary>
		private void PreProcessMaps()
		{
			// Assigned before the loop, so a missing MAPS clause still leaves an empty dictionary
			// and preprocessing is not repeated.
			templateMaps = new Dictionary<string, string>();
			if (Maps != null)
			{
				foreach (string eachMap in Maps)
				{
					Match match = mapsRegex.Match(eachMap);
					if (!match.Success)
						throw new ApplicationException("eachMap must be valid maps pattern: " + eachMap);

					GroupCollection groups = match.Groups;
					string variable = groups["identifier"].Value;
					string templateMapId = groups["templateMapId"].Value;

					// Repeating a variable with the same map id is ignored. For example, "ehr to
					// a, ehr to b" throws, while "ehr to a, ehr to a" keeps a single entry.
					if (!templateMaps.ContainsKey(variable))
						templateMaps.Add(variable, templateMapId);
					else if (templateMapId != templateMaps[variable])
						throw new ApplicationException(String.Format("{0} vairable maps two different templateMapIds ({1}, {2})", variable, templateMaps[variable], templateMapId));
				}
			}
		}

		private static string GetTemplateMapId(Dictionary<string, string> templateMapsDic, string variableName)
		{
			Check.Require(templateMapsDic != null, "templateMapsDic must not be null.");

			// An empty dictionary and an unknown variable both give null.
			if (templateMapsDic.Count > 0)
			{
				if (!templateMapsDic.ContainsKey(variableName))
				{
					return null;
				}
				return templateMapsDic[variableName];
			}

			return null;
		}

		private TalroTor.Common.templateMappingsMap GetTemplateMap(string templateMapId, string alias)
		{
			Check.Require(!String.IsNullOrEmpty(templateMapId), "mapTableId must not be null or empty.");
			Check.Require(!String.IsNullOrEmpty(alias), "alias must not be null or empty.");

			Dictionary<string, TalroTor.Common.templateMappingsMap> templateMaps = GetTemplateMappings(templateMapId);

			// Each alias named in a select item must exist in its mapping file; otherwise an
			// ApplicationException names both the alias and the file.
			if(!templateMaps.ContainsKey(alias))
				throw new ApplicationException(String.Format("{0} alias not existing in the template mapping file {1}", alias, templateMapId));

			return templateMaps[alias];
		}

		/// <summary>
		/// get AttributeDef
		/// </summary>
		/// <returns></returns>
		private List<AttributeDef> GetAttributeDefs()
		{
			// Output columns keep the order of the select items; a wildcard expands in place into
			// several columns.
			List<AttributeDef> attrDefList = new List<AttributeDef>();

			#region parse select attribute

			foreach (string item in select)
			{
				AttributeDef attrDef = new AttributeDef();

				// Only these exact prefixes count, compared case-insensitively. "substring (" with
				// a space falls through to the alias, wildcard and path checks.
				if (item.StartsWith("iif(", StringComparison.InvariantCultureIgnoreCase) || item.StartsWith("substring(", StringComparison.InvariantCultureIgnoreCase))
				{
					attrDef = ParseSelectPathExpr(item);
					attrDefList.Add(attrDef);
					continue;
				}

				Match aliasMatch = aliasRegex.Match(item);
				if (aliasMatch.Success)
				{
					attrDef = ParseSelectAliasExpr(aliasMatch);
					attrDefList.Add(attrDef);
					continue;
				}

				// Anything that is neither an alias item nor a wildcard is treated as a raw path
				// with an optional AS name.
				Match wildcardMatch = selectWildcardRegex.Match(item);
				if (!wildcardMatch.Success)
				{
					attrDef = ParseSelectPathExpr(item);
					attrDefList.Add(attrDef);
					continue;
				}

				// select all items mapped for the variable, or for every variable in the Maps clause
				string variableWildcard = wildcardMatch.Groups["variableWildcard"].Value;
				Dictionary<string, List<TalroTor.Common.templateMappingsMap>> selectedItemsList = GetSelectedItems(variableWildcard);
				foreach (string selectedVariable in selectedItemsList.Keys)
				{
					string variable = variableWildcard;
					// For a bare "*", each column is prefixed with its own MAPS variable instead
					// of the empty wildcard variable.
					if (String.IsNullOrEmpty(variable))
						variable = selectedVariable;
					List<TalroTor.Common.templateMappingsMap> selectedItems = selectedItemsList[selectedVariable];
					foreach (TalroTor.Common.templateMappingsMap templateMap in selectedItems)
					{
						// ConvertToAttributeDef is virtual, so a derived parser's path rewrite
						// also applies to wildcard columns.
						AttributeDef wildcardAttrDef = ConvertToAttributeDef(variable, templateMap);
						attrDefList.Add(wildcardAttrDef);
					}
				}
			}

			#endregion

			return attrDefList;
		} // GetAttributeDefs

		private AttributeDef ParseSelectAliasExpr(Match match)
		{
			GroupCollection groups = match.Groups;
			string variable = groups["identifier"].Value;
			if (string.IsNullOrEmpty(variable))
				throw new ApplicationException("variable must not be null or empty.");

			string tAlias = groups["tAlias"].Value;
			if (String.IsNullOrEmpty(tAlias))
				throw new ApplicationException("template alias must not be null or empty.");

			// Alias items cannot be resolved without MAPS, so they fail here rather than later in
			// the lookup.
			if (Maps == null || Maps.Length == 0)
			{
				throw new ApplicationException("Since alias is specified in VIEW SELECT, Maps statement must be required in the VIEW in order to find the alias associated template mapping files.");
			}
			string templateMapId = this.GetTemplateMapId(variable);
			if (String.IsNullOrEmpty(templateMapId))
			{
				throw new ApplicationException("cannot find templateMap ID for variable " + variable);
			}

			// find matching alias in the template mapping file
			TalroTor.Common.templateMappingsMap templateMap = GetTemplateMap(templateMapId, tAlias);
			string templatePath = templateMap.template_path;
			if (String.IsNullOrEmpty(templatePath))
				throw new ApplicationException("aliasPath must not be null or empty.");

			// The column name comes from the mapping entry's alias; the AS part matched by the
			// pattern is not read.
			AttributeDef attrDef = ConvertToAttributeDef(variable, templateMap);

			return attrDef;
		}
		
		protected virtual AttributeDef ConvertToAttributeDef(string variable, templateMappingsMap templateMap)
		{
			Check.Require(templateMap != null, "templateMap must not be null");

			AttributeDef attrDef = new AttributeDef();
			attrDef.Name = templateMap.alias;
			// Joins the variable and template path directly. For example, "ehr" +
			// "/data/items[at0004]/value" gives "ehr/data/items[at0004]/value".
			attrDef.PathInEHRTemplate = variable + templateMap.template_path;
			attrDef.DataType = templateMap.dataType;
			attrDef.DataLength = templateMap.dataLength;
			attrDef.DataUnicode = templateMap.dataUnicode.ToString();
			attrDef.DataFixedLength = templateMap.dataFixedLength.ToString();

			return attrDef;
		}

		protected virtual AttributeDef ParseSelectPathExpr(string item)
		{
			// for select expression such as "Substring (Entry Review/Author/Unit_Specific_Medical_Record_Number/identifier/id/value, 0, 6) as Center",
			// identifier = Entry Review/Author/Unit_Specific_Medical_Record_Number/identifier/id/value, 0, 6
			// alias = Center
			string[] items = item.Split(new string[] { " as ", " AS ", " As " }, StringSplitOptions.RemoveEmptyEntries);
			string identifier = items[0];
			string alias = identifier;
			if (items.Length == 2)
			{
				alias = items[1];
			}

			AttributeDef ret = new AttributeDef();
			ret.Name = alias;
			ret.PathInEHRTemplate = identifier;

			return ret;
		}

		/// <summary>
		/// selects all items corresponding to the selected variable
		/// </summary>
		/// <param name="variable"></param>
		/// <returns></returns>
		private Dictionary<string, List<TalroTor.Common.templateMappingsMap>> GetSelectedItems(string variable)
		{
			Dictionary<string, List<TalroTor.Common.templateMappingsMap>> selectedItemList = new Dictionary<string, List<TalroTor.Common.templateMappingsMap>>();
			// A named variable selects only its own mapping file; an empty one expands every
			// variable in MAPS.
			if (!string.IsNullOrEmpty(variable))
			{
				List<TalroTor.Common.templateMappingsMap> selectedItems = GetSelectedItemsForVariable(variable);
				selectedItemList.Add(variable, selectedItems);
			}
			else
			{
				if (templateMaps == null)
					PreProcessMaps();
				// A bare "*" without MAPS cannot be expanded, so it throws.
				if (templateMaps == null || templateMaps.Count == 0)
					throw new ApplicationException(String.Format("SELECT * requires templateMapId specified in the Maps clause."));

				foreach (string var in templateMaps.Keys)
				{
					List<TalroTor.Common.templateMappingsMap> selectedItems = GetSelectedItemsForVariable(var);
					selectedItemList.Add(var, selectedItems);
				}
			}
			if (selectedItemList.Count == 0)
				return null;
			else
				return selectedItemList;
		}

		/// <summary>
		/// selecting substitute properties returns all properties defined in the mapping file
		/// </summary>
		/// <param name="variable"></param>
		/// <returns></returns>
		private List<TalroTor.Common.templateMappingsMap> GetSelectedItemsForVariable(string variable)
		{
			// Every entry of the variable's mapping file is returned, in the dictionary's
			// enumeration order. An empty file throws instead of producing no columns.
			Check.Require(!String.IsNullOrEmpty(variable), "variable must not be null or empty.");

			List<TalroTor.Common.templateMappingsMap> selectedItems = new List<TalroTor.Common.templateMappingsMap>();
			string templateMapId = this.GetTemplateMapId(variable);
			if (String.IsNullOrEmpty(templateMapId))
			{
				throw new ApplicationException("cannot find templateMap ID for variable " + variable);
			}

			Dictionary<string, TalroTor.Common.templateMappingsMap> templateMaps = GetTemplateMappings(templateMapId);
			if (templateMaps.Count == 0)
				throw new ApplicationException(templateMapId + " template mapping file doesn't have any aliases and paths.");
			foreach (string alias in templateMaps.Keys)
				selectedItems.Add(templateMaps[alias]);

			return selectedItems;
		}

		/// <summary>
		/// Template mappings cache
		/// </summary>
		/// <param name="templateMapId"></param>
		/// <returns></returns>
		private Dictionary<string, TalroTor.Common.templateMappingsMap> GetTemplateMappings(string templateMapId)
		{
			Check.Require(!string.IsNullOrEmpty(templateMapId), "templateMapId must not be null or empty.");

			// The lock covers both the lookup and the load, so concurrent callers on one parser
			// read a given map id from the repository only once.
			lock (templateMappingCache)
			{
				if (templateMappingCache.ContainsKey(templateMapId))
					return templateMappingCache[templateMapId] as Dictionary<string, TalroTor.Common.templateMappingsMap>;

				if (this.configSource == null)
					this.configSource = ConfigurationSourceFactory.Create();

				// The repository is the one configured under the name "TemplateMappings"; a
				// missing configuration throws.
				IKnowledgeRepository templateRepository = KnowledgeRepositoryFactory.CreateKnowledgeRepository(this.configSource, "TemplateMappings");
				if (templateRepository == null)
					throw new ApplicationException("TemplateMappings knowlege repository is not specified in the configuration file.");

				// The result is keyed by alias and read through TemplateMappingsReader. It is
				// cached as returned, with no check for null.
				Dictionary<string, TalroTor.Common.templateMappingsMap> templateMaps = templateRepository.GetItem<Dictionary<string, TalroTor.Common.templateMappingsMap>>(templateMapId, new TemplateMappingsReader());
				templateMappingCache.Add(templateMapId, templateMaps);
				return templateMaps;
			}
		}

		#region helper

		/// <summary>
		/// get table attribute definition
		/// </summary>
		/// <returns></returns>
		public TableExtractDef GetTableExtractDef()
		{
			// The AQL part must be present even though the parser constructor does not require it.
			Check.Require(!String.IsNullOrEmpty(aqlQueryStatement), "aqlQueryStatement expression must not be null or empty");

			TableExtractDef tableExtractDef = new TableExtractDef();
			tableExtractDef.AqlQuery = this.aqlQueryStatement;

			// The AttributeDefs are rebuilt on every call; only the MAPS dictionary and the
			// mapping files are reused.
			List<AttributeDef> attrDefList = GetAttributeDefs();
			tableExtractDef.AttributeDefList = attrDefList;

			// key fields.
			tableExtractDef.KeyAttributeList = keys == null ? null : new List<string>(this.keys);
			tableExtractDef.TableName = this.tableName;

			return tableExtractDef;
		}

		#endregion
	}
}
