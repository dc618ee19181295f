using System.Collections;
using System.Reflection;
using DesignByContract;

namespace TalroTor.OpenEhrV1.Common.Archetyped
{
    /// <summary>
    /// The openEHR PATHABLE: an RM object whose parts are reached by openEHR paths from it.
    /// </summary>
    public abstract partial class Pathable : RmType
    {
        private Pathable parent;

        /// <summary>
        /// The object this one is a part of. It is set when a path walk reaches this object from
        /// its parent.
        /// </summary>
        public Pathable Parent
        {
            get { return parent; }
            internal set { parent = value; }
        }

        /// <summary>
        /// The item at the path; null when the path leads nowhere.
        /// </summary>
        public object ItemAtPath(string path)
        {
            Check.Require(path != null, "path must not be null");
            return new Path(path).ItemAtPath(this);
        }

        public Support.Assumed.List<object> ItemsAtPath(string path)
        {
            Check.Require(path != null, "path must not be null");
            Support.Assumed.List<object> result = new Support.Assumed.List<object>();
            foreach (object item in new Path(path).ItemsAtPath(this))
                result.Add(item);
            return result;
        }

        public bool PathExists(string path)
        {
            Check.Require(path != null, "path must not be null");
            return new Path(path).ItemsAtPath(this).Count > 0;
        }

        public bool PathUnique(string path)
        {
            Check.Require(path != null, "path must not be null");
            return new Path(path).ItemsAtPath(this).Count == 1;
        }

        /// <summary>
        /// The path from this object to item, one step per attribute, each step of a Locatable
        /// with its archetype node id, and with its name where siblings share that id; null when
        /// item is not a part of this object.
        /// </summary>
        public string PathOfItem(Pathable item)
        {
            Check.Require(item != null, "item must not be null");
            if (item == this)
                return "/";
            return PathBelow(this, item);
        }

        private static string PathBelow(object node, Pathable item)
        {
            foreach (PropertyInfo property in node.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.Name == "Parent" || property.GetIndexParameters().Length > 0
                    || !(typeof(Pathable).IsAssignableFrom(property.PropertyType) || typeof(IEnumerable).IsAssignableFrom(property.PropertyType))
                    || property.PropertyType == typeof(string))
                    continue;
                object value = property.GetValue(node, null);
                if (value == null)
                    continue;
                IList children = new ArrayList();
                if (value is Pathable)
                    children.Add(value);
                else
                    foreach (object child in (IEnumerable)value)
                        if (child is Pathable)
                            children.Add(child);
                foreach (Pathable child in children)
                {
                    string step = "/" + RmType.AttributeName(property) + Predicate(child, children);
                    if (child == item)
                        return step;
                    string below = PathBelow(child, item);
                    if (below != null)
                        return step + below;
                }
            }
            return null;
        }

        private static string Predicate(Pathable child, IList siblings)
        {
            Locatable locatable = child as Locatable;
            if (locatable == null || string.IsNullOrEmpty(locatable.ArchetypeNodeId))
                return "";
            foreach (Pathable sibling in siblings)
            {
                Locatable other = sibling as Locatable;
                if (other != null && other != locatable && other.ArchetypeNodeId == locatable.ArchetypeNodeId
                    && locatable.Name != null)
                    return "[" + locatable.ArchetypeNodeId + " and name/value='" + locatable.Name.Value + "']";
            }
            return "[" + locatable.ArchetypeNodeId + "]";
        }
    }
}
