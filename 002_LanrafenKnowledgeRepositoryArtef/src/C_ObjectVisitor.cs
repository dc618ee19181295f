/*
 * Visits one archetype constraint object while an operational template is built. It extends the
 * template and archetype paths with the node id and, where the template matches, with a name
 * predicate. It then applies the matched template constraint item's rule, name and occurrences
 * constraints to the node. For complex objects it also fixes DV_MULTIMEDIA media types, binds text
 * constraints, creates attributes the template constrains but the archetype lacks, and narrows
 * ELEMENT.value to the template's data types. It then hands the node's attributes on to
 * C_AttributeVisitor, or the whole root to C_ArchetypeRootVisitor, and afterwards parses any
 * default value. State is shared through the TemplateConstraintsDictionary, whose items are
 * changed in place, and through the attribute visitor's children list, into which clones of
 * repeating nodes are inserted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using DesignByContract;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// 1.	If template path exists in Template Constraint Dictionary, apply templated constraints
    ///      Constrain node by
    ///            a.	node id
    ///            b.	named node
    ///            c.	attribute
    /// 2.	Otherwise resolve to an archetype node constraint, name must match the path constraint
    /// </summary>
    public class C_ObjectVisitor
    {
        /// <summary>
        /// Static entry point for visiting one constraint object. Slots and internal references
        /// must be handled before this is called. All the work happens in the private constructor,
        /// so calling Accept visits the node and its whole subtree.
        /// </summary>
        public static void Accept(C_OBJECT c_object, string templatePath, string archetypePath,
          C_ArchetypeRootVisitor archetypeRootVisitor, C_AttributeVisitor attributeVisitor, TemplateConstraintsDictionary pathConstraints, OperationalTemplateBuilder builder, OperationalTemplateSettings settings)
        {
            Check.Require(c_object != null, "Cannot visit. C_OBJECT is null.");
            // Slots go to their own visitor, and internal references must already be expanded, so
            // only concrete or root objects reach the path logic below.
            Check.Require(!(c_object is ARCHETYPE_SLOT), "ARCHETYPE_SLOT not expected. Call ArchetypeSlotVisitor instead.");
            Check.Require(!(c_object is ARCHETYPE_INTERNAL_REF), "ARCHETYPE_INTERNAL_REF not expected. All ARCHETYPE_INTERNAL_REFs should have been expanded before visiting.");

            // The new instance is not kept; constructing it performs the entire visit as a side
            // effect.
            new C_ObjectVisitor(c_object, templatePath, archetypePath, archetypeRootVisitor, attributeVisitor, pathConstraints, builder, settings);
        }

        /// <summary>
        /// Runs four phases in a fixed order. Phase 1 builds the unique paths and finds the
        /// template item. Phase 2 adjusts data types and applies the item. Phase 3 creates missing
        /// attributes, narrows value types and visits the children. Phase 4 parses the default
        /// value once the children have been visited.
        /// </summary>
        private C_ObjectVisitor(C_OBJECT c_object, string templatePath, string archetypePath,
          C_ArchetypeRootVisitor archetypeRootVisitor, C_AttributeVisitor attributeVisitor, TemplateConstraintsDictionary pathConstraints, OperationalTemplateBuilder builder, OperationalTemplateSettings settings)
        {
            // Set when SetUniqueTemplatePath has already written a name constraint, so
            // ApplyTemplatedConstraints does not write the item's Name over it a second time.
            bool nameConstraintApplied = false;
            string uniqueTemplatePath = templatePath;
            string uniqueArchetypePath = archetypePath;
            // Stays null when no dictionary key matches this node; every later phase checks it
            // before using template constraints.
            TemplateConstraintsDictionaryItem templateConstraintsObj = null;

            //
            // PHASE 1: Standard path decoration for complex objects
            //

            C_ARCHETYPE_ROOT c_archetype_root = c_object as C_ARCHETYPE_ROOT;
            // An archetype root keeps its incoming paths unchanged, and its item is looked up at
            // the plain template path only; no name predicate is tried.
            if (c_archetype_root != null)
            {
                if (pathConstraints.ContainsKey(uniqueTemplatePath))
                {
                    templateConstraintsObj = pathConstraints[uniqueTemplatePath];
                }
                //* Note: C_ARCHETYPE_ROOT has no rm_type_name, so still check for matching templates at path
                //* if no node id.
            }
            else if (!string.IsNullOrEmpty(c_object.node_id))
            {
                // Both paths get the same node id predicate. For example "/data/items" with node
                // id "at0004" becomes "/data/items[at0004]", so later the template path differs
                // from the archetype path only by name predicates.
                uniqueArchetypePath = uniqueArchetypePath + "[" + c_object.node_id + "]";
                uniqueTemplatePath = uniqueTemplatePath + "[" + c_object.node_id + "]";

                //* Note: Sets constraints by reference, does not do a clone. Construction of dictionary should ensure clone in the first instance if node repeats.
                nameConstraintApplied = SetUniqueTemplatePath(c_object, archetypeRootVisitor,
                  attributeVisitor, pathConstraints, ref uniqueTemplatePath, ref templateConstraintsObj, builder, settings);
            }

            // Non-complex objects stop here. Any template item matched for them is not applied,
            // because rule, name and occurrences handling below needs a complex object.
            C_COMPLEX_OBJECT templateNodeComplexObj = c_object as C_COMPLEX_OBJECT;
            if (templateNodeComplexObj == null)
            {
                // * no children needs visiting.
                return;
            }

            //
            // PHASE 2: Seeking data types and constraining where required to match decoration
            //
            // * we use UID of use terminology as per spec & some old examples of templates use media-type of MIME type.
            if (templateNodeComplexObj.rm_type_name == "DV_MULTIMEDIA")
            {
                // * Go to media_type attribute. Should only be one code phrase coded here.
                C_ATTRIBUTE mediaType = OperationalTemplateUtilities.EnsureSingleAttribute(templateNodeComplexObj, "media_type", true);
                // Takes the CODE_PHRASE child of the media_type attribute; its codes are rewritten
                // in place below.
                C_CODE_PHRASE codePhrase = OperationalTemplateUtilities.ChildWithRmTypeAndName<C_CODE_PHRASE>(new List<C_OBJECT>(mediaType.children), "CODE_PHRASE");
                
                //* Fix terminology to IANA UID
                codePhrase.terminology_id.value = "IANA_media-types";
                
                //* Get rubric on list contents
                if (codePhrase.code_list != null)
                {
                    // Every code must parse as an integer. The parsed number is used only for this
                    // check; the original code string is what gets looked up and replaced by its
                    // English rubric from the builder's configuration source.
                    for (int i = 0; i < codePhrase.code_list.Length; i++)
                    {
                        int arcCode;
                        if (Int32.TryParse(codePhrase.code_list[i], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out arcCode))
                        {
                            codePhrase.code_list[i] = OperationalTemplateUtilities.GetRubricForConcept(codePhrase.code_list[i], "en", builder.ConfigurationSource);
                        }
                        else
                        {
                            // A single non-integer code aborts the whole visit, so media type
                            // codes must reach this point in numeric form.
                            throw new Exception("Media type code invalid. " +
                                String.Format("Could not convert '{0}' into type {1}.", codePhrase.code_list[i], "INTEGER"));
                        }
                    }
                }
            }
            else if (templateNodeComplexObj.rm_type_name == "DV_CODED_TEXT" || templateNodeComplexObj.rm_type_name == "DV_TEXT")
            {
                // Both DV_TEXT and DV_CODED_TEXT nodes go through the text applicator, which
                // resolves their constraint binding against the current archetype root before the
                // template item is applied.
                TextConstraintApplicator textConstraint = TsConstraintApplicator.ForConstraintType("textConstraint") as TextConstraintApplicator;
                textConstraint.ResolveConstraintBinding(templateNodeComplexObj, archetypeRootVisitor, builder.Disable1279);
            }
            // With a matched item, its rules, name and occurrences are applied. Without one, the
            // archetype node must already carry occurrences of its own, or the build stops.
            if (templateConstraintsObj != null)
            {
                ApplyTemplatedConstraints(templateNodeComplexObj, templateConstraintsObj, attributeVisitor,
                  nameConstraintApplied, archetypeRootVisitor, builder);

                // The `is string` test is false for null. After a templated name is applied, the
                // path gains a name predicate only if some dictionary key begins with that named
                // path, so that children are looked up under the name the template uses.
                if (templateConstraintsObj.Name is string && templateConstraintsObj.Name.Length > 0)
                {
                    // Inserts the predicate before the final character of the path. For example
                    // "/content[at0001]" with Name "Vitals" becomes "/content[at0001 and
                    // name/value='Vitals']".
                    string newTemplatePath = uniqueTemplatePath.Insert(uniqueTemplatePath.Length - 1, " and name/value='" + templateConstraintsObj.Name + "'");
                    foreach (string path in pathConstraints.Keys)
                    {
                        if (path.StartsWith(newTemplatePath))
                        {
                            uniqueTemplatePath = newTemplatePath;
                            break;
                        }
                    }
                }
            }
            else if (templateNodeComplexObj.occurrences == null)
            {
                // Occurrences are needed later, for example when the clone and name logic expects
                // a complete node, so a null here is treated as invalid input.
                throw new System.InvalidOperationException(string.Format("Expected occurrences to not be null at unique template path '{0}'", uniqueTemplatePath));
            }

            //
            // PHASE 3: Anything below here is simply business logic for marking up attributes
            //

            // * We assert that constraints for the [path] and [path and attribute]
            // * paths that don't exist require building. Remainder of code & visiting is not constrained
            // * by the TemplateConstraintDictionary.

            List<string> buildableAttributePaths = pathConstraints.GetAttributeListForPath(uniqueTemplatePath);
            // The dictionary lists the attribute names it holds constraints for below this path.
            // The helper requires a non-empty list, so it is called only when at least one name is
            // present.
            if (buildableAttributePaths.Count > 0)
            {
                EnsureConstrainedAttributesExist(uniqueTemplatePath, templateNodeComplexObj, buildableAttributePaths, templateConstraintsObj);
            }

            // * get back to value attribute and ensure it has one of x data types.
            // * if its mapped to multiple (makes CSV data type maintenance easier),
            // * this means that if you don't map the datatype, you could end up with the schema's constraint.
            // * Example: DV_ORDINAL not constraining value node to DV_ORDINAL
            if (templateNodeComplexObj.rm_type_name == "ELEMENT" && templateConstraintsObj != null)
            {
                // Only ELEMENT nodes with a matched item have their value attribute narrowed,
                // because EnsureDataTypes reads that item's rule list.
                EnsureDataTypes(templateNodeComplexObj, templateConstraintsObj, archetypeRootVisitor, builder);
            }

            if (templateNodeComplexObj.attributes == null || templateNodeComplexObj.attributes.Length < 1)
            {
                // Returning here also skips the default-value step of phase 4, so a node without
                // attributes never gets DefaultValueObj set.
                return;
            }

            // For an archetype root the root visitor takes over the children. A path of "/" is
            // passed as an empty prefix so that the root visitor does not build paths on top of a
            // lone slash.
            if (c_archetype_root is object)
            {
                string parentTemplatePath = uniqueTemplatePath == "/" ? "" : uniqueTemplatePath;
                C_ArchetypeRootVisitor.Accept(c_archetype_root, parentTemplatePath, uniqueArchetypePath, pathConstraints, builder, settings);
            }
            else
            {
                // Each attribute is visited with the unique paths built above, so descendant
                // lookups include any name predicates added for this node.
                for (int i = 0; i < templateNodeComplexObj.attributes.Length; i++)
                {
                    C_AttributeVisitor.Accept(templateNodeComplexObj.attributes[i], archetypeRootVisitor, uniqueTemplatePath,
                      uniqueArchetypePath, pathConstraints, builder, settings);
                }
            }

            //
            //PHASE 4: Constrain tree nodes after visiting 
            //
            if(templateConstraintsObj != null && !string.IsNullOrEmpty(templateConstraintsObj.DefaultValue))
            {
                // Collects the DV_ types under ELEMENT.value after the children have been visited,
                // so the list reflects EnsureDataTypes and any changes made during the visit.
                var dataTypes = new List<string>();
                C_ATTRIBUTE valueAttr = OperationalTemplateUtilities.AttributeNamed(templateNodeComplexObj, "value");
                if (valueAttr != null && valueAttr.children != null)
                {
                    foreach (var child in valueAttr.children)
                    {
                        if (child.rm_type_name.StartsWith("DV_")) dataTypes.Add(child.rm_type_name);

                    }

                }
                // A default value needs exactly one data type to parse into. For example, a value
                // attribute holding both DV_TEXT and DV_CODED_TEXT gives a count of 2 and throws,
                // and so does a count of 0.
                if(dataTypes.Count != 1)
                {
                    throw new Exception("Default value cannot be applied to any or multiple data type");
                }

                // The parsed value is stored back on the shared dictionary item rather than on the
                // archetype node.
                DATA_VALUE defaultValueObj = DefaultValueParser.ParseDefaultInto(templateConstraintsObj.DefaultValue, dataTypes[0]);
                templateConstraintsObj.DefaultValueObj = defaultValueObj;
            }
        }

        /// <summary>
        /// Narrows ELEMENT.value to the data types the template names. The first rule called
        /// "constraint" or "datavalueconstraint" decides. A plain xsi:type prunes the existing
        /// children to one. "multipleConstraint" rebuilds the children from its includedTypes and
        /// then applies each per-type value constraint.
        /// </summary>
        private void EnsureDataTypes(C_COMPLEX_OBJECT templateNode, TemplateConstraintsDictionaryItem elementConstraint,
            C_ArchetypeRootVisitor archetypeRootVisitor, OperationalTemplateBuilder builder)
        {
            /* This code creates a value attribute that is
            * constrained to one or more data types, based on the built-in
            * data types specified in the SAM CSV 
            * maintenance file
            */
            
            Check.Require(templateNode != null);
            Check.Require(elementConstraint != null);

            // * get value constraint for element
            XmlNode elementConstraintRule = null;
            // Names are compared without regard to case, and the first matching rule wins; any
            // later matching rules are ignored.
            foreach (XmlNode constraint in elementConstraint.RuleConstraintList)
            {
                if (constraint.Name.Equals("constraint", StringComparison.InvariantCultureIgnoreCase) || constraint.Name.Equals("datavalueconstraint", StringComparison.InvariantCultureIgnoreCase))
                {
                    elementConstraintRule = constraint;
                    break;
                }
            }
            // Without a matching rule or an xsi:type on it there is nothing to narrow to, so the
            // value attribute is left as the archetype defines it.
            if (elementConstraintRule == null || elementConstraintRule.Attributes == null || elementConstraintRule.Attributes["xsi:type"] == null)
            {
                return;
            }

            C_SINGLE_ATTRIBUTE valAttribute = OperationalTemplateUtilities.EnsureSingleAttribute (templateNode, "value", false) as C_SINGLE_ATTRIBUTE;
            
            // Any xsi:type other than multipleConstraint, such as "quantityConstraint", is treated
            // as naming one data type, and the value children are pruned to that type.
            if (elementConstraintRule.Attributes["xsi:type"].Value.Equals("multipleConstraint", StringComparison.InvariantCultureIgnoreCase) == false)
            {
                ConstrainToSingleDataType(valAttribute, elementConstraintRule.Attributes["xsi:type"].Value);

                return;
            }

            List<string> includedTypes = null;

            // A multipleConstraint with no child nodes changes nothing, because all of the work
            // below is inside this block.
            if (elementConstraintRule.ChildNodes != null && elementConstraintRule.ChildNodes.Count > 0)
            {
                // * IncludedTypes nodes indicate we should allow node to have a certain data type.
                includedTypes = new List<string>();
                foreach (XmlNode innerNode in elementConstraintRule.ChildNodes)
                {
                    if (innerNode.LocalName.Equals("includedtypes", StringComparison.InvariantCultureIgnoreCase))
                    {
                        includedTypes.Add(innerNode.InnerText);
                    }
                }

                // Without any includedtypes entries, the value attribute keeps its archetype
                // children.
                if (includedTypes.Count < 1)
                {
                    return;
                }

                // * ValueTypeConstraints indicates data value constraints for derived types of DataValue 
                // * where our SAM maintenance file doesn't specify an root primitive data value constraint.

                Dictionary<string, XmlNode> constraintsByValueType = new Dictionary<string, XmlNode>();
                foreach (XmlNode innerNode in elementConstraintRule.ChildNodes)
                {
                    if (innerNode.LocalName.Equals("valuetypeconstraints", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Per-type constraints are keyed by their valueType attribute. Two entries
                        // with the same valueType make Dictionary.Add throw an ArgumentException.
                        string valueTypeAttribute = innerNode.Attributes["valueType"].Value;
                        constraintsByValueType.Add(valueTypeAttribute, innerNode);
                    }
                }

                // * add type
                List<C_OBJECT> valueChildren = new List<C_OBJECT>();
                // With a single included type the new child is mandatory; with two or more, each
                // child is optional, so that any one of them may be used.
                bool isOnlyValueChild = includedTypes.Count < 2;
                foreach (string child in includedTypes)
                {
                    // Each SAM type name is first turned into an openEHR RM type name, for example
                    // "Quantity" becomes "DV_QUANTITY".
                    string childType = ConvertSamSchemaTypeNameToOpenEhr(child);
                    AddValueChildConstraint(valueChildren, childType, isOnlyValueChild);
                }

                // Replaces all of the archetype's value children with the list built from
                // includedTypes, so types the template does not include are dropped.
                valAttribute.children = valueChildren.ToArray();

                foreach (string child in constraintsByValueType.Keys)
                {
                    XmlNode constraint = constraintsByValueType[child];

                    // Each per-type constraint chooses its applicator by its own xsi:type. The
                    // valueType key only grouped the entries; it is not passed on to the
                    // applicator.
                    string constraintTypeDecl = constraint.Attributes["xsi:type"].Value;
                    TsConstraintApplicator constraintApplicator =
                        TsConstraintApplicator.ForConstraintType(constraintTypeDecl);

                    TextConstraintApplicator applicator = constraintApplicator as TextConstraintApplicator;
                    if (applicator != null)
                    {
                        // Text applicators also need the archetype root visitor and the builder's
                        // Disable1279 flag; other applicators only take the constraint and the
                        // ELEMENT node.
                        applicator.ApplyDataValueConstraint(constraint, templateNode, archetypeRootVisitor, builder.Disable1279);
                    }
                    else
                    {
                        constraintApplicator.ApplyDataValueConstraint(constraint, templateNode);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one value child of the given RM type to the list being built. A child already in
        /// the list with the same type is added again as the same object; otherwise a new
        /// constraint object is created with an empty node id and occurrences set by
        /// isOnlyValueChild.
        /// </summary>
        private void AddValueChildConstraint (List<C_OBJECT> valueChildren, string rmTypeName,
            bool isOnlyValueChild)
        {
            Check.Require(valueChildren != null);
            Check.Require(!string.IsNullOrEmpty(rmTypeName));

            // The search covers only the list being built, not the archetype's old children, so a
            // type listed twice in includedTypes appears twice as the same object.
            C_OBJECT cObjDvCodedText = OperationalTemplateUtilities.ChildWithRmTypeName(valueChildren, rmTypeName);
            if (cObjDvCodedText != null)
            {
                valueChildren.Add(cObjDvCodedText);
                return;
            }

            // DV_QUANTITY and DV_ORDINAL get their dedicated constraint classes; every other type
            // becomes a plain C_COMPLEX_OBJECT that carries only its type name.
            if (rmTypeName == "DV_QUANTITY")
            {
                cObjDvCodedText = new C_DV_QUANTITY();
            }
            else if (rmTypeName == "DV_ORDINAL")
            {
                cObjDvCodedText = new C_DV_ORDINAL();
            }
            else
            {
                cObjDvCodedText = new C_COMPLEX_OBJECT();
            }

            cObjDvCodedText.node_id = "";
            if (isOnlyValueChild)
            {
                cObjDvCodedText.occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
            }
            else
            {
                cObjDvCodedText.occurrences = OperationalTemplateUtilities.CreateOptionalNonRepeatingInterval();
            }
            cObjDvCodedText.rm_type_name = rmTypeName;

            valueChildren.Add(cObjDvCodedText);
        }

        /// <summary>
        /// Maps a SAM type name to an RM type name. The first space-separated token is upper-cased
        /// and given a "DV_" prefix if it lacks one. A second token is used only for intervals:
        /// "Interval (Quantity)" becomes "DV_INTERVAL&lt;DV_QUANTITY&gt;", and "dv_text" becomes
        /// "DV_TEXT". A blank input has no first token, and indexing it throws.
        /// </summary>
        private string ConvertSamSchemaTypeNameToOpenEhr(string childType)
        {
            string[] childTypes = childType.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string dvTypeName = childTypes[0].ToUpper();
            string parameterType = childTypes.Length > 1 ? childTypes[1] : null;
            string rmTypeName = null;
            if (dvTypeName.StartsWith("DV_"))
            {
                rmTypeName = dvTypeName;
                dvTypeName = dvTypeName.Substring(3);
            }
            else
            {
                rmTypeName = "DV_" + dvTypeName;
            }
            if (rmTypeName == "DV_INTERVAL" && !string.IsNullOrEmpty(parameterType))
            {
                // Parentheses are trimmed from the parameter, so both "(Quantity)" and "Quantity"
                // give "DV_QUANTITY"; any tokens after the second are ignored.
                string resultInterval = "DV_" + parameterType.Trim(new char[] { '(', ')' }).ToUpper();
                rmTypeName = string.Format("DV_INTERVAL<{0}>", resultInterval);
            }

            return rmTypeName;
        }

        /// <summary>
        /// Replaces the value children with the single child chosen for the constraint type. A null
        /// child list throws, because there is nothing to choose from.
        /// </summary>
        private void ConstrainToSingleDataType(C_SINGLE_ATTRIBUTE valAttribute, string constraintType)
        {
            // * remove known child types which are incomatible with annotation.
            if (valAttribute.children == null)
            {
                throw new Exception(string.Format("Expected to have child constraint list on ELEMENT.value for ELEMENT constrained to type '{0}'.", constraintType));
            }
            C_OBJECT childValueDataType = PruneMultipleDataValuesToSingle(constraintType, valAttribute.children);
            valAttribute.children = new C_OBJECT[1];
            valAttribute.children[0] = childValueDataType;
        }

        /// <summary>
        /// Picks the one value child that matches a template constraint type. Each known constraint
        /// type maps to one or more RM types, and an unknown type maps to none. The steps below try
        /// an exact single-type match, then a unique match among several types, then a preference
        /// for DV_CODED_TEXT or DV_DATE_TIME. Otherwise the method throws.
        /// </summary>
        private C_OBJECT PruneMultipleDataValuesToSingle(string constraintType, C_OBJECT[] attributeChildren)
        {
            Check.Require(attributeChildren != null);
            Check.Require(!string.IsNullOrEmpty(constraintType));

            List<string> knownTypes = new List<string>();

            switch (constraintType)
            {
                case "countConstraint":
                    knownTypes.Add("DV_COUNT");
                    break;
                case "dateConstraint":
                    knownTypes.Add("DV_DATE_TIME");
                    knownTypes.Add("DV_DATE");
                    knownTypes.Add("DV_TIME");
                    break;
                case "durationConstraint":
                    knownTypes.Add("DV_DURATION");
                    break;
                case "ordinalConstraint":
                    knownTypes.Add("DV_ORDINAL");
                    break;
                case "parsableConstraint":
                    knownTypes.Add("DV_PARSABLE");
                    break;
                case "quantityConstraint":
                    knownTypes.Add("DV_QUANTITY");
                    break;
                case "textConstraint":
                    knownTypes.Add("DV_TEXT");
                    knownTypes.Add("DV_CODED_TEXT");
                    break;
            }

            // Only matches if there is only one matching data type e.g. DV_QUANTITY
            if (knownTypes.Count < 2)
            {
                foreach (C_OBJECT child in attributeChildren)
                {
                    if (knownTypes.Contains(child.rm_type_name))
                    {
                        return child;
                    }
                }
            }

            // * If only one option is mapped in include types, we should apply constraint as schema allows
            // * to template-level.
            Dictionary<string, C_OBJECT> knownMatchingTypes = new Dictionary<string, C_OBJECT>();
            // Two children with the same RM type make Dictionary.Add throw an ArgumentException,
            // so each known type may appear only once here.
            foreach (C_OBJECT child in attributeChildren)
            {
                if (knownTypes.Contains(child.rm_type_name))
                {
                    knownMatchingTypes.Add(child.rm_type_name, child);
                }
            }
            // For example, a dateConstraint whose value holds only DV_DATE returns that child,
            // even though the mapping also lists DV_DATE_TIME and DV_TIME.
            if (knownMatchingTypes.Count == 1)
            {
                // * Get the only pair out
                Dictionary<string, C_OBJECT>.Enumerator knownMatchingTypesEnumerator = knownMatchingTypes.GetEnumerator();
                knownMatchingTypesEnumerator.MoveNext();
                return knownMatchingTypesEnumerator.Current.Value;
            }

            // * If coded_text is in options list, this is the obvious choice
            if (knownTypes.Contains("DV_CODED_TEXT"))
            {
                return knownMatchingTypes["DV_CODED_TEXT"];
            }

            // * in case we specified a constraint type which DV_QUALIFIED is restricted to.
            
            if (knownTypes.Contains("DV_DATE_TIME"))
            {
                return knownMatchingTypes["DV_DATE_TIME"];
            }

            throw new Exception (String.Format("Failed to find ELEMENT.value child constraint which matched templated value constraint for this ELEMENT: {0}. Template may be outdated or corrupt. Alternatively the constraint mechanism may not be supported.", constraintType));
        }

        /// <summary>
        /// Finds the template item for a node that has a node id, and adds name predicates to the
        /// path as needed. It first tries the node's own constrained name. Failing that, it looks
        /// at the unnamed path, cloning the node for repeats. It then tries the term text for nodes
        /// that allow multiples, and finally the path with all names removed. It returns whether a
        /// name constraint was effectively applied.
        /// </summary>
        private bool SetUniqueTemplatePath(C_OBJECT c_object,
          C_ArchetypeRootVisitor archetypeRootVisitor, C_AttributeVisitor attributeVisitor, TemplateConstraintsDictionary pathConstraints,
          ref string uniqueTemplatePath, ref TemplateConstraintsDictionaryItem templateConstraintsObj, OperationalTemplateBuilder builder, OperationalTemplateSettings settings)
        {
            //* Note: Sets constraints by reference, does not do a clone. Construction of dictionary should ensure clone in the first instance if node repeats.
            // * Generate a constraint for annotated object: probably leads to issues in derived template specialisation,
            // * but is less likely to lead to unmatched paths in specialised templates (less complex, less paths against
            // * this object to be considered).
            bool nameConstraintApplied = false;

            // The name comes from the node's own constraints, looked up through the current
            // archetype root's term definitions.
            string tsName = OperationalTemplateUtilities.GetConstrainedName(c_object, archetypeRootVisitor.TermDefs);
            if (!string.IsNullOrEmpty(tsName))
            {
                // For example, path "/items[at0002]" with name "Pulse" becomes "/items[at0002 and
                // name/value='Pulse']". An exact key match returns at once and skips the lookups
                // for multiples and for the path without names.
                string requiredPath = uniqueTemplatePath.Insert(uniqueTemplatePath.Length - 1, " and name/value='" + tsName + "'");
                if (pathConstraints.ContainsKey(requiredPath))
                {
                    templateConstraintsObj = pathConstraints[requiredPath];
                    uniqueTemplatePath = requiredPath;
                    return true;
                }
                // Without a key for the named path, the multiple-node and path-without-name
                // lookups below still look for the node's constraints.
            }
            else
            {
                // If our template path exists and the node has name constraint of its own...
                if (templateConstraintsObj == null && pathConstraints.ContainsKey(uniqueTemplatePath))
                {
                    templateConstraintsObj = pathConstraints[uniqueTemplatePath];

                    // * We may be repeating object:
                    // * In this case, we duplicate the node for each constraint which has no name. (The others are handled by adding name constraints)
                    // * Example: REPEATING SLOT that is single object is mapped, we should create enough single objects for repeat numbers.
                    if (templateConstraintsObj.CloneList.Count > 0)
                    {
                        int CurrentIndex = attributeVisitor.children.IndexOf(c_object) + 1;

                        while (templateConstraintsObj.CloneList.Count > 0)
                        {
                            attributeVisitor.children.Insert(CurrentIndex, (C_OBJECT) OperationalTemplateUtilities.CloneObject(c_object));
                            C_COMPLEX_OBJECT clonedObj = attributeVisitor.children[CurrentIndex] as C_COMPLEX_OBJECT;
                            ApplyNameConstraint(clonedObj, templateConstraintsObj.CloneList[0]);
                            // Removing each entry empties the shared list, so a later visit of the
                            // same path finds nothing left to clone.
                            templateConstraintsObj.CloneList.RemoveAt(0);
                            CurrentIndex++;
                        }

                        // When we visit the cloned nodes we will visit them till all nodes have unique path hereafter.

                        // Constraint found. Constrain the node.
                        string constrainedName = templateConstraintsObj.Name;
                        // The name for the original node comes first from the item's Name, which
                        // is applied to the node, then from the node's constrained name, and
                        // finally from the archetype term text of its node id.
                        if (string.IsNullOrEmpty(constrainedName))
                        {
                            constrainedName = OperationalTemplateUtilities.GetConstrainedName (c_object, archetypeRootVisitor.TermDefs);
                        }
                        else
                        {
                            //* Note if node has name, we use the template's name constraint.
                            C_COMPLEX_OBJECT complexObject = c_object as C_COMPLEX_OBJECT;
                            ApplyNameConstraint(complexObject, constrainedName);
                            nameConstraintApplied = true;
                        }

                        // The flag stays false only when the term text has to supply the name,
                        // because nothing has constrained the node's name at that point.
                        if (string.IsNullOrEmpty (constrainedName))
                        {
                            constrainedName = OperationalTemplateUtilities.GetArchetypeTermText (c_object.node_id, archetypeRootVisitor.TermDefs);
                        }
                        else
                        {
                            nameConstraintApplied = true;
                        }

                        // The original node's path always gains a name predicate here. If a key
                        // exists for that named path, its item replaces the unnamed one.
                        uniqueTemplatePath = uniqueTemplatePath.Insert(uniqueTemplatePath.Length - 1, " and name/value='" + constrainedName + "'");
                        // * Add reference because object needs constraint applied...
                        if (pathConstraints.ContainsKey(uniqueTemplatePath))
                        {
                            templateConstraintsObj = pathConstraints[uniqueTemplatePath];
                        }
                    }
                }
            }

            // * Node ids may repeat, e.g. a repeating slot constrained to one arbitrary value.
            if (!string.IsNullOrEmpty(c_object.node_id) && OperationalTemplateUtilities.ArchetypeNodeAllowsMultiples(c_object))
            {
                // * changed to version-specific code set
                CodeDefinitionSet codeSet = settings.CodeSetForCulture(archetypeRootVisitor.ArchetypeCache.Get (archetypeRootVisitor.ArchetypeId));
                if (codeSet != null)
                {
                    string constrainedName = OperationalTemplateUtilities.GetArchetypeTermText(c_object.node_id, codeSet.items);
                    if (!string.IsNullOrEmpty(constrainedName))
                    {
                        string tmpUniqueTemplatePath = uniqueTemplatePath.Insert(uniqueTemplatePath.Length - 1, " and name/value='" + constrainedName + "'");

                        // An exact key switches both the item and the path. If some key only
                        // starts with the named path, just the path changes, so that descendants
                        // are still found under the name.
                        if (pathConstraints.ContainsKey(tmpUniqueTemplatePath))
                        {
                            templateConstraintsObj = pathConstraints[tmpUniqueTemplatePath];
                            uniqueTemplatePath = tmpUniqueTemplatePath;
                        }
                        else
                        {
                            foreach (string path in pathConstraints.Keys)
                            {
                                if (path.StartsWith(tmpUniqueTemplatePath))
                                {
                                    uniqueTemplatePath = tmpUniqueTemplatePath;
                                    break;
                                }
                            }
                            
                        }
                    }
                }
            }

            // Last resort: look the node up by its path with the name predicates stripped, so that
            // a named path still reaches the item stored under its plain node id path.
            if (templateConstraintsObj == null)
            {
                string pathWithoutName = OperationalTemplateUtilities.GetPathWithoutNames(uniqueTemplatePath);
                if (pathConstraints.ContainsKey(pathWithoutName))
                {
                    templateConstraintsObj = pathConstraints[pathWithoutName];
                }
            }

            return nameConstraintApplied;
        }

        /// <summary>
        /// Applies a matched template item to a complex node. Each rule is dispatched by its
        /// xsi:type or, if it has none, by its element name. The item's name is applied unless one
        /// was already set, and then its minimum and maximum occurrences. A multipleConstraint on
        /// an ELEMENT is skipped here and handled later by EnsureDataTypes.
        /// </summary>
        private void ApplyTemplatedConstraints(C_COMPLEX_OBJECT templateNode, 
          TemplateConstraintsDictionaryItem templateConstraintsObj, C_AttributeVisitor attributeVisitor, 
          bool nameConstraintApplied, C_ArchetypeRootVisitor archetypeRootVisitor, OperationalTemplateBuilder builder)
        {
            string currentConstraintType = null;
            if (templateConstraintsObj.RuleConstraintList.Count > 0)
            {
                foreach (XmlNode constraint in templateConstraintsObj.RuleConstraintList)
                {
                    XmlAttribute xsitype = constraint.Attributes["xsi:type"];

                    // For example, a <nameConstraint> element without xsi:type gives the type
                    // "nameConstraint".
                    currentConstraintType = xsitype != null ? xsitype.Value : constraint.LocalName;

                    // * Apply rule constraint
                    if (templateNode.rm_type_name.Equals("ELEMENT", StringComparison.InvariantCultureIgnoreCase) &&
                        currentConstraintType.Equals("multipleConstraint", StringComparison.InvariantCultureIgnoreCase) == false &&
                        currentConstraintType.Equals("nameconstraint", StringComparison.InvariantCultureIgnoreCase) == false && xsitype != null)
                    {
                        // * constrain DataValue as ELEMENT constraint with specific xsi:type given (and not a MultipleConstraint)
                        TsConstraintApplicator constraintApplicator = TsConstraintApplicator.ForConstraintType(xsitype.Value);

                        TextConstraintApplicator applicator = constraintApplicator as TextConstraintApplicator;
                        if(applicator != null)
                        {
                            // Typed data value constraints on an ELEMENT go to the applicator
                            // chosen by xsi:type; text applicators also receive the root visitor
                            // and the Disable1279 flag.
                            applicator.ApplyDataValueConstraint(constraint, templateNode, archetypeRootVisitor, builder.Disable1279);
                        }
                        else
                        {
                            constraintApplicator.ApplyDataValueConstraint(constraint, templateNode);
                        }
                    }
                    else if (currentConstraintType.Equals("eventconstraint", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // * apply parent_event constraint to ANY object 
                        TsLocatableConstraintApplicator.ApplyEventConstraint(constraint, templateNode);
                    }
                    else if (currentConstraintType.Equals("nullflavourconstraint", StringComparison.InvariantCultureIgnoreCase) ||
                      currentConstraintType.Equals("nullflavorconstraint", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Both the British and the American spelling select the same null flavour
                        // handling.
                        TsLocatableConstraintApplicator.ApplyNullFlavourConstraint(constraint, templateNode);
                    }
                    else if (currentConstraintType.Equals("nameconstraint", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // * apply name/value constraint from template ELEMENT constraints to DataValue object.
                        TsLocatableConstraintApplicator.ApplyNameConstraint (constraint, templateNode, builder.Disable1279);
                    }
                }
            }

            if (nameConstraintApplied == false)
            {
                // Skipped when SetUniqueTemplatePath already set a name; a null or empty Name adds
                // nothing.
                ApplyNameConstraint(templateNode, templateConstraintsObj.Name);
            }

            // Occurrences are applied last, after every rule constraint.
            ApplyTemplatedOccurrencesConstraint(templateNode, templateConstraintsObj.Minimum, templateConstraintsObj.Maximum);
        }

        /// <summary>
        /// Sets the bounds that the template gives. An empty string leaves that bound as it is.
        /// Both values must parse as invariant integers, and min may not exceed max. For example,
        /// min "1" and max "3" give 1..3 with both ends included.
        /// </summary>
        private void ApplyTemplatedOccurrencesConstraint(C_OBJECT c_object, string minString, string maxString)
        {
            bool matchMin = (!string.IsNullOrEmpty(minString));
            bool matchMax = (!string.IsNullOrEmpty(maxString));

            if(matchMin || matchMax)
            {
                int min = 0;
                int max = 0;

                if (matchMin && !int.TryParse(minString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out min))
                {
                    throw new Exception("Minimum invalid: " +
                        String.Format("Could not convert '{0}' into type {1}.", minString, "INTEGER"));
                }

                if (matchMax && !int.TryParse(maxString, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out max))
                {
                    throw new Exception("Maximum invalid: " +
                        String.Format("Could not convert '{0}' into type {1}.", maxString, "INTEGER"));
                }

                if(matchMax)
                {
                    if (matchMin && min > max)
                    {
                        throw new Exception("Minimum " + minString + " is greater than maximum " + maxString + ".");
                    }
                }

                // A node without occurrences starts from the interval CreateZeroToManyInterval
                // returns, and then only the given bounds are replaced.
                if(c_object.occurrences == null)
                {
                    c_object.occurrences = OperationalTemplateUtilities.CreateZeroToManyInterval();
                }

                // Each given bound is marked as specified, bounded and inclusive; all of these
                // flags are needed for the bound to take effect.
                if (matchMin)
                {
                    c_object.occurrences.lowerSpecified = true;
                    c_object.occurrences.lower_unbounded = false;
                    c_object.occurrences.lower = min;
                    c_object.occurrences.lower_includedSpecified = true;
                    c_object.occurrences.lower_included = true;
                }

                if (matchMax)
                {
                    c_object.occurrences.upperSpecified = true;
                    c_object.occurrences.upper_unbounded = false;
                    c_object.occurrences.upper = max;
                    c_object.occurrences.upper_includedSpecified = true;
                    c_object.occurrences.upper_included = true;
                }
            }
        }

        /// <summary>
        /// Makes sure each attribute the template constrains exists on the node. A missing value
        /// attribute is created as an optional single attribute, description as a mandatory single
        /// attribute, and any other as an optional multiple attribute with unordered, non-unique
        /// cardinality. Outside ELEMENT, a new attribute is accepted only where an assumed slot can
        /// fill it; any other case throws.
        /// </summary>
        private void EnsureConstrainedAttributesExist(string currentTemplatePath, C_COMPLEX_OBJECT complexObject, List<string> requiredAttributes,
          TemplateConstraintsDictionaryItem templateNodeConstraintItem)
        {
            Check.Require(!string.IsNullOrEmpty(currentTemplatePath));
            Check.Require(complexObject != null);
            Check.Require(requiredAttributes.Count > 0, "Only expect to call this method when there are required attributes to add.");

            // Works on a copy of the node's attributes; additions take effect only when the array
            // is written back at the end.
            List<C_ATTRIBUTE> attributes = (complexObject.attributes == null ? new List<C_ATTRIBUTE>() : new List<C_ATTRIBUTE>(complexObject.attributes));

            foreach (string requiredAttribute in requiredAttributes)
            {
                C_ATTRIBUTE attribute = OperationalTemplateUtilities.AttributeInListNamed(attributes, requiredAttribute);
                if (attribute == null)
                {
                    // * Template indicates this attribute should be present at this node. Create a
                    // * constrained attribute node.
                    if (requiredAttribute == "value")
                    {
                        C_SINGLE_ATTRIBUTE newAttribute = new C_SINGLE_ATTRIBUTE();
                        newAttribute.existence = OperationalTemplateUtilities.CreateOptionalNonRepeatingInterval();
                        attribute = newAttribute;
                    }
                    else if (requiredAttribute == "description")
                    {
                        C_SINGLE_ATTRIBUTE newAttribute = new C_SINGLE_ATTRIBUTE();
                        newAttribute.existence = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
                        attribute = newAttribute;
                    }
                    else
                    {
                        C_MULTIPLE_ATTRIBUTE newAttribute = new C_MULTIPLE_ATTRIBUTE();

                        // * Only set optional on attribute constraints. This will be overwritten
                        // * later if special property such as cardinality exists in ADL.
                        newAttribute.existence = OperationalTemplateUtilities.CreateOptionalNonRepeatingInterval();
                        newAttribute.cardinality = new CARDINALITY();
                        newAttribute.cardinality.interval = OperationalTemplateUtilities.CreateZeroToManyInterval();
                        newAttribute.cardinality.is_ordered = false;
                        newAttribute.cardinality.is_unique = false;
                        attribute = newAttribute;
                    }

                    attribute.rm_attribute_name = requiredAttribute;

                    attributes.Add(attribute);

                    // * Only need to create a place holder attribute for attributes which don't have a placeholder yet
                    // * in generic tree building we would just build tree in their absence but don't do this here.
                    if (complexObject.rm_type_name != "ELEMENT")
                    {
                        if (requiredAttribute == "items" && complexObject.rm_type_name == "SECTION")
                        {
                            // * SECTION doesn't have items in minimum set.
                            // * Create SLOT
                            ARCHETYPE_SLOT slot = CreateAssumedSlot(complexObject, requiredAttribute);
                            attribute.children = new C_OBJECT[1];
                            attribute.children[0] = slot;
                        }
                        else if (requiredAttribute == "description"
                          && (complexObject.rm_type_name == "ACTION" || complexObject.rm_type_name == "ACTIVITY"))
                        {
                            // * ACTION doesn't have description in minimum set.
                            // * Create SLOT
                            ARCHETYPE_SLOT slot = CreateAssumedSlot(complexObject, requiredAttribute);
                            attribute.children = new C_OBJECT[1];
                            attribute.children[0] = slot;
                        }
                        else if (requiredAttribute == "content" && complexObject.rm_type_name == "COMPOSITION")
                        {
                            // * COMPOSITION doesn't have content in minimum set.
                            // * Create SLOT
                            ARCHETYPE_SLOT slot = CreateAssumedSlot(complexObject, requiredAttribute);
                            attribute.children = new C_OBJECT[1];
                            attribute.children[0] = slot;
                        }
                        else
                        {
                            // * We don't have any other expectations of these placeholders,
                            // * as required attributes haven't manifested in the cluster archetype as a descendent node
                            // * of the current node.
                            throw new Exception("An unbuilt attribute can not be constrained in the Operational Template Builder unless it is one of SHR's four special cases.");
                        }
                    }
                }
                else
                {
                    // * attribute exists, is it a slot? Do special cases require assumed slots?
                    if (
                      (requiredAttribute == "items" && complexObject.rm_type_name == "SECTION") ||
                      (requiredAttribute == "description" && complexObject.rm_type_name == "ACTION") ||
                      (requiredAttribute == "" && complexObject.rm_type_name == "ACTIVITY") ||
                      (requiredAttribute == "content" && complexObject.rm_type_name == "COMPOSITION"))
                    {
                        List<C_OBJECT> attributeChildren = (attribute.children == null || attribute.children.Length < 1 ? new List<C_OBJECT>() : new List<C_OBJECT>(attribute.children));
                        ARCHETYPE_SLOT existingSlot = OperationalTemplateUtilities.ChildWithRmType<ARCHETYPE_SLOT>(attributeChildren);
                        if (existingSlot == null)
                        {
                            if (
                              (requiredAttribute == "items" && complexObject.rm_type_name == "SECTION") ||
                              (requiredAttribute == "description" && complexObject.rm_type_name == "ACTION") ||
                              (requiredAttribute == "" && complexObject.rm_type_name == "ACTIVITY") ||
                              (requiredAttribute == "content" && complexObject.rm_type_name == "COMPOSITION"))
                            {
                                ARCHETYPE_SLOT slot = CreateAssumedSlot(complexObject, requiredAttribute);
                                attributeChildren.Add(slot);
                            }
                        }
                        // The children array is rebuilt even when no slot was added.
                        attribute.children = attributeChildren.ToArray();
                    }
                }
            }

            // Writing the array back makes every created attribute visible to the attribute visit
            // that follows in the constructor.
            complexObject.attributes = attributes.ToArray();
        }

        /// <summary>
        /// Builds an empty-id slot with the occurrences that CreateZeroToManyInterval returns,
        /// typed by the attribute and the parent. For example, COMPOSITION.content gives
        /// CONTENT_ITEM and ACTION.description gives ITEM_STRUCTURE. A combination that matches no
        /// branch leaves rm_type_name unset.
        /// </summary>
        private ARCHETYPE_SLOT CreateAssumedSlot(C_COMPLEX_OBJECT complexObject, string requiredAttributeName)
        {
            ARCHETYPE_SLOT slot = new ARCHETYPE_SLOT();
            slot.occurrences = OperationalTemplateUtilities.CreateZeroToManyInterval();
            slot.node_id = "";

            // * initialise some assumed slots, once we have added these we can
            // * visit the actual slots in the usual way.
            if ((requiredAttributeName == "content" && complexObject.rm_type_name == "COMPOSITION")
              || (requiredAttributeName == "items" && complexObject.rm_type_name == "SECTION"))
            {
                slot.rm_type_name = "CONTENT_ITEM";
            }
            else if (requiredAttributeName == "items" && complexObject.rm_type_name != "SECTION")
            {
                slot.rm_type_name = "ITEM";
            }
            else if (requiredAttributeName == "rows")
            {

                slot.rm_type_name = "CLUSTER";
            }
            else if (requiredAttributeName == "item")
            {
                slot.rm_type_name = "ELEMENT";
            }
            else if (requiredAttributeName == "data" || requiredAttributeName == "description")
            {
                slot.rm_type_name = "ITEM_STRUCTURE";
            }

            return slot;
        }

        /// <summary>
        /// Constrains name/value to exactly one string. A closed list holding only the given name
        /// is wrapped in a mandatory STRING primitive and placed under name/value, and the name
        /// attribute is then made mandatory. A null or empty name leaves the node untouched.
        /// </summary>
        private void ApplyNameConstraint(C_COMPLEX_OBJECT templateNode, string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                C_PRIMITIVE_OBJECT c_primitiveObject = new C_PRIMITIVE_OBJECT();
                c_primitiveObject.rm_type_name = "STRING";
                c_primitiveObject.occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
                c_primitiveObject.node_id = "";
                C_STRING item = new C_STRING();
                c_primitiveObject.item = item;
                item.list = new string[1];
                item.list[0] = name;
                // A closed list allows only the listed name; for example, "Systolic" accepts
                // "Systolic" and nothing else.
                item.list_open = false;

                ConstraintObjectBuilder.ApplyDataValuePrimitiveConstraint (templateNode, "name", "value", c_primitiveObject);

                List<C_ATTRIBUTE> attributes = new List<C_ATTRIBUTE>(templateNode.attributes);
                C_ATTRIBUTE cAttribute = OperationalTemplateUtilities.AttributeInListNamed(attributes, "name");
                // Relies on the builder call above having created the name attribute, so the
                // lookup finds it and its existence can be set to mandatory.
                cAttribute.existence = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
            }
        }
    }
}
