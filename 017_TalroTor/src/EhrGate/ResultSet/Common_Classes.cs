/*
 * Describes view columns as AttributeDef records and reads one column's value out of a result row
 * by path. A DataValueHelper constructor takes a path such as "ehr/data/items[at1012]/value". It
 * unwraps an optional ObjectId(...) call and splits the path into an identifier, the remaining
 * path, an element path and the deepest entry path. GetValue then takes row[identifier] and walks
 * the remaining path on it. Along the way it converts datetimes and applies the function.
 * MultipracDataValueHelper re-parses a copied helper through its own virtual overrides.
 * MultipracResultsViewParser changes the paths the base parser builds, so that element paths reach
 * the primitive value.
 */
using System;
using System.Text.RegularExpressions;


using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;
using TalroTor.OpenEhrV1.DataStructures.History;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Uri;
using TalroTor.OpenEhrV1.Support;


using DesignByContract;
using TalroTor.Common;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Lanrafen.KnowledgeRepositoryClient;
using Lanrafen.KnowledgeRepositoryClient.EhrMetaData;
using TalroTor.EhrGate.Resultset;

namespace TalroTor.EhrGate.ResultSet
{
	#region common classes
	/// <summary>
	/// Describes one output column of a view. ResultsViewParser fills it, either from a template
	/// mapping entry or from a raw select expression.
	/// </summary>
	[Serializable]
	public class AttributeDef
	{
		private string _name;
		private string _identifier;

		private string _sqlDBType;
		private int _sqlDBLength;

		/// <summary>
		/// Holds either the variable name joined to the mapping's template path (for example "ehr"
		/// + "/data/items[at0004]/value") or the raw path text of a select item.
		/// </summary>
		private string _pathInEHRTemplate;
		private string _dataType;
		private string _dataLength;
		/// <summary>
		/// This and DataFixedLength hold the ToString() of the mapping file values, not typed
		/// flags.
		/// </summary>
		private string _dataUnicode;
		private string _dataFixedLength;


		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string Identifier
		{
			get { return _identifier; }
			set { _identifier = value; }
		}

		public string SqlDBType
		{
			get { return _sqlDBType; }
			set { _sqlDBType = value; }
		}

		public int SqlDBLength
		{
			get { return _sqlDBLength; }
			set { _sqlDBLength = value; }
		}

		public string PathInEHRTemplate
		{
			get { return _pathInEHRTemplate; }
			set { _pathInEHRTemplate = value; }
		}

		public string DataType
		{
			get { return _dataType; }
			set { _dataType = value; }
		}

		public string DataLength
		{
			get { return _dataLength; }
			set { _dataLength = value; }
		}

		public string DataUnicode
		{
			get { return _dataUnicode; }
			set { _dataUnicode = value; }
		}

		public string DataFixedLength
		{
			get { return _dataFixedLength; }
			set { _dataFixedLength = value; }
		}

		public AttributeDef()
		{ }
	}
	#endregion

	#region DataValueHelper classes

	/// <summary>
	/// DataValueHelper helps the ResultSetTable class to retrieve data value from base of record based on path definition in the view.
	/// </summary>
	public class DataValueHelper
	{
		public const string DataValuePropertyName = "Path";
		/// <summary>
		/// Matches a whole expression of the form name(inner). For example, "ObjectId(ehr/uid)"
		/// gives functionName "ObjectId" and functionPath "ehr/uid".
		/// </summary>
		private const string functionPattern = @"^(?<functionName>\w+)\s*\(\s*(?<functionPath>.*)\)$";
		/// <summary>
		/// GetValueByPath and GetElementValue compare DataType against this with exact,
		/// case-sensitive equality.
		/// </summary>
		private const string DATA_TYPE_DATE_TIME = "datetime";


		string alias;
		protected string path;
		string identifier;
		protected string elementPath; // ex) items[at1012]/value/value, value is not included.
		/// <summary>
		/// Set by GetEntryPath when the path contains a slash, and left null otherwise.
		/// </summary>
		string entryPath; // the deepest entry path in the path. ex) Microbiology Report/Case/result[1]. "" means not entry archetype.
		/// <summary>
		/// Null when no function wraps the path; the only value ever assigned is ObjectId.
		/// </summary>
		Functions? function;

		public string DataType { get; set; }

		/// <summary>
		/// Runs the three-argument constructor again on the source's alias, its already parsed path
		/// and its data type. Because ParsePath and GetElementPath are virtual, a derived class's
		/// overrides decide the new element path. The identifier and function are then copied over
		/// from the source.
		/// </summary>
		protected DataValueHelper(DataValueHelper dataValueHelper) : this(dataValueHelper.alias, dataValueHelper.path, dataValueHelper.DataType)
		{
			// initialize variables.
			this.identifier = dataValueHelper.identifier;
			if (dataValueHelper.function.HasValue)
				this.function = dataValueHelper.function.Value;
		}

		/// <summary>
		/// The chained constructor has already parsed the path by the time the requirement is
		/// checked and the function is set.
		/// </summary>
		public DataValueHelper(string alias, string path, Functions function, string dataType) : this(alias, path, dataType)
		{
			Check.Require(function == Functions.ObjectId, "Only ObjectId function is supported");
			this.function = function;
		}

		public DataValueHelper(string alias, string path, string dataType)
		{
			Check.Require(!String.IsNullOrEmpty(alias), "alias must not be null or empty.");
			Check.Require(!String.IsNullOrEmpty(path), "path must not be null or empty.");

			this.alias = alias;
			this.DataType = dataType;
			// When the path equals the alias, the column is read straight from the row by name and
			// no parsing happens.
			if (path == alias)
			{
				this.path = path;
				return;
			}

			// A function expression is tried first. Its inner path is parsed inside
			// ParseFunctionExpr, so a plain parse is needed only when the pattern does not match.
			if (!ParseFunctionExpr(path))
			{
				ParsePath(path);
			}
		}

		/// <summary>
		/// Splits at the first slash. For example, "ehr/context/start_time" gives identifier "ehr"
		/// and path "/context/start_time". Text with no slash is kept whole, and identifier,
		/// elementPath and entryPath stay null.
		/// </summary>
		protected virtual void ParsePath(string path)
		{
			if (path.IndexOf("/") < 0)
			{
				this.path = path;
				return;
			}
			
			this.identifier = path.Substring(0, path.IndexOf("/"));
			this.path = path.Substring(this.identifier.Length);
			
			// Passes the unsplit path; GetElementPath removes the identifier prefix itself.
			this.elementPath = GetElementPath(path);
			this.entryPath = GetEntryPath();
		}

		/// <summary>
		/// Applies only when the stored path ends in a single "/value". For
		/// "ehr/data/items[at1012]/value": identifier length 3, last "/value" at index 22, so
		/// Substring(3, 19) returns "/data/items[at1012]". Otherwise it returns null.
		/// </summary>
		protected virtual string GetElementPath(string path)
		{
			if (this.path.EndsWith("/value") && !this.path.EndsWith("/value/value"))
			{
				return path.Substring(identifier.Length, path.LastIndexOf("/value") - identifier.Length);
			}
			return null;
		}

		private bool ParseFunctionExpr(string path)
		{
			// parse function expr
			Match m = Regex.Match(path, functionPattern);
			if (m.Success)
			{
				string functionName = m.Groups["functionName"].Value;
				string newPath = m.Groups["functionPath"].Value;
				// Function names are matched case-insensitively. Any name other than objectid
				// throws, so an unknown function never falls back to plain path parsing.
				switch (functionName.ToLower())
				{
					case "objectid":
						this.function = Functions.ObjectId;
						break;
					default:
						throw new NotSupportedException(String.Format("{0} function not supported", functionName));
				}
				ParsePath(newPath);
				return true;
			}
			return false;
		}

		// get entry path if any.
		string GetEntryPath()
		{
			// Stays String.Empty when no step on the path has an entry archetype id.
			string ret = String.Empty;
			Path p = new Path(path);
			// Starts at the last step and walks backwards, so the deepest matching entry wins.
			p.MoveLast();

			do
			{
				string aId = p.Current.ArchetypeId;
				// openEHR-EHR-OBSERVATION.card-ekg-04.v1
				// check if the node id is based on one of the available entry archetypes.
				string[] idWords = aId.Split(new string[] { "OBSERVATION", "ADMIN_ENTRY", "EVALUATION", "NSTRUCTION", "ACTION" }, StringSplitOptions.RemoveEmptyEntries);
				// The split removes empty pieces, so two or more pieces mean one of the class
				// names occurs with text around it. For example,
				// "openEHR-EHR-OBSERVATION.card-ekg-04.v1" splits into "openEHR-EHR-" and
				// ".card-ekg-04.v1".
				if (idWords.Length > 1)
				{
					ret = p.Current.Path;
					break;
				}

			} while (p.PrecedingStep());

			return ret;
		}

		public bool IsFunction()
		{
			return this.function.HasValue;
		}

		public bool FunctionOnColumn()
		{
			// True when the function wraps a bare column name with no slash, rather than a path
			// into an archetyped item.
			return String.IsNullOrEmpty(this.identifier) && this.path.IndexOf("/") < 0;
		}

		public string Path()
		{
			return this.path;
		}

		/// <summary>
		/// The function, if any, is applied to the value found by path, not to the raw column.
		/// </summary>
		public object GetValue(WrappedRow row)
		{
			object ret = DBNull.Value;

			// return if all the requested columns have been set.
			if (this.path == this.alias)
			{
				return row[this.alias];
			}

			// get value from path
			ret = GetValueByPath(row);

			// if function defined, process it
			if (IsFunction())
				ret = ProcessFunction(ret);

			return ret;
			
		}

		public object ProcessFunction(object obj)
		{
			object ret = DBNull.Value;
			// Missing values pass through as DBNull.Value before the function type is checked.
			if (obj == null || obj == DBNull.Value)
				return ret;

			if (function == Functions.ObjectId)
				ret = ProcessObjectId(obj);
			else
			{
				throw new NotSupportedException(Enum.GetName(typeof(Functions), function) + " function not supported");
			}
			return ret;

		}

		/// <summary>
		/// Accepts a DvEhrUri, or builds one from the value's text, and returns the object id that
		/// DvEhrUri.ObjectId extracts from it.
		/// </summary>
		private static object ProcessObjectId(object itemAtPath)
		{
			Check.Require(itemAtPath != null, "itemAtPath must not be null");

			object ret = DBNull.Value;

			if (itemAtPath != DBNull.Value)
			{
				DvEhrUri key = itemAtPath as DvEhrUri;
				if (key == null)
					key = new DvEhrUri(itemAtPath.ToString());

				ret = DvEhrUri.ObjectId(key);
			}

			return ret;
		}

		/// <summary>
		/// 1. identifier in ehr row columns - GetValue
		/// 2. path in archetyped - Path.ItemAtPath
		/// 3. element's specific value (ex. at1012/value where at0021/at1011/at1012 is a quantity, consider the original archetyped in the "multiple occurrences" is at0021/at1011. )
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		private object GetValueByPath(WrappedRow row)
		{
			object ret = DBNull.Value;
			// row does not need to reflect Entry archetype hierarchy level.

			try {
				// When the row says to skip this entry, the result stays DBNull.Value.
				if (!row.SkipEntry(identifier, this.entryPath))
				{
					object itemList = row[identifier];
					if (itemList == DBNull.Value)
						return ret;

					// Values that are not Pathable are walked with a Path built from the remaining
					// path. They never use the element-path branch.
					Pathable archetypedItem = itemList as Pathable;
					if (archetypedItem == null)
					{
						ret = new TalroTor.OpenEhrV1.Path(path).ItemAtPath(row[identifier]);

						return ret;
					}

					// The element path takes priority over the full path. Either path must resolve
					// to exactly one node, or an ApplicationException is thrown.
					if (!String.IsNullOrEmpty(elementPath) && archetypedItem.PathExists(elementPath))
					{
						if(!archetypedItem.PathUnique(elementPath))
							throw new ApplicationException("path must be unique: " + elementPath);
						object item = archetypedItem.ItemAtPath(elementPath);

						// if the item is ELEMENT structure, then return value of the element in data structure (ex. archetype/data/elements[at1011]/value/value)
						Element element = item as Element;
						// For an ELEMENT node, GetElementValue decides what is returned; any other
						// node type is returned as it is.
						ret = element == null ? item : GetElementValue(element);
					}
					else if (archetypedItem.PathExists(path))
					{
						if(!archetypedItem.PathUnique(path))
							throw new ApplicationException("path must be unique: " + path);
        				ret = archetypedItem.ItemAtPath(path);

        				if (this.DataType == DATA_TYPE_DATE_TIME)
        				{
        					ret = ToDateTime(ret);
        				}
					}
					// Lets the row act on an empty result only when the path lies under an entry
					// archetype.
					if (ret == null || ret == DBNull.Value)
					{
						// when no value was found, let the row check whether the entry exists.
						if(!String.IsNullOrEmpty(this.entryPath))
							row.CheckEntryExists(identifier, this.entryPath, archetypedItem);
					}
				}
			} catch (Exception e) {
				// Any failure above, including the uniqueness errors, is rethrown with the alias,
				// data type and path appended to the message.
				throw new ApplicationException(e.Message + String.Format(" alias: {0}, data type {1}, path {2}", this.alias, this.DataType, this.path), e);
			}

			return ret;
		}

		protected virtual object GetElementValue(Element element)
		{
			object ret = null;
			// An ELEMENT without a value yields its null flavour instead of null.
			if (element.Value == null)
			{
				ret = element.NullFlavour;
			}
			else
			{
				// ELEMENT.value path
				ret = element.Value;
				if (this.DataType == DATA_TYPE_DATE_TIME)
				{
					ret = ToDateTime(ret);
				}
			}

			return ret;
		}

		protected object ToDateTime(object value) {
			// Null becomes DBNull.Value. Values that are neither DvDateTime nor a string go to the
			// ISO 8601 parser as null.
			if (value == null)
				return DBNull.Value;

			try
			{
				DvDateTime dateTime = value as DvDateTime;
				DateTime date;
				if (dateTime != null)
					date = DvDateTime.ToDateTime(dateTime);
				else
					date = TalroTor.OpenEhrV1.Support.Assumed.Iso8601DateTime.ToDateTime(value as string);
				return date;
			}
			catch(Exception e)
			{
				// Every conversion failure surfaces as InValidDateTimeException, with the original
				// exception kept inside it.
				throw new InValidDateTimeException(value.ToString() + " is not valid DvDateTime or DateTime", e);
			}
		}

		
	} // DataValueHelper

	/// <summary>
	/// DataValueHelper helps the ResultSetTable class to retrieve data value from base of record based on path definition in the view.
	/// </summary>
	public class MultipracDataValueHelper : DataValueHelper
	{
		/// <summary>
		/// Only built from an existing helper. The base copy constructor re-parses the stored path
		/// through this class's GetElementPath override.
		/// </summary>
		public MultipracDataValueHelper(DataValueHelper dataValueHelper) : base(dataValueHelper)
		{
		}
		#region DataValueHelper overrides

		/// <summary>
		/// Unlike the base version, this removes the suffix from the text it is given and leaves
		/// any prefix in place. For example, "/data/items[at1011]/value/value" and
		/// "/data/items[at1011]/value" both give "/data/items[at1011]".
		/// </summary>
		protected override string GetElementPath(string path)
		{
			// identifier[at1011]/value/value
			// Systolic and Diastolic where multiplicity is allowed. p => ??...[at0021]/value/value or ??...[at1011/value]
			// other archetype: p => ??...[at1011]/value/value => ??...[at1011] => ??...[at1011]/value
			if (path.EndsWith("/value/value"))
				return path.Substring(0, path.Length - ("/value/value").Length);
			if (path.EndsWith("]/value"))
				return path.Substring(0, path.Length - ("/value").Length);
			return null;
		}

		protected override object GetElementValue(Element element)
		{
			Check.Require(!String.IsNullOrEmpty(this.elementPath), "elementPath must not be null or empty");
			Check.Require(element != null, "element must not be null");

			if (element.Value != null)
			{
				// Takes the part of the path after the element path. For example, path
				// "/data/items[at1011]/value/value" with element path "/data/items[at1011]" gives
				// "/value/value".
				string subPath = path.Substring(this.elementPath.Length);

				if (subPath.EndsWith("/value/value"))
				{
					Type type = element.Value.GetType();
					// These value types have no further /value step, so a /value/value path ending
					// is rejected instead of being resolved.
					if (type == typeof(DvQuantity) || type == typeof(DvCount) || type == typeof(DvProportion) || type == typeof(DvIdentifier))
						throw new NotSupportedException(String.Format("{0} path must be manually changed to leaf node as the element type ({1}) doesn't allow path /value", path, type.Name));
				}

				
				object itemAtPath = ((Pathable)element).ItemAtPath(subPath);
				if (this.DataType == "datetime")
				{
					return ToDateTime(itemAtPath);
				}

				return itemAtPath;
			}
			else
			{
				// Unlike the base version, an ELEMENT without a value yields null, not its null
				// flavour.
				return null;
			}
		}

		#endregion
	} // 

	#endregion

	#region ResultsViewParser
	/// <summary>
	/// Copies an existing parser and adds one step to both AttributeDef hooks, so element paths
	/// ending in "]/value" are extended to the primitive value.
	/// </summary>
	class MultipracResultsViewParser : ResultsViewParser
	{
		internal const string slashValueSlashValue = "/value/value";
		internal const string elementSlashValuePath = "]/value";
		internal const string slashValuePath = "/value";

		public MultipracResultsViewParser(ResultsViewParser parser) : base(parser)
		{
		}

		protected override AttributeDef ConvertToAttributeDef(string variable, templateMappingsMap templateMap)
		{
			AttributeDef ret = base.ConvertToAttributeDef(variable, templateMap);

			ret.PathInEHRTemplate = AppendPathToPrimitiveValue(ret.PathInEHRTemplate);

			return ret;
		}

		protected override AttributeDef ParseSelectPathExpr(string item)
		{
			AttributeDef ret = base.ParseSelectPathExpr(item);

			string templatePath = ret.PathInEHRTemplate;
			ret.PathInEHRTemplate = AppendPathToPrimitiveValue(templatePath);

			return ret;
		}

		/// <summary>
		/// Turns "ehr/data/items[at1011]/value" into "ehr/data/items[at1011]/value/value". Paths
		/// already ending in "/value/value", or not ending in "]/value", are returned unchanged.
		/// </summary>
		private static string AppendPathToPrimitiveValue(string templatePath)
		{
            if (!templatePath.EndsWith(slashValueSlashValue) && templatePath.EndsWith(elementSlashValuePath))
            {
                templatePath = templatePath + slashValuePath;
            }
			return templatePath;
		}
	} // MultipracResultsViewParser
	#endregion
}
