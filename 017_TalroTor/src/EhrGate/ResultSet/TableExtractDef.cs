/*
 * Serializable holder for a table extract: table name, query id, AQL query text, key attribute
 * names and attribute definitions. It does no validation, and every member starts null until
 * assigned.
 */
using System;
using System.Collections.Generic;

namespace TalroTor.EhrGate.ResultSet
{
	[Serializable]
	public class TableExtractDef
	{
		private string _tableName = null;
		private string _queryId = null;
		private string _aqlQuery = null;
		/// <summary>
		/// The lists start null, so a caller must assign one before adding items.
		/// </summary>
		private List<string> _keyAttributeList = null;
		private List<AttributeDef> _attributeDefList = null;
		
		
		public string TableName
		{
			get{ return _tableName; }
			set{ _tableName = value; }
		}
		
		public string QueryId
		{
			get{ return _queryId; }
			set{ _queryId = value; }
		}
	
		public string AqlQuery
		{
			get{ return _aqlQuery; }
			set{ _aqlQuery = value; }
		}
		
		public List<string> KeyAttributeList
		{
			get{ return _keyAttributeList; }
			set{ _keyAttributeList = value; }
		}
	
		public List<AttributeDef> AttributeDefList
		{
			get{ return _attributeDefList; }
			set{ _attributeDefList = value; }
		}
		
	}
}
