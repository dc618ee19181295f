/*
 * Models one class in a query's FROM part: a class name, plus an optional identifier, predicate
 * and CONTAINS link to an inner class. From that chain it derives three outputs. These are content
 * archetype XPaths gathered from this class and all its contained classes, the archetype path for
 * this class alone, and the identifier-to-tree-path map that ClassExpr builds lazily. HasProcessed
 * also follows the CONTAINS chain, so an outer class is done only when its contained classes are.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml.Serialization;

namespace EhrBankQueryObjectModel
{
    [Serializable, XmlRoot(Namespace = "TalroTor/EhrBank/EQOM", IsNullable = true), XmlType(Namespace = "TalroTor/EhrBank/EQOM")]
    public class PrimitiveClassExpr : ClassExpr
    {
        private String className;
        private String identifier;
        private PredicateExpr predicate;
        private ContainsExpr containsExpr;
        private List<String> archetypeList;

        public PrimitiveClassExpr()
        {

        }

        public PrimitiveClassExpr(String className, String identifier)
        {
            this.identifier = identifier;
            this.className = className;
        }

        public String ClassName
        {
            // The name is uppercased on every read, so the class-name comparisons below work in
            // upper case. The field must be set, or this read throws.
            get { return className.ToUpper(); }
            set { className = value; }
        }

        public String ArchetypeId
        {
            get
            {
                // Returns null unless the predicate is an ArchetypeNodePredicate.
                ArchetypeNodePredicate archetypePredicate = predicate as ArchetypeNodePredicate;
                if (archetypePredicate != null)
                {
                    return archetypePredicate.ArchetypeNodeId;
                }
                return null;
            }
        }

        public String Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        public PredicateExpr Predicate
        {
            get { return predicate; }
            set { predicate = value; }
        }

        public ContainsExpr Contains
        {
            get { return containsExpr; }
            set { containsExpr = value; }
        }

        /// <summary>
        /// Uses the stored className as given, not uppercased. Example: class "Observation",
        /// identifier "o", predicate text "[x]" and a contained class give "Observation o [x]
        /// CONTAINS ...".
        /// </summary>
        public override string ToString()
        {
            String s = "";
            if (className != null)
            {
                s += className;
            }
            if (identifier != null)
            {
                s = s + " " + identifier;
            }
            if (predicate != null)
            {
                s = s + " " + predicate.ToString();
            }
            if (Contains != null)
            {
                s += containsExpr.ToString();
            }
            return s;
        }

        public string ToContentArchetypeXPath()
        {
            string upperClassName = ClassName.ToUpper();
            // Only a listed archetype class with an archetype node predicate produces a path.
            // Everything else returns null, which GetContentArchetypeXPaths skips.
            if (ArchetypeList.Contains(upperClassName) && predicate is ArchetypeNodePredicate)
            {
                return "//*" + predicate.ToEhrPath();
            }
            return null;
        }

        /// <summary>
        /// Holds the twelve class names that carry archetypes. The list is built once on first use
        /// and shared by both path methods.
        /// </summary>
        private List<String> ArchetypeList
        {
            get
            {
                if (archetypeList == null)
                {
                    string[] archetypeClasses = new string[] { "OBSERVATION", "EVALUATION", "INSTRUCTION", "SECTION", "ADMIN_ENTRY", "ACTION",
                        "CLUSTER", "ELEMENT", "ITEM_TREE", "ITEM_LIST", "ITEM_SINGLE", "ITEM_TABLE" };
                    archetypeList = new List<string>(archetypeClasses);
                }
                return archetypeList;
            }
        }

        public string ToCurrentContentArchetypeEhrPath()
        {
            string upperClassName = ClassName.ToUpper();
            if (predicate != null)
            {
                if (ArchetypeList.Contains(upperClassName))
                {
                    if (predicate is ArchetypeNodePredicate)
                    {
                        return "//*" + predicate.ToEhrPath();
                    }
                }
                else if (ClassName.Equals("COMPOSITION", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (predicate is ArchetypeNodePredicate)
                    {
                        return "/" + predicate.ToEhrPath();
                    }
                }
                else
                {
                    // A predicate on any class other than COMPOSITION and the listed ones, EHR for
                    // example, throws instead of being ignored.
                    throw new NotSupportedException("Class not supported in From clause: " + className);
                }
            }
            // This point is reached when there is no predicate, or when a listed class has a
            // predicate that is not an archetype node predicate. COMPOSITION, and any other
            // unlisted class without a usable predicate, gets null.
            if (ArchetypeList.Contains(upperClassName))
            {
                return GetPathPatternByClass(upperClassName);
            }
            return null;
        }

        private string GetPathPatternByClass(string className)
        {
            if (String.IsNullOrEmpty(ClassName))
            {
                throw new ArgumentNullException("className must not be null or empty");
            }
            return "//*[{/openEHR-EHR-" + className + "\\.[a-zA-Z._0-9]+\\.v1/}]";
        }

        /// <summary>
        /// Collects paths from the outermost class inward: first this class's path, if any, then
        /// each contained class's path in chain order. A chain with no paths gives an empty
        /// collection.
        /// </summary>
        public StringCollection GetContentArchetypeXPaths()
        {
            StringCollection xPaths = new StringCollection();
            string currentXPath = ToContentArchetypeXPath();
            if (currentXPath != null)
            {
                xPaths.Add(currentXPath);
            }
            if (containsExpr != null)
            {
                ClassExpr containedExpr = containsExpr.ClassExpr;
                if (containedExpr is PrimitiveClassExpr)
                {
                    PrimitiveClassExpr containedClass = containedExpr as PrimitiveClassExpr;
                    StringCollection containedXPaths = containedClass.GetContentArchetypeXPaths();
                    if (containedXPaths.Count > 0)
                    {
                        foreach (string xPath in containedXPaths)
                        {
                            xPaths.Add(xPath);
                        }
                    }
                }
                else
                {
                    // A contained expression that is not primitive stops the walk with an
                    // exception. This includes a BooleanClassExpr or a ClassExpr that was never
                    // set.
                    throw new NotSupportedException("Not support BooleanClassExpr yet.");
                }
            }
            return xPaths;
        }

        public override bool HasProcessed()
        {
            // The ehr class is a container only: when a Contains is set, its own flag is ignored.
            if (String.Compare(className, "ehr", true) != 0)
            {
                // For an ordinary class, both its own flag and everything it contains must be set.
                if (containsExpr != null)
                {
                    return Processed && containsExpr.ClassExpr.HasProcessed();
                }
                return Processed;
            }
            if (containsExpr == null)
            {
                return Processed;
            }
            return containsExpr.ClassExpr.HasProcessed();
        }

        protected override void BuildTreePathForIdentifiers()
        {
            // Example: identifier "o" is used as it is. Without an identifier, class "Observation"
            // with predicate path "[x]" gives the key "OBSERVATION[x]".
            string key = identifier;
            if (String.IsNullOrEmpty(key))
            {
                key = className.ToUpper();
                if (predicate != null)
                {
                    key += predicate.ToEhrPath();
                }
            }
            if (identifieredClassPaths == null)
            {
                identifieredClassPaths = new Dictionary<string, List<string>>();
            }
            List<String> ownPath = new List<string>();
            ownPath.Add(key);
            identifieredClassPaths.Add(key, ownPath);
            if (Contains != null)
            {
                ClassExpr containedExpr = Contains.ClassExpr;
                Dictionary<String, List<String>> tempPaths = containedExpr.IdentifiedTreePaths();
                if (tempPaths == null)
                {
                    throw new ApplicationException("tempPath must not be null.");
                }
                foreach (String containedIdentifier in tempPaths.Keys)
                {
                    List<String> path = tempPaths[containedIdentifier];
                    // The list objects come from the contained class's own map, so inserting here
                    // also changes that class's cached paths. Example: for c COMPOSITION contains
                    // s SECTION contains o OBSERVATION, s gets {s:[s], o:[s,o]}. c then gets
                    // {c:[c], s:[c,s], o:[c,s,o]}.
                    path.Insert(0, key);
                    // A contained class of the same type without identifier or predicate (a
                    // section in a section) has this one's key and takes its place.
                    identifieredClassPaths[containedIdentifier] = path;
                }
            }
        }
    }
}
