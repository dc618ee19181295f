using System;
using System.Collections.Generic;
using DesignByContract;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;

namespace TalroTor.OpenEhrV1
{
    /// <summary>
    /// Makes RM objects: by RM type name, and the coded texts, references and parties the
    /// openEHR terminology and identification rules give.
    /// </summary>
    public class OpenEhrFactory
    {
        private const string OpenEhrTerminologyId = "openehr";
        private const string PersonType = "PERSON";

        /// <summary>
        /// The namespaces whose classes are RM types, as opposed to the archetype model, the
        /// terminology and the path classes.
        /// </summary>
        private static readonly string[] rmNamespaces = new string[] {
            "TalroTor.OpenEhrV1.Common", "TalroTor.OpenEhrV1.Composition", "TalroTor.OpenEhrV1.DataStructures",
            "TalroTor.OpenEhrV1.DataTypes", "TalroTor.OpenEhrV1.Ehr", "TalroTor.OpenEhrV1.Extract",
            "TalroTor.OpenEhrV1.Support.Identification" };

        private static readonly OpenEhrFactory instance = new OpenEhrFactory();
        private static Dictionary<string, Type> rmTypes;

        public static OpenEhrFactory Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The coded text of an audit change type in the openEHR terminology.
        /// </summary>
        public DataTypes.Text.DvCodedText DvCodedText(AuditChangeType changeType)
        {
            return new DataTypes.Text.DvCodedText(changeType.ToString().ToLowerInvariant(),
                ((int)changeType).ToString(), OpenEhrTerminologyId);
        }

        /// <summary>
        /// The coded text of a version lifecycle state in the openEHR terminology.
        /// </summary>
        public DataTypes.Text.DvCodedText DvCodedText(VersionLifecycleState lifecycleState)
        {
            return new DataTypes.Text.DvCodedText(lifecycleState.ToString().ToLowerInvariant(),
                ((int)lifecycleState).ToString(), OpenEhrTerminologyId);
        }

        public static string GetRmTypeName(Type type)
        {
            return RmType.GetRmTypeName(type);
        }

        public static string GetRmTypeName(object rmObject)
        {
            Check.Require(rmObject != null, "rmObject must not be null");

            IRmType rmType = rmObject as IRmType;
            return rmType != null ? rmType.GetRmTypeName() : RmType.GetRmTypeName(rmObject.GetType());
        }

        private static Dictionary<string, Type> RmTypes
        {
            get
            {
                if (rmTypes == null)
                {
                    Dictionary<string, Type> types = new Dictionary<string, Type>();
                    foreach (Type type in typeof(OpenEhrFactory).Assembly.GetTypes())
                    {
                        if (!type.IsClass || !type.IsPublic || type.Namespace == null)
                            continue;
                        foreach (string rmNamespace in rmNamespaces)
                        {
                            if (type.Namespace == rmNamespace || type.Namespace.StartsWith(rmNamespace + "."))
                            {
                                types[RmType.GetRmTypeName(type)] = type;
                                break;
                            }
                        }
                    }
                    rmTypes = types;
                }
                return rmTypes;
            }
        }

        public static bool IsRmType(string rmTypeName)
        {
            return rmTypeName != null && RmTypes.ContainsKey(rmTypeName);
        }

        /// <summary>
        /// A new object of the RM type of that name. A generic type whose parameter must derive
        /// from a class (HISTORY, EVENT of an item structure) is made for that class; null for an
        /// abstract type or another generic one.
        /// </summary>
        public static object CreateRmType(string rmTypeName)
        {
            Check.Require(IsRmType(rmTypeName), "rmTypeName must be an RM type name: " + rmTypeName);

            Type type = RmTypes[rmTypeName];
            if (type.IsGenericTypeDefinition)
            {
                Type[] parameters = type.GetGenericArguments();
                Type baseConstraint = null;
                foreach (Type constraint in parameters[0].GetGenericParameterConstraints())
                    if (constraint.IsClass)
                        baseConstraint = constraint;
                if (parameters.Length != 1 || baseConstraint == null)
                    return null;
                type = type.MakeGenericType(baseConstraint);
            }
            if (type.IsAbstract)
                return null;
            return Activator.CreateInstance(type);
        }

        /// <summary>
        /// A new list for a multiple attribute of parent. Its items get parent as their parent when
        /// a path walk reaches them.
        /// </summary>
        public static Support.Assumed.List<T> List<T>(Pathable parent)
        {
            Check.Require(parent != null, "parent must not be null");
            return new Support.Assumed.List<T>();
        }

        /// <summary>
        /// A reference to an object of the RM type, in the namespace of the system that holds it.
        /// </summary>
        public static Support.Identification.ObjectRef ObjectRef(ObjectId id, string @namespace, Type type)
        {
            return new Support.Identification.ObjectRef(id, @namespace, GetRmTypeName(type));
        }

        /// <summary>
        /// The subject of the record, by its id in the identification scheme and namespace given.
        /// </summary>
        public static Common.Generic.PartySelf PartySelf(string subjectId, string scheme, string @namespace)
        {
            return new Common.Generic.PartySelf(new PartyRef(new GenericId(subjectId, scheme), @namespace, PersonType));
        }

        /// <summary>
        /// A person, by name and by a reference to the person in the namespace given.
        /// </summary>
        public static PartyIdentified PersonIdentified(string name, string @namespace, ObjectId id)
        {
            return new PartyIdentified(name, new PartyRef(id, @namespace, PersonType));
        }
    }
}
