using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using DesignByContract;
using TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel;
using TalroTor.OpenEhrV1.Common.Archetyped;

namespace TalroTor.OpenEhrV1
{
    /// <summary>
    /// Base of the RM classes. RM attribute names (archetype_node_id) map to the class's
    /// properties (ArchetypeNodeId), and RM type names (ITEM_TREE) to its class name (ItemTree).
    /// In XML an RM object is written as the content of an element, in openEHR XML.
    /// </summary>
    public abstract class RmType : IRmType, IXmlSerializable
    {
        private CObject constraint;

        /// <summary>
        /// The RM type name of a class: its name without generic arguments, split into words at
        /// each capital and written in capitals with underscores (EhrStatus gives EHR_STATUS).
        /// </summary>
        public static string GetRmTypeName(Type type)
        {
            Check.Require(type != null, "type must not be null");

            string name = type.Name;
            int tick = name.IndexOf('`');
            if (tick > 0)
                name = name.Substring(0, tick);
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (i > 0 && char.IsUpper(c)
                    && (!char.IsUpper(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]))))
                    result.Append('_');
                result.Append(char.ToUpperInvariant(c));
            }
            return result.ToString();
        }

        /// <summary>
        /// The property that holds an RM attribute: the attribute name without underscores,
        /// compared ignoring case.
        /// </summary>
        internal static PropertyInfo AttributeProperty(Type type, string attributeName)
        {
            string propertyName = attributeName.Replace("_", "");
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (string.Equals(property.Name, propertyName, StringComparison.OrdinalIgnoreCase)
                    && property.GetIndexParameters().Length == 0)
                    return property;
            }
            return null;
        }

        /// <summary>
        /// The RM attribute name of a property: the inverse of AttributeProperty.
        /// </summary>
        internal static string AttributeName(PropertyInfo property)
        {
            return GetRmTypeName(property).ToLowerInvariant();
        }

        private static string GetRmTypeName(PropertyInfo property)
        {
            StringBuilder result = new StringBuilder();
            string name = property.Name;
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (i > 0 && char.IsUpper(c)
                    && (!char.IsUpper(name[i - 1]) || (i + 1 < name.Length && char.IsLower(name[i + 1]))))
                    result.Append('_');
                result.Append(c);
            }
            return result.ToString();
        }

        /// <summary>
        /// Reads an RM attribute of any object; null when the object has no such attribute.
        /// </summary>
        internal static object AttributeValue(object obj, string attributeName)
        {
            IRmType rmType = obj as IRmType;
            if (rmType != null)
                return rmType.GetAttributeValue(attributeName);
            PropertyInfo property = AttributeProperty(obj.GetType(), attributeName);
            return property == null ? null : property.GetValue(obj, null);
        }

        public virtual string GetRmTypeName()
        {
            return GetRmTypeName(GetType());
        }

        public virtual string GetXmlRmTypeName()
        {
            return GetRmTypeName();
        }

        public virtual void SetAttributeValue(string attributeName, object value)
        {
            Check.Require(!string.IsNullOrEmpty(attributeName), "attributeName must not be null or empty");

            PropertyInfo property = AttributeProperty(GetType(), attributeName);
            if (property == null || !property.CanWrite)
                throw new ArgumentException(GetRmTypeName() + " has no writable attribute " + attributeName);
            property.SetValue(this, value, null);
        }

        public virtual object GetAttributeValue(string attributeName)
        {
            Check.Require(!string.IsNullOrEmpty(attributeName), "attributeName must not be null or empty");

            PropertyInfo property = AttributeProperty(GetType(), attributeName);
            return property == null ? null : property.GetValue(this, null);
        }

        /// <summary>
        /// Walks the path from this object, step by step from the path's current step. Where a step
        /// finds no node, the child constraint of the step's attribute and node id gives a default
        /// node, named as the step's name predicate says, which is set on the attribute (or added
        /// to it when it holds a list).
        /// </summary>
        public virtual void BuildPath(Path path)
        {
            Check.Require(path != null, "path must not be null");

            object current = this;
            CObject currentConstraint = Constraint;
            do
            {
                PathStep step = path.Current;
                IList found = Path.StepItems(current, step);
                CComplexObject complexConstraint = currentConstraint as CComplexObject;
                CObject childConstraint = complexConstraint == null ? null : complexConstraint.ChildConstraint(step);
                object child;
                if (found.Count > 0)
                    child = found[0];
                else
                {
                    if (childConstraint == null)
                        throw new ApplicationException("no constraint for path step " + step.Value);
                    child = childConstraint.DefaultValue;
                    Locatable locatable = child as Locatable;
                    if (locatable != null && step.HasNameValue)
                        locatable.Name = new DataTypes.Text.DvText(step.NameValue);
                    else if (locatable != null && step.NameCode != null)
                        locatable.Name = new DataTypes.Text.DvCodedText(step.NameCode);
                    IRmType childRmType = child as IRmType;
                    if (childRmType != null)
                        childRmType.Constraint = childConstraint;
                    AddToAttribute(current, step.Attribute, child);
                }
                current = child;
                currentConstraint = childConstraint;
            } while (path.NextStep());
        }

        internal static void AddToAttribute(object parent, string attributeName, object child)
        {
            PropertyInfo property = AttributeProperty(parent.GetType(), attributeName);
            if (property == null)
                throw new ArgumentException(GetRmTypeName(parent.GetType()) + " has no attribute " + attributeName);
            if (typeof(IList).IsAssignableFrom(property.PropertyType))
            {
                IList list = property.GetValue(parent, null) as IList;
                if (list == null)
                {
                    list = (IList)Activator.CreateInstance(property.PropertyType);
                    property.SetValue(parent, list, null);
                }
                list.Add(child);
            }
            else
                property.SetValue(parent, child, null);
            Pathable pathable = child as Pathable;
            if (pathable != null)
                pathable.Parent = parent as Pathable;
        }

        public virtual CObject Constraint
        {
            get { return constraint; }
            set { constraint = value; }
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            XmlSerializer.ReadContentInto(reader, this);
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            XmlSerializer.WriteContent(writer, this);
        }
    }
}
