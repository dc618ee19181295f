using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using EhrReaders.Template;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// Builds the operational template of a .oet template: the root archetype's definition with
    /// the archetypes the template puts into its slots, each narrowed by the template's rules
    /// (names, occurrences, exclusions, data value constraints).
    /// </summary>
    public class OperationalTemplateBuilder
    {
        /// <summary>
        /// Names the program that builds, in a comment at the top of the XML that BuildXml writes.
        /// </summary>
        public static string CallingSoftwareVersion { get; set; }

        internal ObjectCache<ARCHETYPE> archetypeObjectCache;

        /// <summary>
        /// The root of an embedded template's operational template, by template id.
        /// </summary>
        private Func<string, OPERATIONAL_TEMPLATE> embeddedTemplates;

        /// <summary>
        /// Where the terminology service used for media type rubrics is configured.
        /// </summary>
        public IConfigurationSource ConfigurationSource { get; set; }

        /// <summary>
        /// When set, terminology subsets are referred to by CONSTRAINT_REF rather than by
        /// C_CODE_REFERENCE.
        /// </summary>
        public bool Disable1279 { get; set; }

        /// <summary>
        /// Builds the template with the archetypes, cultures and integrity setting of the cache;
        /// embedded templates come from the cache.
        /// </summary>
        public OPERATIONAL_TEMPLATE BuildOperationalTemplate(TEMPLATE template, EmbeddedTemplateCacheEx cache)
        {
            archetypeObjectCache = cache.ArchetypeCache;
            embeddedTemplates = cache.Get;
            return Build(template, cache.PrimaryCulture, cache.CheckIntegrity);
        }

        /// <summary>
        /// Builds the repository's template with the given id for the current culture, checking
        /// archetype digests when the repository uses integrity checks, and writes it as XML.
        /// </summary>
        public static void BuildXml(TemplateRepository repository, OpenEhr.V1.Its.Xml.AM.TEMPLATE_ID templateId, XmlWriter writer)
        {
            BuildXml(repository, ReadTemplate(repository, templateId.value), Thread.CurrentThread.CurrentCulture, repository.UseIntegrityChecks, false, writer);
        }

        /// <summary>
        /// Builds the given template, which may differ from the repository's copy, over the
        /// repository's archetypes and writes it as XML.
        /// </summary>
        internal static void BuildXml(TemplateRepository repository, TEMPLATE template, CultureInfo culture, bool checkIntegrity, bool disable1279, XmlWriter writer)
        {
            OperationalTemplateBuilder builder = new OperationalTemplateBuilder();
            builder.Disable1279 = disable1279;
            builder.archetypeObjectCache = new ArchetypeObjectCache(repository);
            builder.ConfigurationSource = ConfigurationSourceFactory.Create();
            builder.embeddedTemplates = delegate(string id)
            {
                return builder.Build(ReadTemplate(repository, id), culture, repository.UseIntegrityChecks);
            };

            OPERATIONAL_TEMPLATE operationalTemplate = builder.Build(template, culture, checkIntegrity);

            writer.WriteStartDocument();
            writer.WriteComment(string.Format(Constants.GENERATED_BY_PATTERN, CallingSoftwareVersion));
            new XmlSerializer(typeof(OPERATIONAL_TEMPLATE)).Serialize(writer, operationalTemplate);
        }

        private static TEMPLATE ReadTemplate(TemplateRepository repository, string templateId)
        {
            string xml = repository.GetTemplate(templateId, null);
            if (xml == null)
            {
                throw new ArgumentException(string.Format("The template {0} does not exist.", templateId));
            }
            TemplateParser parser = new TemplateParser();
            parser.ReadXml(xml);
            if (!parser.TemplateAvailable())
            {
                throw new InvalidOperationException(parser.Status());
            }
            return parser.Template;
        }

        private OPERATIONAL_TEMPLATE Build(TEMPLATE template, CultureInfo culture, bool checkIntegrity)
        {
            if (checkIntegrity)
            {
                CheckIntegrity(template);
            }
            OperationalTemplateSettings settings = new OperationalTemplateSettings(culture);

            C_ARCHETYPE_ROOT definition = ArchetypeRoot(template.definition.archetype_id, settings);
            if (definition.occurrences == null)
            {
                definition.occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
            }
            TemplateConstraintsDictionary pathConstraints = new TemplateConstraintsDictionary();
            AddConstraints(pathConstraints, template.definition, "/", settings);

            OPERATIONAL_TEMPLATE operationalTemplate = new OPERATIONAL_TEMPLATE();
            operationalTemplate.template_id = new OpenEhr.V1.Its.Xml.AM.TEMPLATE_ID { value = template.id };
            operationalTemplate.concept = template.name;
            CodeDefinitionSet codeSet = settings.CodeSetForCulture(archetypeObjectCache.Get(definition.archetype_id.value));
            operationalTemplate.language = new CODE_PHRASE
            {
                terminology_id = new TERMINOLOGY_ID { value = Constants.LANGUAGE_CODESET_TERMINOLOGY },
                code_string = codeSet != null ? codeSet.language : culture.TwoLetterISOLanguageName
            };
            if (template.description != null)
            {
                operationalTemplate.description = OperationalTemplateUtilities.CopyDescription(template.description, operationalTemplate.language);
            }
            operationalTemplate.definition = definition;

            C_ObjectVisitor.Accept(definition, "/", "/", null, null, pathConstraints, this, settings);
            return operationalTemplate;
        }

        /// <summary>
        /// Each archetype the template records a digest of must be in the cache with that digest.
        /// </summary>
        private void CheckIntegrity(TEMPLATE template)
        {
            if (template.integrity_checks == null || template.integrity_checks.Length == 0)
            {
                throw new IntegrityFailException(IntegrityFailType.DIGEST_MISSING);
            }
            foreach (ObjectIntegrity check in template.integrity_checks)
            {
                ArchetypeIntegrity archetypeCheck = check as ArchetypeIntegrity;
                if (archetypeCheck == null)
                {
                    continue;
                }
                string digest = archetypeObjectCache.GetDigest(archetypeCheck.archetype_id);
                if (digest == null)
                {
                    throw new IntegrityFailException(IntegrityFailType.ARCHETYPE_MISSING, archetypeCheck.archetype_id);
                }
                if (archetypeCheck.digest == null || archetypeCheck.digest.Value != digest)
                {
                    throw new IntegrityFailException(IntegrityFailType.ARCHETYPE_MISMATCH, archetypeCheck.archetype_id);
                }
            }
        }

        /// <summary>
        /// The archetype's definition as the root of an operational template part, carrying its
        /// term definitions in the culture's language.
        /// </summary>
        private C_ARCHETYPE_ROOT ArchetypeRoot(string archetypeId, OperationalTemplateSettings settings)
        {
            ARCHETYPE archetype = archetypeObjectCache.Get(archetypeId);
            C_ARCHETYPE_ROOT root = new C_ARCHETYPE_ROOT();
            root.rm_type_name = archetype.definition.rm_type_name;
            root.node_id = archetype.definition.node_id;
            root.occurrences = archetype.definition.occurrences;
            root.attributes = archetype.definition.attributes ?? new C_ATTRIBUTE[0];
            root.archetype_id = new OpenEhr.V1.Its.Xml.AM.ARCHETYPE_ID { value = archetypeId };
            CodeDefinitionSet codeSet = settings.CodeSetForCulture(archetype);
            root.term_definitions = codeSet != null && codeSet.items != null ? codeSet.items : new ARCHETYPE_TERM[0];
            return root;
        }

        /// <summary>
        /// Enters the rules of an archetyped template node, whose template path is rootPath, and
        /// of the archetypes and templates filling its slots. The n-th filler of a slot at
        /// "/content[at0003]" is at "/content[at0003]#000n" below rootPath.
        /// </summary>
        private void AddConstraints(TemplateConstraintsDictionary pathConstraints, archetyped node, string rootPath, OperationalTemplateSettings settings)
        {
            string prefix = rootPath == "/" ? "" : rootPath;
            List<statement> rules = new List<statement>(node.Rule ?? new statement[0]);
            COMPOSITION composition = node as COMPOSITION;
            if (composition != null && composition.Context != null && composition.Context.Rule != null)
            {
                // The composition's context holds rules of its own on the composition's paths.
                rules.AddRange(composition.Context.Rule);
            }
            foreach (statement rule in rules)
            {
                string path = string.IsNullOrEmpty(rule.path) || rule.path == "/" ? rootPath : prefix + rule.path;
                if (rule.cloneSpecified && rule.clone && !string.IsNullOrEmpty(rule.name))
                {
                    // The node is copied once for each clone; the copy's own constraints are
                    // under its name.
                    Item(pathConstraints, path).CloneList.Add(rule.name);
                    path = path.Insert(path.Length - 1, " and name/value='" + rule.name + "'");
                }
                TemplateConstraintsDictionaryItem item = Item(pathConstraints, path);
                if (!string.IsNullOrEmpty(rule.name))
                {
                    item.Name = rule.name;
                }
                item.Minimum = rule.min ?? item.Minimum;
                item.Maximum = rule.max ?? item.Maximum;
                item.DefaultValue = rule.@default ?? item.DefaultValue;
                foreach (XmlNode constraint in RuleConstraints(rule))
                {
                    item.RuleConstraintList.Add(constraint);
                }
            }

            Dictionary<string, int> fillsBySlot = new Dictionary<string, int>();
            foreach (archetyped child in ChildNodes(node))
            {
                int index;
                fillsBySlot.TryGetValue(child.path, out index);
                fillsBySlot[child.path] = index + 1;
                string childPath = prefix + child.path + "#" + index.ToString("0000");

                TemplateConstraintsDictionaryItem item = Item(pathConstraints, childPath);
                if (!string.IsNullOrEmpty(child.name))
                {
                    item.Name = child.name;
                }
                item.Minimum = (string)ValueOf(child, "min") ?? item.Minimum;
                item.Maximum = (string)ValueOf(child, "max") ?? item.Maximum;
                if (!string.IsNullOrEmpty(child.template_id))
                {
                    C_ARCHETYPE_ROOT templateRoot = embeddedTemplates(child.template_id).definition;
                    templateRoot.template_id = new OpenEhr.V1.Its.Xml.AM.TEMPLATE_ID { value = child.template_id };
                    item.TemplateRoot = templateRoot;
                }
                else
                {
                    item.ArchetypeRoot = ArchetypeRoot(child.archetype_id, settings);
                    AddConstraints(pathConstraints, child, childPath, settings);
                }
            }
        }

        private static TemplateConstraintsDictionaryItem Item(TemplateConstraintsDictionary pathConstraints, string path)
        {
            TemplateConstraintsDictionaryItem item;
            if (!pathConstraints.TryGetValue(path, out item))
            {
                item = new TemplateConstraintsDictionaryItem();
                pathConstraints.Add(path, item);
            }
            return item;
        }

        private static readonly XmlSerializer ruleSerializer =
            new XmlSerializer(typeof(statement), new XmlRootAttribute("Rule") { Namespace = Constants.TEMPLATE_SCHEMA_NAMESPACE });

        /// <summary>
        /// The rule's constraint elements (constraint, nameConstraint, nullFlavourConstraint,
        /// eventConstraint ...) as XML, the form the visitors read them in.
        /// </summary>
        private static List<XmlNode> RuleConstraints(statement rule)
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", Constants.TEMPLATE_SCHEMA_NAMESPACE);
            namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
            XmlDocument document = new XmlDocument();
            using (StringWriter text = new StringWriter(CultureInfo.InvariantCulture))
            {
                ruleSerializer.Serialize(text, rule, namespaces);
                document.LoadXml(text.ToString());
            }
            List<XmlNode> constraints = new List<XmlNode>();
            foreach (XmlNode child in document.DocumentElement.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    constraints.Add(child);
                }
            }
            return constraints;
        }

        /// <summary>
        /// The archetyped template nodes below this one (composition content, section and entry
        /// items, cluster items, the other context and items of the event context ...), found by
        /// their types.
        /// </summary>
        private static IEnumerable<archetyped> ChildNodes(object node)
        {
            foreach (PropertyInfo property in node.GetType().GetProperties())
            {
                if (typeof(archetyped).IsAssignableFrom(property.PropertyType))
                {
                    archetyped child = (archetyped)property.GetValue(node, null);
                    if (child != null)
                    {
                        yield return child;
                    }
                }
                else if (property.PropertyType == typeof(EVENT_CONTEXT))
                {
                    object context = property.GetValue(node, null);
                    if (context != null)
                    {
                        foreach (archetyped child in ChildNodes(context))
                        {
                            yield return child;
                        }
                    }
                }
                else if (property.PropertyType.IsArray && typeof(archetyped).IsAssignableFrom(property.PropertyType.GetElementType()))
                {
                    Array children = (Array)property.GetValue(node, null);
                    if (children != null)
                    {
                        foreach (archetyped child in children)
                        {
                            yield return child;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// min and max stand on the kinds of template node that have occurrences.
        /// </summary>
        private static object ValueOf(archetyped node, string propertyName)
        {
            PropertyInfo property = node.GetType().GetProperty(propertyName);
            return property == null ? null : property.GetValue(node, null);
        }
    }
}
