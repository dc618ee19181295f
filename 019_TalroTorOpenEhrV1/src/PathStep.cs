using System;
using System.Globalization;
using System.Text.RegularExpressions;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Paths;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1
{
    /// <summary>
    /// One step of a Path: an attribute name and an optional predicate, such as
    /// /items[at0004 and name/value='Systolic']. The predicate may give an archetype id or node
    /// id, a name (name/value='x', name/defining_code/code_string='x' or the 'x' shortcut), a
    /// position, and comparisons of other paths of the node with values.
    /// </summary>
    public class PathStep
    {
        private static readonly PredicatePattern predicatePattern = new PredicatePattern();

        private readonly string value;
        private readonly string attribute;
        private readonly string predicate;
        private readonly PathStep precedingStep;
        private string archetypeId = string.Empty;
        private string nodeId = string.Empty;
        private string nameValue;
        private string nameCode;
        private int position;
        private readonly System.Collections.Generic.List<Condition> conditions = new System.Collections.Generic.List<Condition>();

        private class Condition
        {
            public string BoolOperator;
            public string Path;
            public string Operator;
            public string Criteria;
            public bool Quoted;
        }

        internal PathStep(Match match, PathStep precedingStep)
        {
            this.value = match.Value;
            this.precedingStep = precedingStep;
            this.attribute = match.Groups["pathPartAttribute"].Value;
            int open = value.IndexOf('[');
            if (open >= 0)
            {
                predicate = value.Substring(open + 1, value.LastIndexOf(']') - open - 1);
                ParsePredicate();
            }
        }

        /// <summary>
        /// Reads the predicate's parts from the groups of PredicatePattern. Group names repeat in
        /// the predicates of a path inside the predicate, so only captures at the first bracket
        /// level are taken.
        /// </summary>
        private void ParsePredicate()
        {
            string text = "[" + predicate + "]";
            Match match = predicatePattern.Match(text);
            if (!match.Success || match.Index != 0 || match.Length != text.Length)
                throw new ArgumentException("invalid predicate: " + predicate);

            Capture capture = TopLevel(text, match.Groups["archetype_id"], 0, text.Length);
            if (capture != null)
                archetypeId = capture.Value;
            capture = TopLevel(text, match.Groups["node_id"], 0, text.Length);
            if (capture != null)
                nodeId = capture.Value;
            capture = TopLevel(text, match.Groups["position"], 0, text.Length);
            if (capture != null)
                position = int.Parse(capture.Value, CultureInfo.InvariantCulture);
            capture = TopLevel(text, match.Groups["shortCutName"], 0, text.Length);
            if (capture != null)
                nameValue = capture.Value.Substring(1, capture.Length - 2);

            foreach (Capture expression in match.Groups["predicate_expre"].Captures)
            {
                if (Depth(text, expression.Index) != 1)
                    continue;
                int end = expression.Index + expression.Length;
                // At the first level the compared path is a fullPath, which may carry predicates
                // of its own; predicate_path is the form inside those.
                Capture path = TopLevel(text, match.Groups["fullPath"], expression.Index, end);
                Capture op = TopLevel(text, match.Groups["predicate_path_operator"], expression.Index, end);
                Capture criteria = TopLevel(text, match.Groups["predicate_criteria"], expression.Index, end);
                if (path == null || op == null || criteria == null)
                    continue;
                Condition condition = new Condition();
                condition.Path = path.Value;
                condition.Operator = op.Value;
                condition.Quoted = criteria.Value.StartsWith("'");
                condition.Criteria = condition.Quoted ? criteria.Value.Substring(1, criteria.Length - 2) : criteria.Value;
                Capture boolOperator = LastBefore(text, match.Groups["predicate_bool_operator"], expression.Index);
                condition.BoolOperator = boolOperator == null ? "and" : boolOperator.Value.Trim().ToLowerInvariant();
                conditions.Add(condition);

                if (condition.Operator == "=" && condition.Path == "name/value")
                    nameValue = condition.Criteria;
                else if (condition.Operator == "=" && condition.Path == "name/defining_code/code_string")
                    nameCode = condition.Criteria;
            }
        }

        private static Capture TopLevel(string text, Group group, int start, int end)
        {
            foreach (Capture capture in group.Captures)
            {
                if (capture.Index >= start && capture.Index + capture.Length <= end && Depth(text, capture.Index) == 1)
                    return capture;
            }
            return null;
        }

        private static Capture LastBefore(string text, Group group, int index)
        {
            Capture result = null;
            foreach (Capture capture in group.Captures)
            {
                if (capture.Index < index && Depth(text, capture.Index) == 1
                    && (result == null || capture.Index > result.Index))
                    result = capture;
            }
            return result;
        }

        /// <summary>
        /// The bracket level at index, not counting brackets inside quoted strings.
        /// </summary>
        private static int Depth(string text, int index)
        {
            int depth = 0;
            bool quoted = false;
            for (int i = 0; i < index; i++)
            {
                char c = text[i];
                if (c == '\'')
                    quoted = !quoted;
                else if (!quoted && c == '[')
                    depth++;
                else if (!quoted && c == ']')
                    depth--;
            }
            return depth;
        }

        /// <summary>
        /// The text of the step as it stands in the path, e.g. "/data[at0001]".
        /// </summary>
        public string Value
        {
            get { return value; }
        }

        public string Attribute
        {
            get { return attribute; }
        }

        /// <summary>
        /// The path from the start up to and including this step.
        /// </summary>
        public string Path
        {
            get { return precedingStep == null ? value : precedingStep.Path + value; }
        }

        public PathStep PrecedingStep
        {
            get { return precedingStep; }
        }

        public bool HasPredicate
        {
            get { return predicate != null; }
        }

        /// <summary>
        /// The archetype id of the predicate; empty when it has none.
        /// </summary>
        public string ArchetypeId
        {
            get { return archetypeId; }
        }

        /// <summary>
        /// The node id (at code) of the predicate; empty when it has none.
        /// </summary>
        public string NodeId
        {
            get { return nodeId; }
        }

        /// <summary>
        /// The archetype node id the step asks for: the archetype id, else the node id.
        /// </summary>
        public string ArchetypeNodeId
        {
            get { return archetypeId.Length > 0 ? archetypeId : nodeId; }
        }

        /// <summary>
        /// True when the step names its node by archetype id or node id.
        /// </summary>
        public bool IsIdentified
        {
            get { return ArchetypeNodeId.Length > 0; }
        }

        public bool HasName
        {
            get { return nameValue != null || nameCode != null; }
        }

        public bool HasNameValue
        {
            get { return nameValue != null; }
        }

        public string NameValue
        {
            get { return nameValue; }
        }

        public string NameCode
        {
            get { return nameCode; }
        }

        /// <summary>
        /// The path of the predicate's first comparison, from "/": "/id/value" for
        /// [id/value='x'].
        /// </summary>
        public string PredicatePath
        {
            get
            {
                if (conditions.Count == 0)
                    return null;
                string path = conditions[0].Path;
                return path.StartsWith("/") ? path : "/" + path;
            }
        }

        /// <summary>
        /// The value of the predicate's first comparison, without quotes.
        /// </summary>
        public string PredicateCriteria
        {
            get { return conditions.Count == 0 ? null : conditions[0].Criteria; }
        }

        /// <summary>
        /// Whether a node, the index-th (from 1) of its attribute, meets the predicate.
        /// </summary>
        internal bool Matches(object node, int index)
        {
            if (predicate == null)
                return true;
            if (position > 0 && position != index)
                return false;
            if (ArchetypeNodeId.Length > 0)
            {
                object nodeArchetypeNodeId = RmType.AttributeValue(node, "archetype_node_id");
                if (!ArchetypeNodeId.Equals(nodeArchetypeNodeId))
                    return false;
            }
            if (nameValue != null && conditions.TrueForAll(c => c.Path != "name/value"))
            {
                DvText name = RmType.AttributeValue(node, "name") as DvText;
                if (name == null || name.Value != nameValue)
                    return false;
            }
            bool result = true;
            foreach (Condition condition in conditions)
            {
                bool met = Meets(node, condition);
                if (condition.BoolOperator == "or")
                    result = result || met;
                else if (condition.BoolOperator == "not")
                    result = result && !met;
                else
                    result = result && met;
            }
            return result;
        }

        private static bool Meets(object node, Condition condition)
        {
            object item = new Path(condition.Path).ItemAtPath(node);
            if (item == null)
                return condition.Operator == "!=";
            string itemValue;
            if (item is ObjectId)
                itemValue = ((ObjectId)item).Value;
            else if (item is DvText)
                itemValue = ((DvText)item).Value;
            else if (item is IFormattable)
                itemValue = ((IFormattable)item).ToString(null, CultureInfo.InvariantCulture);
            else
                itemValue = item.ToString();
            if (item is bool)
                itemValue = itemValue.ToLowerInvariant();

            switch (condition.Operator)
            {
                case "=":
                    return itemValue == (item is bool ? condition.Criteria.ToLowerInvariant() : condition.Criteria);
                case "!=":
                    return itemValue != condition.Criteria;
            }
            double left, right;
            int order;
            if (!condition.Quoted
                && double.TryParse(itemValue, NumberStyles.Float, CultureInfo.InvariantCulture, out left)
                && double.TryParse(condition.Criteria, NumberStyles.Float, CultureInfo.InvariantCulture, out right))
                order = left.CompareTo(right);
            else
                order = string.CompareOrdinal(itemValue, condition.Criteria);
            switch (condition.Operator)
            {
                case ">": return order > 0;
                case "<": return order < 0;
                case ">=": return order >= 0;
                default: return order <= 0;
            }
        }

        public override string ToString()
        {
            return value;
        }
    }
}
