/*
 * Parses a results view expression into its table name, SELECT items, MAPS entries, WHERE and
 * ORDER BY text, all exposed read-only. The constructor runs one regular expression over the text,
 * then splits the SELECT part with GetSelectExpr and the MAPS part on ", ". GetSelectExpr hides
 * one iif(...) call behind a placeholder so commas among its arguments do not split it.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using DesignByContract;

namespace TalroTor.EhrGate.Resultset
{
	public class ResultsViewExpression
	{
		/// <summary>
		/// The pattern is unanchored, so the view may sit anywhere in the text, and everything
		/// after the name is optional. view_select takes the rest of the SELECT line, and unmatched
		/// groups yield empty strings.
		/// </summary>
		const string regexPattern = @"VIEW\s+TABLE\s+AS\s*(?<view_name>.\S*)\s*((MAPS\s*(?<maps>.*)\s*)?SELECT\s+(?<view_select>[^\r^\n]+)[\r\n]*)?(WHERE\s+(?<view_where>.*))?(\s*ORDER\s+BY(?<view_orderBy>.*))?";
		/// <summary>
		/// For "a, b" the captures are "a" and "b", because the space after each comma is consumed
		/// before the next capture.
		/// </summary>
		const string selectPattern = @"^((,\s*)?(?<selectExpr>[^,]+))+$";
		
		private string tableViewName;
		private string viewExpression;
		private string[] tableViewSelect;
		private string[] maps;
		private string tableViewWhere;
		private string tableViewOrderBy;
		
		public ResultsViewExpression(string viewExpression)
		{
			Check.Require(!string.IsNullOrEmpty(viewExpression), "viewStatement must not be null or empty.");
			this.viewExpression = viewExpression;
			ParseQueryStatement();
			// An expression without SELECT already throws inside GetSelectExpr, since an empty
			// clause cannot match selectPattern.
			if (tableViewSelect == null || tableViewSelect.Length == 0)
				throw new ApplicationException("tableViewSelect must not be null or empty.");
		}

		public string TableViewName
		{
			get {return tableViewName;}
		}
		
		public string ViewExpression
		{
			get {return viewExpression;}
		}
		
		public string[] TableViewSelect
		{
			get {return tableViewSelect;}
		}
		
		public string[] Maps
		{
			get {return maps;}
		}
		
		public string  TableViewWhere
		{
			get {return tableViewWhere;}
		}
		
		public string TableViewOrderBy
		{
			get {return tableViewOrderBy;}
		}

		#region Static Methods
		private static Match ExpressionMatch(string viewExpression)
		{
			Match viewMatch = Regex.Match(viewExpression, regexPattern, 
			                              RegexOptions.IgnoreCase | 
			                              RegexOptions.Multiline | 
			                              RegexOptions.Compiled |
			                              RegexOptions.IgnorePatternWhitespace |
			                              RegexOptions.CultureInvariant);
			return viewMatch;
		}
		
		/// <summary>
		/// Checks only the outer pattern, so true does not promise that the constructor's SELECT
		/// parsing will succeed.
		/// </summary>
		public static bool IsValidResultViewQuery(string viewExpression)
		{
			return ExpressionMatch(viewExpression).Success;
		}
		#endregion

		#region Private Methods
		private void ParseQueryStatement()
		{
			Check.Require(viewExpression !=null, "viewExpression must not be null or empty");
			Match viewMatch = ExpressionMatch(viewExpression);
			Check.Require(viewMatch.Success, "view expression is not valid: " + viewExpression);
			
			GroupCollection viewGroups = viewMatch.Groups;
			string viewSelectString = viewGroups["view_select"].Value;
			string viewMapsString = viewGroups["maps"].Value;
			tableViewWhere = viewGroups["view_where"].Value;
			tableViewOrderBy = viewGroups["view_orderBy"].Value;
			tableViewName = viewGroups["view_name"].Value;
			
			tableViewSelect = GetSelectExpr(viewSelectString).ToArray();
			
			// Entries split only at an exact comma and space: "a to m1, b to m2" gives two
			// entries, "a to m1,b to m2" gives one. Without MAPS the property stays null.
			if (!string.IsNullOrEmpty(viewMapsString))
				maps = viewMapsString.Split(new string[]{", "}, StringSplitOptions.RemoveEmptyEntries);
			else
				maps = null;
		}
		
		public static List<string> GetSelectExpr(string selectClause)
		{
			string tempSelectClause = selectClause;
			string iifFunctionReplacement = "iifFunction";
			
			// Example: in "a, iif(x>1, 'y', 'n') as f, b" the text from iif to the first comma
			// after its closing paren becomes the placeholder. The clause then splits into a,
			// iifFunction and b, and the placeholder is restored.
			int iifIndex = selectClause.IndexOf("iif", StringComparison.InvariantCultureIgnoreCase);
			string origiifExpr = null;
			
			if (iifIndex >= 0)
			{
				// Only one iif is supported; it runs from the first "iif" to the first comma after
				// its closing ")".
				int lastIndexOfParen = MatchingParenIndex(selectClause, iifIndex);
				int indexOfComma = selectClause.IndexOf(',', lastIndexOfParen);
				if (indexOfComma < 0)
					indexOfComma = selectClause.Length;
				origiifExpr = selectClause.Substring(iifIndex, indexOfComma -iifIndex);
				tempSelectClause = tempSelectClause.Replace(origiifExpr, iifFunctionReplacement);
			}
			
			Match selectMatch = Regex.Match(tempSelectClause, selectPattern);
			if (!selectMatch.Success)
				throw new ApplicationException(selectClause + " is not valid");
			
			CaptureCollection captruedSelectExpr = selectMatch.Groups["selectExpr"].Captures;
			List<string> tableViewSelect = new List<string>();
			for (int i = 0; i < captruedSelectExpr.Count; i++)
			{
				Capture capture = captruedSelectExpr[i];
				if (capture.Value == iifFunctionReplacement)
				{
					tableViewSelect.Add(origiifExpr);
				}
				else
				{
					tableViewSelect.Add(capture.Value);
				}
			}
			return tableViewSelect;
		}
		
		/// <summary>
		/// Tracks nesting from the first "(" at or after start and returns the ")" that closes it.
		/// With no "(" or unbalanced parentheses it falls back to the last ")" in the text.
		/// </summary>
		private static int MatchingParenIndex(string text, int start)
		{
			int depth = 0;
			for (int i = text.IndexOf('(', start); i >= 0 && i < text.Length; i++)
			{
				if (text[i] == '(')
					depth++;
				else if (text[i] == ')' && --depth == 0)
					return i;
			}
			return text.LastIndexOf(")");
		}
		#endregion
	}
}
