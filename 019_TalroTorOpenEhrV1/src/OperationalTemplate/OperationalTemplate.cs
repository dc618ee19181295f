using System.Xml;
using DesignByContract;
using TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.OperationalTemplate
{
    /// <summary>
    /// openEHR OPERATIONAL_TEMPLATE: a template with its archetypes flattened into one constraint
    /// tree, as read from an operational template (.opt) XML file.
    /// </summary>
    public class OperationalTemplate
    {
        private const string xsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";

        private readonly TemplateId templateId;
        private readonly CArchetypeRoot definition;

        private OperationalTemplate(TemplateId templateId, CArchetypeRoot definition)
        {
            this.templateId = templateId;
            this.definition = definition;
        }

        public TemplateId TemplateId
        {
            get { return templateId; }
        }

        /// <summary>
        /// The root archetype's constraint, with the archetypes of the template below it.
        /// </summary>
        public CArchetypeRoot Definition
        {
            get { return definition; }
        }

        /// <summary>
        /// Reads the "template" element the reader is on. The complex objects and archetype roots
        /// become the constraint tree; domain type constraints (C_CODE_PHRASE, C_DV_QUANTITY …)
        /// and internal references constrain their RM type and node only; primitive constraints
        /// and unfilled archetype slots are left out.
        /// </summary>
        public static OperationalTemplate Read(XmlReader reader)
        {
            Check.Require(reader != null, "reader must not be null");

            XmlDocument document = new XmlDocument();
            document.Load(reader);
            XmlElement template = document.DocumentElement;
            XmlElement templateId = Child(template, "template_id");
            XmlElement definition = Child(template, "definition");
            Check.Require(templateId != null && definition != null, "an operational template must have a template_id and a definition");

            return new OperationalTemplate(new TemplateId(Text(Child(templateId, "value"))),
                (CArchetypeRoot)ReadObject(definition, "C_ARCHETYPE_ROOT"));
        }

        private static CObject ReadObject(XmlElement element, string typeName)
        {
            CComplexObject result;
            switch (typeName)
            {
                case "C_ARCHETYPE_ROOT":
                    CArchetypeRoot root = new CArchetypeRoot();
                    root.ArchetypeId = new ArchetypeId(Text(Child(Child(element, "archetype_id"), "value")));
                    result = root;
                    break;
                case "C_PRIMITIVE_OBJECT":
                case "ARCHETYPE_SLOT":
                case "CONSTRAINT_REF":
                    return null;
                default:
                    result = new CComplexObject();
                    break;
            }
            result.RmTypeName = Text(Child(element, "rm_type_name"));
            // Nodes of an archetype root have the archetype id as their archetype node id, so the
            // root is addressed by it.
            CArchetypeRoot archetypeRoot = result as CArchetypeRoot;
            result.NodeId = archetypeRoot != null ? archetypeRoot.ArchetypeId.Value : Text(Child(element, "node_id"));
            if (typeName != "C_ARCHETYPE_ROOT" && typeName != "C_COMPLEX_OBJECT")
                return result;

            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement attributeElement = node as XmlElement;
                if (attributeElement == null || attributeElement.LocalName != "attributes")
                    continue;
                CAttribute attribute = new CAttribute();
                attribute.RmAttributeName = Text(Child(attributeElement, "rm_attribute_name"));
                attribute.Children = new Support.Assumed.List<CObject>();
                foreach (XmlNode childNode in attributeElement.ChildNodes)
                {
                    XmlElement childElement = childNode as XmlElement;
                    if (childElement == null || childElement.LocalName != "children")
                        continue;
                    CObject child = ReadObject(childElement, XsiType(childElement));
                    if (child != null)
                        attribute.Children.Add(child);
                }
                if (result.Attributes == null)
                    result.Attributes = new Support.Assumed.List<CAttribute>();
                result.Attributes.Add(attribute);
            }
            return result;
        }

        private static string XsiType(XmlElement element)
        {
            string type = element.GetAttribute("type", xsiNamespace);
            int colon = type.IndexOf(':');
            return colon < 0 ? type : type.Substring(colon + 1);
        }

        private static XmlElement Child(XmlElement element, string localName)
        {
            if (element == null)
                return null;
            foreach (XmlNode node in element.ChildNodes)
                if (node is XmlElement && node.LocalName == localName)
                    return (XmlElement)node;
            return null;
        }

        private static string Text(XmlElement element)
        {
            return element == null ? null : element.InnerText.Trim();
        }
    }
}
