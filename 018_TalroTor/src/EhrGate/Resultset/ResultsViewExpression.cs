/*
 * Splits a view expression of the form VIEW TABLE AS name [MAPS ...] SELECT ... [WHERE ...] [ORDER
 * BY ...] into named parts using one regular expression. The constructor parses once and stores
 * each part in a field, which the read-only properties return. IsValidResultViewQuery runs the
 * same match without building an object. The SELECT text is then cut at commas into items. Before
 * the cut, one iif(...) span is swapped for a placeholder so the commas inside it are kept.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DesignByContract;

namespace TalroTor.EhrGate.Resultset {
    public class ResultsViewExpression {
        /// <summary>
        /// Check.Require throws on a null, empty or non-matching expression, and GetSelectExpr
        /// throws when the SELECT text cannot be split, so a built instance always holds at least
        /// one select item.
        /// </summary>
        public ResultsViewExpression(string viewExpression) {
            Check.Require(!string.IsNullOrEmpty(viewExpression), "viewStatement must not be null or empty.");

            this.viewExpression = viewExpression;

            // Must follow the field assignment, since parsing reads viewExpression.
            ParseQueryStatement();

            if (tableViewSelect == null || tableViewSelect.Length == 0) {
                throw new ApplicationException("tableViewSelect must not be null or empty.");
            }
        }

        #region public properties

        public string TableViewName {
            get {
                return tableViewName;
            }
        }

        public string ViewExpression {
            get {
                return viewExpression;
            }
        }

        public string[] TableViewSelect {
            get {
                return tableViewSelect;
            }
        }

        public string[] Maps {
            get {
                return maps;
            }
        }

        public string TableViewWhere {
            get {
                return tableViewWhere;
            }
        }

        public string TableViewOrderBy {
            get {
                return tableViewOrderBy;
            }
        }

        #endregion

        /// <summary>
        /// The pattern has no ^ or $ anchors, so this is true when a VIEW TABLE AS ... match is
        /// found anywhere in the text, with keywords in any letter case.
        /// </summary>
        public static bool IsValidResultViewQuery(string viewExpression) {
            return ExpressionMatch(viewExpression).Success;
        }

        #region private functions

        private static Match ExpressionMatch(string viewExpression) {
            Match match = Regex.Match(viewExpression, regexPattern,
                RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled
                | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

            return match;
        }

        private void ParseQueryStatement() {
            Check.Require(viewExpression != null, "viewExpression must not be null or empty");

            Match match = ExpressionMatch(viewExpression);

            Check.Require(match.Success, "view expression is not valid: " + viewExpression);

            GroupCollection groups = match.Groups;

            string selectClause = groups["view_select"].Value;
            string mapsClause = groups["maps"].Value;

            tableViewWhere = groups["view_where"].Value;
            tableViewOrderBy = groups["view_orderBy"].Value;
            tableViewName = groups["view_name"].Value;
            tableViewSelect = GetSelectExpr(selectClause);

            if (!string.IsNullOrEmpty(mapsClause)) {
                // Splits only on a comma followed by exactly one space: "o to T1, p to T2" gives
                // two entries, while "o to T1,p to T2" stays one entry.
                maps = mapsClause.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
            } else {
                maps = null;
            }
        }

        /// <summary>
        /// Only the first "iif" (in any letter case, anywhere in the text) is protected. Its span
        /// runs to the first comma after the last ")" in the whole clause, or to the end. For "a,
        /// iif(x&gt;1,'y','n') as f, b" the span is "iif(x&gt;1,'y','n') as f" and the working text
        /// becomes "a, iifFunction, b". The result is "a", the restored span and "b".
        /// </summary>
        private string[] GetSelectExpr(string selectClause) {
            string workingClause = selectClause;
            string iifPlaceholder = "iifFunction";
            string iifExpression = null;

            int iifStart = selectClause.IndexOf("iif", StringComparison.InvariantCultureIgnoreCase);

            if (iifStart >= 0) {
                int lastBracket = selectClause.LastIndexOf(")");
                int iifEnd = selectClause.IndexOf(',', lastBracket);

                if (iifEnd < 0) {
                    iifEnd = selectClause.Length;
                }

                iifExpression = selectClause.Substring(iifStart, iifEnd - iifStart);
                workingClause = workingClause.Replace(iifExpression, iifPlaceholder);
            }

            Match match = Regex.Match(workingClause, selectPattern);

            if (!match.Success) {
                throw new ApplicationException(selectClause + " is not valid");
            }

            CaptureCollection captures = match.Groups["selectExpr"].Captures;
            List<string> selectList = new List<string>();

            for (int i = 0; i < captures.Count; i++) {
                Capture capture = captures[i];

                // A capture equal to the placeholder gets the saved iif text back, so the
                // protected span comes out as one item.
                if (capture.Value == iifPlaceholder) {
                    selectList.Add(iifExpression);
                } else {
                    selectList.Add(capture.Value);
                }
            }

            return selectList.ToArray();
        }

        #endregion

        #region private fields

        /// <summary>
        /// Named groups: view_name is the token after AS, maps is the text after MAPS, view_select
        /// is the rest of the SELECT line (the class [^\r^\n] stops at a line break and also
        /// excludes '^'), view_where is the text after WHERE and view_orderBy is the text after
        /// ORDER BY.
        /// </summary>
        private const string regexPattern = "VIEW\\s+TABLE\\s+AS\\s*(?<view_name>.\\S*)\\s*((MAPS\\s*(?<maps>.*)\\s*)?SELECT\\s+(?<view_select>[^\\r^\\n]+)[\\r\\n]*)?(WHERE\\s+(?<view_where>.*))?(\\s*ORDER\\s+BY(?<view_orderBy>.*))?";
        private const string selectPattern = "^((,\\s*)?(?<selectExpr>[^,]+))+$";

        private string tableViewName;
        private string viewExpression;
        private string[] tableViewSelect;
        private string[] maps;
        private string tableViewWhere;
        private string tableViewOrderBy;

        #endregion
    }
}
