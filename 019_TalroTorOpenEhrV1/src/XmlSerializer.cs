using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using DesignByContract;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1
{
    /// <summary>
    /// Writes and reads RM objects as openEHR XML (namespace http://schemas.openehr.org/v1). An
    /// object's attributes are its properties: an RM attribute is written as an element named by
    /// it (archetype_node_id, the one XML attribute, as an attribute), a list attribute as one
    /// element per item, and every RM object value carries its RM type in xsi:type. Reading
    /// builds each object with the constructor whose parameters the elements name, then sets the
    /// other attributes.
    /// </summary>
    public static class XmlSerializer
    {
        private const string XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";
        private const string archetypeNodeIdAttribute = "archetype_node_id";

        private static Dictionary<string, Type> rmTypes;

        /// <summary>
        /// The prefix the writer has for the XML schema instance namespace; where it has none,
        /// "xsi" is declared on the current element.
        /// </summary>
        public static string UseXsiPrefix(XmlWriter writer)
        {
            Check.Require(writer != null, "writer must not be null");

            string prefix = writer.LookupPrefix(XsiNamespace);
            if (prefix == null)
            {
                prefix = "xsi";
                writer.WriteAttributeString("xmlns", prefix, null, XsiNamespace);
            }
            return prefix;
        }

        /// <summary>
        /// Writes the version as a "version" document element.
        /// </summary>
        public static void SerializeVersion(TextWriter textWriter, IVersion version)
        {
            Check.Require(textWriter != null, "textWriter must not be null");
            Check.Require(version != null, "version must not be null");

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(textWriter, settings))
            {
                writer.WriteStartElement("version", XmlSchemaVersion.TargetNamespace);
                string xsiPrefix = UseXsiPrefix(writer);
                writer.WriteAttributeString(xsiPrefix, "type", XsiNamespace, RmTypeName(version));
                WriteVersion(writer, version);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Reads an original version whose data is of type T from the element the reader is on
        /// (or the document element).
        /// </summary>
        public static Version<T> DeserializeVersion<T>(XmlReader reader)
            where T : class
        {
            Check.Require(reader != null, "reader must not be null");

            reader.MoveToContent();
            OriginalVersion<T> version = new OriginalVersion<T>();
            ReadVersion(reader, version);
            return version;
        }

        /// <summary>
        /// Reads an original version from the element the reader is on, of the data type that the
        /// xsi:type of its data element names.
        /// </summary>
        internal static IVersion DeserializeVersion(XmlReader reader)
        {
            Check.Require(reader != null, "reader must not be null");

            reader.MoveToContent();
            XmlDocument document = new XmlDocument();
            document.Load(reader.ReadSubtree());
            reader.Read();
            reader.MoveToContent();
            XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace("oe", XmlSchemaVersion.TargetNamespace);
            XmlElement data = document.DocumentElement.SelectSingleNode("oe:data", namespaces) as XmlElement;
            Check.Require(data != null && data.HasAttribute("type", XsiNamespace), "version data must have an xsi:type");
            Type dataType = ResolveType(data.GetAttribute("type", XsiNamespace), null);
            IVersion version = (IVersion)Activator.CreateInstance(typeof(OriginalVersion<>).MakeGenericType(dataType));
            typeof(XmlSerializer).GetMethod("ReadVersion", BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(dataType).Invoke(null, new object[] { new XmlNodeReader(document.DocumentElement), version });
            return version;
        }

        /// <summary>
        /// Reads the RM attributes of the element the reader is on into obj, and moves past it.
        /// </summary>
        internal static void ReadContentInto(XmlReader reader, object obj)
        {
            reader.MoveToContent();
            Type type = obj.GetType();
            Dictionary<string, List<object>> values = ReadMembers(reader, delegate(string name)
            {
                return MemberType(type, name);
            });
            Populate(obj, values, new List<string>());
        }

        /// <summary>
        /// Writes the attributes of a version into the open element, in the order of the openEHR
        /// schema.
        /// </summary>
        internal static void WriteVersion(XmlWriter writer, IVersion version)
        {
            UseXsiPrefix(writer);
            WriteElement(writer, "contribution", version.Contribution);
            WriteElement(writer, "commit_audit", version.CommitAudit);
            WriteElement(writer, "signature", version.Signature);
            WriteElement(writer, "uid", version.Uid);
            WriteElement(writer, "data", version.Data);
            WriteElement(writer, "preceding_version_uid", version.PrecedingVersionUid);
            WriteElement(writer, "lifecycle_state", version.LifecycleState);
        }

        /// <summary>
        /// Reads the element the reader is on into the version, and moves past it.
        /// </summary>
        internal static void ReadVersion<T>(XmlReader reader, Version<T> version)
            where T : class
        {
            reader.MoveToContent();
            Dictionary<string, List<object>> values = ReadMembers(reader, delegate(string name)
            {
                switch (name)
                {
                    case "contribution": return typeof(ObjectRef);
                    case "commit_audit": return typeof(AuditDetails);
                    case "signature": return typeof(string);
                    case "uid":
                    case "preceding_version_uid": return typeof(ObjectVersionId);
                    case "data": return typeof(T);
                    case "lifecycle_state": return typeof(DvCodedText);
                    default: return typeof(object);
                }
            });
            version.SetVersion(First(values, "uid") as ObjectVersionId, First(values, "preceding_version_uid") as ObjectVersionId,
                First(values, "lifecycle_state") as DvCodedText, First(values, "commit_audit") as AuditDetails,
                First(values, "contribution") as ObjectRef, First(values, "signature") as string, First(values, "data") as T);
        }

        /// <summary>
        /// Writes the RM attributes of obj into the open element.
        /// </summary>
        internal static void WriteContent(XmlWriter writer, object obj)
        {
            UseXsiPrefix(writer);
            IVersion version = obj as IVersion;
            if (version != null)
            {
                WriteVersion(writer, version);
                return;
            }
            List<PropertyInfo> properties = RmProperties(obj.GetType());
            foreach (PropertyInfo property in properties)
            {
                if (AttributeName(property) == archetypeNodeIdAttribute)
                {
                    object value = property.GetValue(obj, null);
                    if (value != null)
                        writer.WriteAttributeString(archetypeNodeIdAttribute, value.ToString());
                }
            }
            foreach (PropertyInfo property in properties)
            {
                string name = AttributeName(property);
                if (name == archetypeNodeIdAttribute)
                    continue;
                object value = property.GetValue(obj, null);
                if (value == null)
                    continue;
                if (ElementType(property.PropertyType) != null)
                {
                    foreach (object item in (IEnumerable)value)
                        WriteElement(writer, name, item);
                }
                else
                    WriteElement(writer, name, value);
            }
        }

        /// <summary>
        /// Reads the element the reader is on as an object of the declared type, or of the type its
        /// xsi:type names, and moves past it.
        /// </summary>
        internal static object ReadContent(XmlReader reader, Type declaredType)
        {
            reader.MoveToContent();
            if (reader.GetAttribute("nil", XsiNamespace) == "true")
            {
                reader.Skip();
                return null;
            }
            string xsiType = reader.GetAttribute("type", XsiNamespace);
            if (xsiType == null && IsPrimitive(declaredType))
                return ToPrimitive(reader.ReadElementContentAsString(), declaredType);

            Type type = ResolveType(xsiType, declaredType);
            if (type == null || IsPrimitive(type))
                return ToPrimitive(reader.ReadElementContentAsString(), type ?? typeof(string));

            if (typeof(IVersion).IsAssignableFrom(type))
            {
                object version = Activator.CreateInstance(type);
                MethodInfo readVersion = typeof(XmlSerializer).GetMethod("ReadVersion", BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(VersionDataType(type));
                readVersion.Invoke(null, new object[] { reader, version });
                return version;
            }

            Dictionary<string, List<object>> values = ReadMembers(reader, delegate(string name)
            {
                return MemberType(type, name);
            });
            return Build(type, values);
        }

        private static Type VersionDataType(Type versionType)
        {
            Type t = versionType;
            while (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(Version<>))
                t = t.BaseType;
            return t.GetGenericArguments()[0];
        }

        private static void WriteElement(XmlWriter writer, string name, object value)
        {
            if (value == null)
                return;
            writer.WriteStartElement(name, XmlSchemaVersion.TargetNamespace);
            if (IsPrimitive(value.GetType()))
                writer.WriteString(FromPrimitive(value));
            else
            {
                writer.WriteAttributeString(UseXsiPrefix(writer), "type", XsiNamespace, RmTypeName(value));
                WriteContent(writer, value);
            }
            writer.WriteEndElement();
        }

        private delegate Type MemberTypeOf(string name);

        /// <summary>
        /// The archetype_node_id attribute and the child elements of the current element, by name,
        /// each read as the type its name gives.
        /// </summary>
        private static Dictionary<string, List<object>> ReadMembers(XmlReader reader, MemberTypeOf memberType)
        {
            Dictionary<string, List<object>> values = new Dictionary<string, List<object>>();
            string nodeId = reader.GetAttribute(archetypeNodeIdAttribute);
            if (nodeId != null)
                values[archetypeNodeIdAttribute] = new List<object>(new object[] { nodeId });
            if (reader.IsEmptyElement)
            {
                reader.Read();
                reader.MoveToContent();
                return values;
            }
            reader.ReadStartElement();
            reader.MoveToContent();
            while (reader.NodeType == XmlNodeType.Element)
            {
                string name = reader.LocalName;
                Type type = memberType(name);
                Type elementType = ElementType(type);
                object value = ReadContent(reader, elementType ?? type);
                List<object> list;
                if (!values.TryGetValue(name, out list))
                    values[name] = list = new List<object>();
                list.Add(value);
                reader.MoveToContent();
            }
            reader.ReadEndElement();
            reader.MoveToContent();
            return values;
        }

        private static object First(Dictionary<string, List<object>> values, string name)
        {
            List<object> list;
            return values.TryGetValue(name, out list) && list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// Builds an object of type from its attribute values: with the constructor all of whose
        /// parameters the values name (the one that takes most of them), then the other values set
        /// on their properties. A child that has a Parent attribute gets the new object as parent.
        /// </summary>
        private static object Build(Type type, Dictionary<string, List<object>> values)
        {
            ConstructorInfo best = null;
            object[] bestArguments = null;
            foreach (ConstructorInfo constructor in type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                ParameterInfo[] parameters = constructor.GetParameters();
                if (best != null && parameters.Length <= bestArguments.Length)
                    continue;
                object[] arguments = new object[parameters.Length];
                bool matches = true;
                for (int i = 0; i < parameters.Length && matches; i++)
                {
                    List<object> list = ValuesNamed(values, parameters[i].Name);
                    matches = list != null && TryConvert(list, parameters[i].ParameterType, out arguments[i]);
                }
                if (matches)
                {
                    best = constructor;
                    bestArguments = arguments;
                }
            }
            object obj;
            List<string> used = new List<string>();
            if (best != null)
            {
                obj = best.Invoke(bestArguments);
                foreach (ParameterInfo parameter in best.GetParameters())
                    used.Add(Key(parameter.Name));
            }
            else
                obj = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
            Populate(obj, values, used);
            return obj;
        }

        /// <summary>
        /// Sets the values not given to the constructor on their properties: a settable one is set,
        /// a list that cannot be set gets the values added.
        /// </summary>
        private static void Populate(object obj, Dictionary<string, List<object>> values, List<string> used)
        {
            Type type = obj.GetType();
            foreach (KeyValuePair<string, List<object>> entry in values)
            {
                PropertyInfo property = FindProperty(type, entry.Key);
                if (property == null)
                    continue;
                if (!used.Contains(Key(entry.Key)))
                {
                    MethodInfo setter = Setter(property);
                    object value;
                    if (setter != null && TryConvert(entry.Value, property.PropertyType, out value))
                        setter.Invoke(obj, new object[] { value });
                    else if (setter == null && ElementType(property.PropertyType) != null)
                    {
                        IList list = property.GetValue(obj, null) as IList;
                        if (list != null)
                            foreach (object item in entry.Value)
                                list.Add(item);
                    }
                }
                foreach (object child in entry.Value)
                    SetParent(child, obj);
            }
        }

        private static void SetParent(object child, object parent)
        {
            if (child == null || IsPrimitive(child.GetType()))
                return;
            PropertyInfo property = child.GetType().GetProperty("Parent", BindingFlags.Public | BindingFlags.Instance);
            if (property == null || !property.PropertyType.IsInstanceOfType(parent))
                return;
            MethodInfo setter = Setter(property);
            if (setter != null)
                setter.Invoke(child, new object[] { parent });
        }

        private static List<object> ValuesNamed(Dictionary<string, List<object>> values, string parameterName)
        {
            foreach (KeyValuePair<string, List<object>> entry in values)
                if (Key(entry.Key) == Key(parameterName))
                    return entry.Value;
            return null;
        }

        /// <summary>
        /// The values as one value of the type: a list built from them where the type is a list,
        /// else the single value where it fits the type.
        /// </summary>
        private static bool TryConvert(List<object> values, Type type, out object result)
        {
            Type elementType = ElementType(type);
            if (elementType != null)
            {
                result = MakeCollection(type, elementType, values);
                return result != null;
            }
            result = values.Count > 0 ? values[0] : null;
            if (result == null)
                return !type.IsValueType;
            if (type.IsInstanceOfType(result))
                return true;
            if (result is string && IsPrimitive(type))
            {
                result = ToPrimitive((string)result, type);
                return true;
            }
            return false;
        }

        private static object MakeCollection(Type type, Type elementType, List<object> values)
        {
            foreach (object value in values)
                if (value != null && !elementType.IsInstanceOfType(value))
                    return null;
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(elementType, values.Count);
                for (int i = 0; i < values.Count; i++)
                    array.SetValue(values[i], i);
                return array;
            }
            Type concrete = type;
            if (type.IsInterface || type.IsAbstract)
            {
                concrete = typeof(Support.Assumed.List<>).MakeGenericType(elementType);
                if (!type.IsAssignableFrom(concrete))
                    return null;
            }
            IList list = Activator.CreateInstance(concrete) as IList;
            if (list == null)
                return null;
            foreach (object value in values)
                list.Add(value);
            return list;
        }

        /// <summary>
        /// The declared type of an attribute of type: its property's type, else the type of a
        /// constructor parameter of that name.
        /// </summary>
        private static Type MemberType(Type type, string attributeName)
        {
            PropertyInfo property = FindProperty(type, attributeName);
            if (property != null)
                return property.PropertyType;
            foreach (ConstructorInfo constructor in type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                foreach (ParameterInfo parameter in constructor.GetParameters())
                    if (Key(parameter.Name) == Key(attributeName))
                        return parameter.ParameterType;
            return typeof(object);
        }

        private static PropertyInfo FindProperty(Type type, string attributeName)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (property.GetIndexParameters().Length == 0 && Key(property.Name) == Key(attributeName))
                    return property;
            return null;
        }

        private static MethodInfo Setter(PropertyInfo property)
        {
            PropertyInfo declared = property.DeclaringType.GetProperty(property.Name,
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            return (declared ?? property).GetSetMethod(true);
        }

        private static string Key(string name)
        {
            return name.Replace("_", "").ToLowerInvariant();
        }

        /// <summary>
        /// The properties that hold RM attributes, those of base classes first: readable, and with a
        /// setter (of any access) or holding a list; not the parent link, the archetype constraint
        /// or the members of framework classes.
        /// </summary>
        private static List<PropertyInfo> RmProperties(Type type)
        {
            List<Type> hierarchy = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                hierarchy.Insert(0, t);

            List<PropertyInfo> result = new List<PropertyInfo>();
            List<string> names = new List<string>();
            foreach (Type t in hierarchy)
            {
                if (t.Namespace != null && t.Namespace.StartsWith("System"))
                    continue;
                List<PropertyInfo> declared = new List<PropertyInfo>(t.GetProperties(
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
                declared.Sort(delegate(PropertyInfo a, PropertyInfo b) { return a.MetadataToken.CompareTo(b.MetadataToken); });
                foreach (PropertyInfo property in declared)
                {
                    if (!property.CanRead || property.GetIndexParameters().Length > 0
                        || property.Name == "Parent" || property.Name == "Constraint"
                        || names.Contains(property.Name))
                        continue;
                    Type propertyType = property.PropertyType;
                    if (propertyType == typeof(Type) || typeof(Delegate).IsAssignableFrom(propertyType)
                        || (propertyType.Namespace != null && (propertyType.Namespace.StartsWith("TalroTor.OpenEhrV1.AM")
                            || propertyType.Namespace.StartsWith("TalroTor.OpenEhrV1.OperationalTemplate"))))
                        continue;
                    if (Setter(property) != null || ElementType(propertyType) != null)
                    {
                        names.Add(property.Name);
                        result.Add(property);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The RM attribute name of a property: its name in lower case words joined by underscores
        /// (ArchetypeNodeId gives archetype_node_id).
        /// </summary>
        private static string AttributeName(PropertyInfo property)
        {
            return RmType.AttributeName(property);
        }

        private static string RmTypeName(object value)
        {
            IRmType rmType = value as IRmType;
            return rmType != null ? rmType.GetXmlRmTypeName() : RmType.GetRmTypeName(value.GetType());
        }

        /// <summary>
        /// The class of the RM type named in xsi:type: the declared type where it has that name,
        /// else the RM class of that name (a generic one closed with the declared type's
        /// arguments); without xsi:type, the declared type.
        /// </summary>
        private static Type ResolveType(string xsiType, Type declaredType)
        {
            if (xsiType == null)
                return declaredType;
            int colon = xsiType.IndexOf(':');
            string name = colon < 0 ? xsiType : xsiType.Substring(colon + 1);
            if (declaredType != null && !declaredType.IsAbstract && !declaredType.IsInterface
                && RmType.GetRmTypeName(declaredType) == name)
                return declaredType;
            Type type;
            if (!RmTypes.TryGetValue(name, out type))
                throw new XmlException("Unknown RM type " + xsiType);
            if (type.IsGenericTypeDefinition)
            {
                Type[] arguments = declaredType != null && declaredType.IsGenericType ? declaredType.GetGenericArguments() : null;
                if (arguments == null || arguments.Length != type.GetGenericArguments().Length)
                    throw new XmlException("No type arguments for RM type " + xsiType);
                type = type.MakeGenericType(arguments);
            }
            return type;
        }

        /// <summary>
        /// The class of the RM type of that name (a generic class as its definition); null for a
        /// name that is no RM type.
        /// </summary>
        internal static Type RmClass(string rmTypeName)
        {
            Type type;
            return RmTypes.TryGetValue(rmTypeName, out type) ? type : null;
        }

        private static Dictionary<string, Type> RmTypes
        {
            get
            {
                if (rmTypes == null)
                {
                    Dictionary<string, Type> types = new Dictionary<string, Type>();
                    foreach (Type type in typeof(XmlSerializer).Assembly.GetTypes())
                    {
                        string ns = type.Namespace;
                        if (ns == null || !ns.StartsWith("TalroTor.OpenEhrV1") || ns.StartsWith("TalroTor.OpenEhrV1.AM")
                            || ns.StartsWith("TalroTor.OpenEhrV1.OperationalTemplate") || ns.EndsWith("XmlSerializable")
                            || !type.IsClass || !type.IsPublic)
                            continue;
                        types[RmType.GetRmTypeName(type)] = type;
                    }
                    rmTypes = types;
                }
                return rmTypes;
            }
        }

        /// <summary>
        /// The item type of a list attribute's type; null for other types (strings and byte arrays
        /// are single values).
        /// </summary>
        private static Type ElementType(Type type)
        {
            if (type == null || type == typeof(string) || type == typeof(byte[]))
                return null;
            if (type.IsArray)
                return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                return type.GetGenericArguments()[0];
            foreach (Type face in type.GetInterfaces())
                if (face.IsGenericType && face.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    return face.GetGenericArguments()[0];
            return null;
        }

        private static bool IsPrimitive(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(byte[]);
        }

        private static string FromPrimitive(object value)
        {
            if (value is bool)
                return XmlConvert.ToString((bool)value);
            if (value is DateTime)
                return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            if (value is byte[])
                return System.Convert.ToBase64String((byte[])value);
            if (value.GetType().IsEnum)
                return System.Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object ToPrimitive(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type == typeof(bool))
                return XmlConvert.ToBoolean(text);
            if (type == typeof(DateTime))
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            if (type == typeof(byte[]))
                return System.Convert.FromBase64String(text);
            if (type.IsEnum)
                return Enum.ToObject(type, long.Parse(text, CultureInfo.InvariantCulture));
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
