using System;
using System.Collections;
using System.Collections.Generic;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.OperationalTemplate;
using TalroTor.OpenEhrV1.Support.Terminology;
using TalroTor.OpenEhrV1.Validation.Configuration;

namespace TalroTor.OpenEhrV1.Validation
{
    /// <summary>
    /// Checks an RM object against the operational template of its archetypes: every node must be
    /// of the RM type and archetype node its constraint allows, at a place where the template has
    /// one; and every code of the openEHR terminology must be one the terminology holds.
    /// </summary>
    public class ArchetypeModelValidator
    {
        private const string openEhrTerminologyId = "openehr";
        private const string terminologyLanguage = "en";

        private readonly ITerminologyService terminologyService;
        private readonly OptValidationScheme validationScheme;

        public ArchetypeModelValidator(ITerminologyService terminologyService, OptValidationScheme validationScheme)
        {
            Check.Require(validationScheme != null, "validationScheme must not be null");
            this.terminologyService = terminologyService;
            this.validationScheme = validationScheme;
        }

        /// <summary>
        /// A validator with the configured scheme that does not look codes up.
        /// </summary>
        public ArchetypeModelValidator(IConfigurationSource configSource)
            : this(null, OptValidationScheme.Create(configSource))
        {
        }

        public ValidationMode OptValidation
        {
            get { return validationScheme.Mode; }
        }

        /// <summary>
        /// Validates data against the template opt. Without a template repository (optAvailable
        /// false), or when the data names no template, the data is accepted unchecked; a template
        /// the data names but the repository lacks fails. The message says what was found.
        /// </summary>
        public bool Validate(object data, bool optAvailable, OperationalTemplate.OperationalTemplate opt, ref string validationMessage)
        {
            Check.Require(data != null, "data must not be null");

            string rmTypeName = OpenEhrFactory.GetRmTypeName(data);
            if (!optAvailable)
            {
                validationMessage = string.Format("No operational template repository, {0} not validated", rmTypeName);
                return true;
            }
            if (opt == null)
            {
                Locatable locatable = data as Locatable;
                if (locatable == null || locatable.ArchetypeDetails == null || locatable.ArchetypeDetails.TemplateId == null)
                {
                    validationMessage = string.Format("{0} names no operational template, not validated", rmTypeName);
                    return true;
                }
                validationMessage = string.Format("Operational template '{0}' of {1} not found", locatable.ArchetypeDetails.TemplateId.Value, rmTypeName);
                return false;
            }
            string invalidity = Invalidity(data, opt.Definition, "", terminologyService);
            validationMessage = invalidity ?? string.Format("{0} is valid against template '{1}'", rmTypeName, opt.TemplateId.Value);
            return invalidity == null;
        }

        /// <summary>
        /// Why data breaks the constraint, at which path; null when it does not.
        /// </summary>
        internal static string Invalidity(object data, CObject constraint, string path, ITerminologyService terminologyService)
        {
            CComplexObject complex = constraint as CComplexObject;
            if (complex == null)
                return null;

            Type constrainedType = XmlSerializer.RmClass(RmTypeName(complex.RmTypeName));
            if (constrainedType != null && !IsOf(constrainedType, data))
                return string.Format("{0}: {1} where the template has {2}", PathText(path), OpenEhrFactory.GetRmTypeName(data), complex.RmTypeName);

            Locatable locatable = data as Locatable;
            string nodeId = complex.NodeId;
            if (locatable != null && !string.IsNullOrEmpty(nodeId) && locatable.ArchetypeNodeId != nodeId)
                return string.Format("{0}: node {1} where the template has {2}", PathText(path), locatable.ArchetypeNodeId, nodeId);

            string codeInvalidity = CodeInvalidity(data as DvCodedText, path, terminologyService);
            if (codeInvalidity != null)
                return codeInvalidity;

            if (complex.Attributes == null)
                return null;
            foreach (CAttribute attribute in complex.Attributes)
            {
                List<CObject> children = new List<CObject>();
                if (attribute.Children != null)
                    foreach (CObject child in attribute.Children)
                        if (child is CComplexObject)
                            children.Add(child);
                if (children.Count == 0)
                    continue;
                foreach (object item in Items(RmType.AttributeValue(data, attribute.RmAttributeName)))
                {
                    string itemPath = path + "/" + attribute.RmAttributeName;
                    CObject match = Match(item, children);
                    if (match == null)
                        return string.Format("{0}: {1} is not allowed by the template", PathText(itemPath), Describe(item));
                    Locatable itemLocatable = item as Locatable;
                    if (itemLocatable != null)
                        itemPath += "[" + itemLocatable.ArchetypeNodeId + "]";
                    string invalidity = Invalidity(item, match, itemPath, terminologyService);
                    if (invalidity != null)
                        return invalidity;
                }
            }
            return null;
        }

        /// <summary>
        /// The constraint an item of an attribute answers to: for an archetyped node, the one of its
        /// node id; for any other, the one of its RM type.
        /// </summary>
        private static CObject Match(object item, List<CObject> children)
        {
            Locatable locatable = item as Locatable;
            foreach (CObject child in children)
            {
                if (locatable != null && !string.IsNullOrEmpty(child.NodeId))
                {
                    if (child.NodeId == locatable.ArchetypeNodeId)
                        return child;
                }
                else
                {
                    Type type = XmlSerializer.RmClass(RmTypeName(child.RmTypeName));
                    if (type == null || IsOf(type, item))
                        return child;
                }
            }
            return null;
        }

        private static string CodeInvalidity(DvCodedText codedText, string path, ITerminologyService terminologyService)
        {
            if (codedText == null || terminologyService == null || codedText.DefiningCode == null
                || codedText.DefiningCode.TerminologyId == null || codedText.DefiningCode.TerminologyId.Value != openEhrTerminologyId)
                return null;
            try
            {
                terminologyService.Terminology(openEhrTerminologyId).RubricForCode(codedText.DefiningCode.CodeString, terminologyLanguage);
                return null;
            }
            catch (PreconditionException)
            {
                return string.Format("{0}: code {1} is not in the openEHR terminology", PathText(path), codedText.DefiningCode.CodeString);
            }
        }

        /// <summary>
        /// Whether the object is of the RM class; an object of a generic class is of the class's
        /// definition (HISTORY&lt;ITEM_TREE&gt; is a HISTORY).
        /// </summary>
        private static bool IsOf(Type rmClass, object obj)
        {
            if (!rmClass.IsGenericTypeDefinition)
                return rmClass.IsInstanceOfType(obj);
            for (Type type = obj.GetType(); type != null; type = type.BaseType)
                if (type.IsGenericType && type.GetGenericTypeDefinition() == rmClass)
                    return true;
            return false;
        }

        private static IEnumerable Items(object value)
        {
            if (value == null)
                return new object[0];
            if (value is IEnumerable && !(value is string))
                return (IEnumerable)value;
            return new object[] { value };
        }

        /// <summary>
        /// The RM type name without generic parameters (DV_INTERVAL&lt;DV_COUNT&gt; gives DV_INTERVAL).
        /// </summary>
        private static string RmTypeName(string constrainedTypeName)
        {
            int angle = constrainedTypeName.IndexOf('<');
            return angle < 0 ? constrainedTypeName : constrainedTypeName.Substring(0, angle);
        }

        private static string Describe(object item)
        {
            Locatable locatable = item as Locatable;
            string rmTypeName = OpenEhrFactory.GetRmTypeName(item);
            return locatable == null ? rmTypeName : rmTypeName + " " + locatable.ArchetypeNodeId;
        }

        private static string PathText(string path)
        {
            return path.Length == 0 ? "/" : path;
        }
    }
}
