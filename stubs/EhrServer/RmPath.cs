// Stand-in EHR server: openEHR paths (name/value, data[at0001]/items[at0004 and name/value='x'])
// followed over the RM objects it stores, attribute by attribute, as the server's queries need.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;

namespace EhrServer
{
    static class RmPath
    {
        static readonly Regex namePredicate = new Regex(@"name/value\s*=\s*'([^']*)'|^\s*[^,]*,\s*'([^']*)'");

        /// <summary>
        /// The first object the path leads to from root; null when it leads nowhere.
        /// </summary>
        public static object Resolve(object root, string path)
        {
            object current = root;
            foreach (string step in Steps(path))
            {
                if (current == null)
                    return null;
                int bracket = step.IndexOf('[');
                string attribute = bracket < 0 ? step : step.Substring(0, bracket);
                string predicate = bracket < 0 ? null : step.Substring(bracket + 1, step.Length - bracket - 2);

                PropertyInfo property = Property(current.GetType(), attribute);
                if (property == null)
                    return null;
                object value = property.GetValue(current, null);
                current = null;
                if (value is IEnumerable && !(value is string))
                {
                    foreach (object item in (IEnumerable)value)
                        if (Matches(item, predicate))
                        {
                            current = item;
                            break;
                        }
                }
                else if (Matches(value, predicate))
                    current = value;
            }
            return current;
        }

        /// <summary>
        /// The RM objects of the given RM type and archetype below root (root itself not
        /// included), in the order of their attributes.
        /// </summary>
        public static List<object> Contained(object root, string rmTypeName, string archetypeId)
        {
            List<object> found = new List<object>();
            Collect(root, rmTypeName, archetypeId, found, new HashSet<object>());
            return found;
        }

        /// <summary>
        /// A value as a query result holds it: primitive values and RM objects (which write
        /// themselves as XML) as they are, other objects (identifiers) as their text.
        /// </summary>
        public static object ResultValue(object value)
        {
            if (value == null)
                return DBNull.Value;
            if (value is string || value is int || value is long || value is double)
                return value;
            if (value is float || value is decimal)
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (value is bool)
                return ((bool)value) ? "true" : "false";
            if (value is DateTime)
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            if (value is System.Xml.Serialization.IXmlSerializable && value is TalroTor.OpenEhrV1.IRmType)
                return value;
            return value.ToString();
        }

        /// <summary>
        /// Compares a value found at a path with a query's operand: as numbers when both are
        /// numbers, else as text.
        /// </summary>
        public static int Compare(object value, string operand)
        {
            string text = value is IFormattable ? ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture) : value.ToString();
            double left, right;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out left)
                && double.TryParse(operand, NumberStyles.Float, CultureInfo.InvariantCulture, out right))
                return left.CompareTo(right);
            return string.CompareOrdinal(text, operand);
        }

        static void Collect(object node, string rmTypeName, string archetypeId, List<object> found, HashSet<object> seen)
        {
            if (node == null || node is string || node.GetType().IsPrimitive || !seen.Add(node))
                return;
            foreach (PropertyInfo property in node.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0 || property.Name == "Parent" || property.PropertyType.IsValueType || property.PropertyType == typeof(string))
                    continue;
                object value = property.GetValue(node, null);
                IEnumerable items = value is IEnumerable ? (IEnumerable)value : new object[] { value };
                foreach (object item in items)
                {
                    if (!(item is TalroTor.OpenEhrV1.IRmType))
                        continue;
                    if (TalroTor.OpenEhrV1.OpenEhrFactory.GetRmTypeName(item) == rmTypeName
                        && (archetypeId == null || archetypeId == ArchetypeNodeId(item)))
                        found.Add(item);
                    Collect(item, rmTypeName, archetypeId, found, seen);
                }
            }
        }

        static bool Matches(object item, string predicate)
        {
            if (item == null)
                return false;
            if (predicate == null)
                return true;
            string nodeId = predicate.Split(new char[] { ' ', ',' }, 2)[0].Trim();
            if (!nodeId.Contains("=") && nodeId != ArchetypeNodeId(item))
                return false;
            Match name = namePredicate.Match(predicate);
            if (name.Success)
            {
                object itemName = Resolve(item, "name/value");
                string wanted = name.Groups[1].Success ? name.Groups[1].Value : name.Groups[2].Value;
                return itemName != null && itemName.ToString() == wanted;
            }
            return true;
        }

        static string ArchetypeNodeId(object item)
        {
            PropertyInfo property = Property(item.GetType(), "archetype_node_id");
            return property == null ? null : property.GetValue(item, null) as string;
        }

        /// <summary>
        /// The property that holds an RM attribute: the attribute's name without underscores,
        /// ignoring case (archetype_node_id is ArchetypeNodeId).
        /// </summary>
        static PropertyInfo Property(Type type, string attribute)
        {
            string name = attribute.Replace("_", "");
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase) && property.GetIndexParameters().Length == 0)
                    return property;
            return null;
        }

        static IEnumerable<string> Steps(string path)
        {
            int depth = 0, start = 0;
            for (int i = 0; i <= path.Length; i++)
            {
                if (i == path.Length || (path[i] == '/' && depth == 0))
                {
                    if (i > start)
                        yield return path.Substring(start, i - start);
                    start = i + 1;
                }
                else if (path[i] == '[')
                    depth++;
                else if (path[i] == ']')
                    depth--;
            }
        }
    }
}
