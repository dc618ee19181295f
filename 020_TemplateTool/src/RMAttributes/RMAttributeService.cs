/*
 * Loads an openEHR reference-model class description XML and turns each class's property
 * definitions into RMAttribute records, following the ancestor chain so inherited attributes are
 * included. Attributes whose full name appears in a separate exclude document are dropped. Both
 * XML documents come from a file in the application's app-data folder, or from an embedded
 * resource if that file is missing or fails to load. GetAllAttributes gathers attributes for every
 * named class, collapses repeats by FullName and returns them in key order. RMAttribute carries
 * ComponentModel attributes for display, and a TreeNodeCollection extension inserts nodes in
 * case-insensitive alphabetical position.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

using TalroTor.Common;
using TalroTor.Common.Extensions;
using Lanrafen.KnowledgeTools.Common.Utils;

namespace TemplateTool.RMAttributes
{
    public static class OpenEHR
    {
        /// <summary>
        /// Every element lookup in this class qualifies names with this namespace; unqualified
        /// names would not match the document's elements.
        /// </summary>
        private static XNamespace ns = "http://schemas.openehr.org/v1";

        /// <summary>
        /// Reads RM attributes definitions for model class.
        /// </summary>
        /// <returns></returns>
        public static IDictionary<string, RMAttribute> GetAllAttributes()
        {
            // Inherited attributes keep the ancestor's ClassName, so a base attribute is produced
            // once per descendant class with the same FullName; the Distinct step collapses these
            // before ToDictionary, which needs unique keys.
            var dict = RMDocument.Descendants(ns + "class_definitions")
                .Select(d => new
                {
                    d,
                    e = d.Element(ns + "name")
                })
                .Where(a => a.e != null)
                .Select(a => a.e.Value)
                .SelectMany(n => GetAttributes(n))
               .Distinct((x, y) => x.FullName == y.FullName)
               .ToDictionary(r => r.FullName);

            // Keys look like "CLASS.attribute", so copying into a SortedDictionary makes callers
            // enumerate entries ordered by class name first, then attribute name.
            var sorted = new SortedDictionary<string, RMAttribute>(dict);
            return sorted;
        }

        /// <summary>
        /// Read all attributes except "_type" and "archetype_node_id" for the class type including inherited attributes
        /// </summary>
        /// <param name="classType"></param>
        /// <returns></returns>
        public static IEnumerable<RMAttribute> GetAttributes(string classType)
        {
            // The class's own attributes are collected first, then each ancestor's in turn; an
            // unknown class name yields an empty list.
            var currentClassType = classType;
            var properties = new List<RMAttribute>();
            do
            {
                XElement classDefinition = GetClassDefinition(currentClassType);

                if (classDefinition != null)
                {
                    properties = properties.Concat(GetProperties(classDefinition)).ToList();
                }
                // This runs even when the definition was not found: GetAncestor returns an empty
                // string for null, which ends the loop.
                currentClassType = GetAncestor(classDefinition);

            } while (!string.IsNullOrEmpty(currentClassType));
            
            return properties;
        }

        private static IEnumerable<string> ExcludeList
        {
            get
            {
                return excludeList.Value;
            }
        }

        private static XDocument RMDocument
        {
            get
            {
                return rmDocument.Value;
            }
        }

        /// <summary>
        /// Returns class ancestor name
        /// </summary>
        /// <param name="classDefinition"></param>
        /// <returns></returns>
        private static string GetAncestor(XElement classDefinition)
        {
            string ancestor = string.Empty;

            if (classDefinition != null)
            {
                // Descendants searches the whole definition subtree, and only the first ancestors
                // element's text is followed, so one parent is walked per level.
                var ancestorDef = classDefinition.Descendants(ns + "ancestors");

                if (ancestorDef != null && ancestorDef.Count() > 0)
                {
                    ancestor = ancestorDef.ElementAt(0).Value;
                }
            }

            return ancestor;

        }

        /// <summary>
        /// Returns all class properties at the current model level
        /// </summary>
        /// <param name="classDefinition"></param>
        /// <returns></returns>
        private static IEnumerable<RMAttribute> GetProperties(XElement classDefinition)
        {
            // For each properties element the type name comes from type_def's root_type, or its
            // type if there is no root_type, else from a plain type element; it stays null if none
            // exists.
            var properties = new List<RMAttribute>();
            foreach ( var property in classDefinition.Descendants(ns + "properties"))
            {
                var type_def = property.Element(ns + "type_def");

                string genericTypeName = null;
                if (type_def != null)
                {
                    XElement rootType = type_def.Element(ns + "root_type");
                    if (rootType == null)
                    {
                        rootType = type_def.Element(ns + "type");
                    }
                    var generics = type_def.Element(ns + "generic_parameters");
                    // When generic_parameters is present the name is built as parameters then root
                    // in angle brackets, e.g. generic_parameters "X" and root_type "Y" give
                    // "X<Y>".
                    genericTypeName = generics != null ? String.Format("{0}<{1}>", generics.Value, rootType.Value) : rootType.Value;
                } 
                else
                {
                    type_def = property.Element(ns + "type");
                    if (type_def != null)
                    genericTypeName = type_def.Value;
                }

                // The name of the definition that declares the property is used, not the class
                // originally requested, which is what lets inherited attributes share one
                // FullName.
                var className = classDefinition.Element(ns + "name").Value;

                RMAttribute rma = new RMAttribute
                    {
                        Name = property.Element(ns + "name").Value,
                        Type = genericTypeName, 
                        ClassName = className,
                    };

                // Cardinality is only created when the element exists; missing lower or
                // upper_unbounded leave 0 and false. int.Parse and bool.Parse throw on malformed
                // text.
                var cardinalityDef = property.Element(ns + "cardinality");
                if (cardinalityDef != null)
                {
                    rma.Cardinality = new Cardinality();
                    var lower = cardinalityDef.Element(ns + "lower");
                    if (lower != null)
                    {
                        rma.Cardinality.Lower = int.Parse(lower.Value);
                    }
                    var upper = cardinalityDef.Element(ns + "upper_unbounded");
                    if (upper != null)
                    {
                        rma.Cardinality.UpperUnbounded = bool.Parse(upper.Value);
                    }
                }
                var isMandatory = property.Element(ns + "is_mandatory");
                if (isMandatory != null)
                {
                    rma.IsMandatory = bool.Parse(isMandatory.Value);
                }

                // Exclusion is an exact, case-sensitive comparison against the "ClassName.Name"
                // form.
                if (!ExcludeList.Contains(rma.FullName))
                    properties.Add(rma);
            }

            return properties;
        
        }

        private static XElement GetClassDefinition(string classType)
        {
            XElement classDef = null;

            // Class names are matched case-insensitively and the first matching definition wins.
            var classDefinitions = RMDocument.Descendants(ns + "class_definitions")
                .Where(d => d.Element(ns + "name").Value.ToLower() == classType.ToLower());

            if (classDefinitions != null && classDefinitions.Count() > 0)
            {
                classDef = classDefinitions.ElementAt(0);
            }

            return classDef;
        }

        /// <summary>
        /// A file in the app-data folder takes precedence over the embedded copy; if it is missing
        /// or cannot be read or parsed, the embedded resource is used instead.
        /// </summary>
        private static XDocument GetDocument(string @namespace, string filename)
        {
            var document = default(XDocument);
            var filePath = FullPathFileName(filename);
            if (!File.Exists(filePath))
            {
                document = LoadDefault(@namespace, filename);
            }
            else
            {
                try
                {
                    using (var reader = XmlReader.Create(filePath))
                    {
                        document = XDocument.Load(reader);
                    }
                }
                catch (Exception)
                {
                    // Something went wrong.. so try to load default resource
                    document = LoadDefault(@namespace, filename);
                }
            }

            return document;
        }

        private static XDocument LoadDefault(string @namespace, string filename)
        {
            var document = default(XDocument);
            // Resource names are the namespace and file name joined by a dot, e.g.
            // "TemplateTool.RMAttributes.rmAttributeExcludes.xml".
            var resourceName = string.Format("{0}.{1}", @namespace, filename);
            using (var resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                using (var reader = XmlReader.Create(resource))
                {
                    document = XDocument.Load(reader);
                }
            }

            return document;
        }

        private static string FullPathFileName(string filename)
        {
            // The folder is derived from the application's company and product names, so both
            // documents share that location.
            var csidlAppData = CsidlPathUtil.GetAppDataPath(Application.CompanyName, Application.ProductName);
            var filePath = Path.Combine(csidlAppData, filename);
            return filePath;
        }

        /// <summary>
        /// The factory passed here reads the model document; RMDocument reads it through Value.
        /// </summary>
        private static TalroTor.Common.Lazy<XDocument> rmDocument = new TalroTor.Common.Lazy<XDocument>(() => OpenEHR.GetDocument("TemplateTool.RMAttributes", "openehr_rm_102 bmm.xml"));

        /// <summary>
        /// The exclude list is the text of every attribute element in the openEHR namespace,
        /// compared against RMAttribute.FullName.
        /// </summary>
        private static TalroTor.Common.Lazy<IEnumerable<string>> excludeList = new TalroTor.Common.Lazy<IEnumerable<string>>(() => GetDocument("TemplateTool.RMAttributes", "rmAttributeExcludes.xml").Descendants(ns + "attribute").CastAs<XElement, string>(e => e.Value));
    }

    /// <summary>
    /// One attribute of a reference-model class; Browsable(false) keeps the raw cardinality,
    /// mandatory flag and FullName out of display while CardinalityString presents them combined.
    /// </summary>
    public class RMAttribute
    {
        [System.ComponentModel.DisplayName("Attribute Name")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Technical")]
        public string Name { get; set; }

        [System.ComponentModel.Category("Technical")]
        [System.ComponentModel.ReadOnly(true)]
        public string Type { get; set; }

        [System.ComponentModel.DisplayName("Class")]
        [System.ComponentModel.Category("Technical")]
        [System.ComponentModel.ReadOnly(true)]
        public string ClassName { get; set; }

        [System.ComponentModel.Category("Technical")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.DisplayName("Occurrence")]
        public string CardinalityString
        {
            get
            {
                // A cardinality's lower bound wins over IsMandatory: cardinality 0 with unbounded
                // upper gives "[0..*]", no cardinality with IsMandatory true gives "[1..1]", and
                // neither gives "[0..1]".
                var lowerNum = 0;
                char upperChar;
                if (this.Cardinality != null)
                {
                    lowerNum = this.Cardinality.Lower;
                }
                else if (IsMandatory)
                {
                    lowerNum = 1;
                }
                if (this.Cardinality != null && this.Cardinality.UpperUnbounded)
                {
                    upperChar = '*';
                }
                else
                {
                    upperChar = '1';
                }
                return string.Format("[{0}..{1}]", lowerNum, upperChar);
            }
        }

        [System.ComponentModel.Browsable(false)]
        public Cardinality Cardinality { get; set; }

        [System.ComponentModel.Browsable(false)]
        public bool IsMandatory { get; set; }

        [System.ComponentModel.Browsable(false)]
        public string FullName
        {
            get
            {
                // This "ClassName.Name" form is the dictionary key in GetAllAttributes and the
                // value checked against the exclude list.
                return String.Format("{0}.{1}", ClassName, Name);
            }
        }

        public override string ToString()
        {
            // Shows the full name with the type in parentheses, e.g. "A.b (T)".
            return string.Format("{0} ({1})", FullName, Type);
        }
    }

    public class Cardinality
    {
        /// <summary>
        /// Lower stays 0 when the XML gives no lower element.
        /// </summary>
        public int Lower { get; set; }
        public bool UpperUnbounded { get; set; }
    }

    /// <summary>
    /// Helper class to be used when adding items to TreeNodeCollection
    /// </summary>
    public static class TreeNodeCollectionHelper
    {
        /// <summary>
        /// The node goes before the first existing node whose text is equal or greater, ignoring
        /// case; with "a" and "c" present, "b" lands at index 1, and an empty collection takes it
        /// at index 0. Order is only kept if the collection was already sorted.
        /// </summary>
        public static void InsertSorted(this TreeNodeCollection nodes, TreeNode node)
        {
            int i = 0;
            if (nodes.Count > 0)
            {
                int comp;
                foreach (TreeNode n in nodes)
                {
                    comp = string.Compare(node.Text, n.Text, StringComparison.OrdinalIgnoreCase);
                    if (comp <= 0)
                        break;
                    i++;
                }
            }
            nodes.Insert(i, node);
        }
    }
}
