using System.Xml;
using System.Collections.Generic;
using DesignByContract;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    /// <summary>
    /// Applies constraints on items of type DV_TEXT and DV_CODED_TEXT.
    /// </summary>
    public class TextConstraintApplicator: TsConstraintApplicator
    {
        public override void ApplyDataValueConstraint(XmlNode tsConstraintNode,
            C_COMPLEX_OBJECT archetypeComplexObj)
        {
            ApplyDataValueConstraint(tsConstraintNode, archetypeComplexObj, null, false);
        }

        public void ApplyDataValueConstraint(XmlNode tsConstraintNode,
			C_COMPLEX_OBJECT archetypeComplexObj, C_ArchetypeRootVisitor archetypeRootVisitor,
		    bool useConstraintRefForTermSet)
        {
			// First look at the text constraint XML node.
            string valueType = null;
            List<string> includedList = new List<string>();
            List<string> excludedList = new List<string>();
            string internalConstraintRef = null;
            // Lists default to closed; only limitToList="false" opens them, and that same case
            // marks the attribute as specified.
            bool hasClosedList = true;
            bool hasListOpenAttributeSpecified = false;

            if (tsConstraintNode.Attributes != null)
            {
                if (tsConstraintNode.Attributes["valueType"] != null)
                {
                    valueType = tsConstraintNode.Attributes["valueType"].Value;
                }

                if (tsConstraintNode.Attributes["limitToList"] != null && 
                    tsConstraintNode.Attributes["limitToList"].Value.ToLower() == "false")
                {
                    hasClosedList = false;
                    hasListOpenAttributeSpecified = true;
                }
            }

            foreach (XmlNode node in tsConstraintNode.ChildNodes)
            {
                if (node.Name == "includedValues")
                {
                    includedList.Add(node.InnerText);
                }
                else if (node.Name == "excludedValues")
                {
                    excludedList.Add(node.InnerText);
                }
                else if (node.Name == "termQueryId")
                {
                    // A missing attribute becomes an empty string rather than null, so the termset
                    // address is always built once a termQueryId element is present; the last such
                    // element wins.
                    string terminologyId = node.Attributes[TsConstraintApplicator.TerminologyIdAttribute] == null
                        ? "" : node.Attributes[TsConstraintApplicator.TerminologyIdAttribute].Value;
                    string termsetId = node.Attributes[TsConstraintApplicator.TermQueryIdAttribute] == null
                        ? "" : node.Attributes[TsConstraintApplicator.TermQueryIdAttribute].Value;
                    string language = node.Attributes[TsConstraintApplicator.TerminologyLanguageAttribute] == null
                        ? "" : node.Attributes[TsConstraintApplicator.TerminologyLanguageAttribute].Value;
                    internalConstraintRef = TsConstraintApplicator.CreateTermsetUri(terminologyId, termsetId, language);
                }
            }

            C_COMPLEX_OBJECT cco = null;
			
            // Note in following: no constraint reference implies there is no terminology query or internal codes
            if (includedList.Count > 0 && includedList[0].Contains("::") ||
                excludedList.Count > 0 && excludedList[0].Contains("::"))
            {
                // Resolve list of internal codes.
                string effectiveValueType = string.IsNullOrEmpty(valueType) ? "DV_CODED_TEXT" : valueType;
                cco = OperationalTemplateUtilities.EnsureChild<C_COMPLEX_OBJECT>(archetypeComplexObj, "value",
                     effectiveValueType, false);
                C_ATTRIBUTE ca = OperationalTemplateUtilities.EnsureSingleAttribute(cco, 
				    "defining_code", true);
                C_CODE_PHRASE codePhrase = OperationalTemplateUtilities.EnsureChildWithName<C_CODE_PHRASE>(ca, "CODE_PHRASE");
                List<string> internalCodesSoFar = null;

                if (includedList.Count > 0)
                {
                    internalCodesSoFar = codePhrase.code_list == null
                        ? new List<string>()
                        : new List<string>(codePhrase.code_list);

					// Coded terms are specified explicitely. Codes are 'local' and so can be directly resolved to CODE_PHRASEs.
					// List may have some internal codes with terms (from the ARCHETYPE_TERM list in some order, perhaps - cf. C-PHT-DEJ-SA last couple of date/times)
					// Updating an included item's text on the template will update the archetype ARCHETYPE_TERMs as well; but not vice versa.
					List<ARCHETYPE_TERM> terms = null;
					bool hasExtraTerms = includedList.Exists(s => s.Split(new[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries).Length > 2);
					
					// Build out copy of current term definitions list (if extra terms defined TMP included items)
					if (hasExtraTerms)
					{
						// Only included items with their own text need the visitor's term
						// definitions, so the two-argument overload's null visitor is refused here.
						Check.Require(archetypeRootVisitor != null,
							"ArchetypeRootVisitor must not be null (as per temporary fix for TMP-920)");
						terms = new List<ARCHETYPE_TERM>(archetypeRootVisitor.TermDefs);
					}

                    foreach (string localCodedTerm in includedList)
                    {
                        string[] tokens = localCodedTerm.Split(new[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
                        // Tokens are split on single colons with empty entries dropped, so
                        // "local::at0003" gives ["local", "at0003"] and "local::at0003::Other"
                        // gives ["local", "at0003", "Other"]; tokens[1] is the code and tokens[2],
                        // when present, its text.
                        string codeAtCode = tokens[1];
                        internalCodesSoFar.Add(codeAtCode); // TMP archetype items
						
						if (tokens.Length > 2)
						{
							ARCHETYPE_TERM newArchetypeTerm = new ARCHETYPE_TERM()
							{
								code = codeAtCode,
								items = new[]
								{
									new StringDictionaryItem()
									{
										id = "text",
										Value = tokens[2]
									}
								}
							};
							// terms is non-null here because at least one included item has a
							// third token.
							terms.Add(newArchetypeTerm);
						}
                    }

					// Update with TMP extra items
					if (hasExtraTerms)
						archetypeRootVisitor.TermDefs = terms.ToArray();
                }
                else  // includedList has no internal items; these are from the archetype
                {
                    // With no included values the archetype's own code list is the starting set,
                    // filtered by the exclusions.
                    internalCodesSoFar = new List<string>();

                    // archetype has one DV_CODED_TEXT template for all atcodes defined in this xlosed list
                    if (codePhrase.code_list != null)
                    {
                        foreach (string internalCode in codePhrase.code_list)
                        {
                            // Excluded values arrive as "local::code" while the archetype code
                            // list holds bare codes, hence the prefix before comparing.
                            if (excludedList.Contains("local::" + internalCode) == false)
                            {
                                internalCodesSoFar.Add(internalCode);
                            }
                        }
                    }
                }

                // Validate that there is some sort of list of items
                if (string.IsNullOrEmpty(internalConstraintRef) && internalCodesSoFar.Count == 0)
                {
                    throw new System.InvalidOperationException(
                        "Coded text has no terminology query or internal codes. There " +
                            "must be at least one included value (either from archetype or template) in text constraint:\n"
                        + tsConstraintNode.OuterXml);
                }

                if (internalCodesSoFar.Count > 0)
                {
                    foreach (string excludedCode in excludedList)
                    {
                        // Excluded values in "terminology::code" form are reduced to the bare
                        // code before removal, to match the codes collected above.
                        string[] excludedTokens = excludedCode.Split(new[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
                        internalCodesSoFar.Remove(excludedTokens.Length > 1 ? excludedTokens[1] : excludedCode);
                    }

                    // we only need to set the internal code list if we have any
                    string terminologyId = DetectTerminologyId(includedList, excludedList);

                    codePhrase.code_list = internalCodesSoFar.ToArray();
                    codePhrase.terminology_id = new TERMINOLOGY_ID()
                    {
                        value = string.IsNullOrEmpty(terminologyId) ? "local" : terminologyId
                    };
                }
            }
            else // Set the individual items allowed in the list (not using internal term lists)
            {
                C_ATTRIBUTE valueAttr = OperationalTemplateUtilities.EnsureSingleAttribute(archetypeComplexObj, "value", false);
                // Children are edited in a list and written back as an array, since the model
                // stores arrays.
                List<C_OBJECT> valueAttrChildren = new List<C_OBJECT>(valueAttr.children);
				
				if (!string.IsNullOrEmpty(internalConstraintRef))
				{
					// For terminology queries we use DV_CODED_TEXT
					cco = OperationalTemplateUtilities.ChildWithRmTypeAndName<C_COMPLEX_OBJECT>(valueAttrChildren, "DV_CODED_TEXT");
					if (cco == null)
					{
						// A terminology query needs a DV_CODED_TEXT child; one is created as
						// mandatory and non-repeating when the archetype has none.
						cco = new C_COMPLEX_OBJECT
						{
							rm_type_name = "DV_CODED_TEXT",
							node_id = "",
							occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval(),
						};

						valueAttrChildren.Add(cco);
					}
				}
				// No terminology query implies the coded text items are constrained in a closed list.
				// Alternatively a developer might have explicitly provided a single template type in the .opt
				// definition, in which case we use that.
				else if (!string.IsNullOrEmpty(valueType))
				{
					cco = OperationalTemplateUtilities.EnsureChildWithName<C_COMPLEX_OBJECT>(valueAttr, valueType);
					if (!valueAttrChildren.Contains(cco))
						valueAttrChildren.Add(cco);
				}
				// If value type of text constraint is not set and there is no constraint ref
				// then we are constraining by a closed list of DV_TEXT items in the archetype
				else
				{
					cco = OperationalTemplateUtilities.EnsureChildWithName<C_COMPLEX_OBJECT>(valueAttr, "DV_TEXT");
					if (!valueAttrChildren.Contains(cco))
						valueAttrChildren.Add(cco);
				}

				// A value attribute must not hold both DV_TEXT and DV_CODED_TEXT; whichever type
				// was not chosen above is looked up so it can be dropped.
				var mismatch = OperationalTemplateUtilities.ChildWithRmTypeAndName<C_COMPLEX_OBJECT>(valueAttrChildren,
					                                                                                cco.rm_type_name.Equals("DV_TEXT", System
						                                                                                .StringComparison
						                                                                                .InvariantCultureIgnoreCase)
						                                                                                ? "DV_CODED_TEXT"
						                                                                                : "DV_TEXT" );
				if (mismatch != null)
				{
					// cleanup CODED_TEXT or TEXT type mismatch if introduced by SA
					valueAttrChildren.Remove(mismatch);
				}

				valueAttr.children = valueAttrChildren.ToArray();

                // The string list constraint is only touched when the template gives values or
                // explicitly sets list openness.
                if (includedList.Count > 0 || excludedList.Count > 0 || hasListOpenAttributeSpecified)
                {
                    List<C_ATTRIBUTE> valueItemAttrs = cco.attributes == null
                        ? new List<C_ATTRIBUTE>()
                        : new List<C_ATTRIBUTE>(cco.attributes);
                    C_ATTRIBUTE constrainedItemAttr = OperationalTemplateUtilities.AttributeInListNamed(valueItemAttrs,
                        "value");
                    if (constrainedItemAttr == null)
                    {
                        constrainedItemAttr = new C_SINGLE_ATTRIBUTE
                        {
                            rm_attribute_name = "value",
                            existence = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval(),
                        };
                        valueItemAttrs.Add(constrainedItemAttr);
                    }
                    List<C_OBJECT> valueItemAttrChildren = constrainedItemAttr.children == null
                        ? new List<C_OBJECT>()
                        : new List<C_OBJECT>(constrainedItemAttr.children);
                    C_PRIMITIVE_OBJECT primitiveObject = OperationalTemplateUtilities.ChildWithRmTypeAndName<
                        C_PRIMITIVE_OBJECT>(valueItemAttrChildren, "STRING");
                    if (primitiveObject == null)
                    {
                        primitiveObject = new C_PRIMITIVE_OBJECT
                        {
                            rm_type_name = "STRING",
                            occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval(),
                            node_id = "",
                        };
                        valueItemAttrChildren.Add(primitiveObject);
                    }

                    if (primitiveObject.item == null)
                    {
                        primitiveObject.item = new C_STRING();
                    }

                    C_STRING cs = primitiveObject.item as C_STRING;

                    List<string> list = cs.list == null
                        ? new List<string>()
                        : new List<string>(cs.list);
                    // Template values are appended to any existing archetype strings and
                    // exclusions are applied after, so a value both included and excluded ends up
                    // removed.
                    list.AddRange(includedList);
                    foreach (string excl in excludedList)
                    {
                        list.Remove(excl);
                    }

                    cs.list = list.ToArray();
                    cs.list_openSpecified = hasListOpenAttributeSpecified;
					// ADL list_open oddly inverted to hasClosedList
					cs.list_open = !hasClosedList;

                    constrainedItemAttr.children = valueItemAttrChildren.ToArray();
                    cco.attributes = valueItemAttrs.ToArray();
                }
            }

			// Coded text can also have an association to a mandated terminology or terminology subset.
			// We only include the attributes indicated in the constraint xml.
			if (!string.IsNullOrEmpty(internalConstraintRef))
			{
				C_ATTRIBUTE ca = OperationalTemplateUtilities.EnsureSingleAttribute(cco,
					"defining_code", true);
				// The same termset address is stored either as a constraint reference or as a code
				// reference, depending on the flag.
				if (useConstraintRefForTermSet)
				{
					CONSTRAINT_REF cr = OperationalTemplateUtilities.EnsureChildWithName<CONSTRAINT_REF>(ca,
						"CODE_PHRASE");
					cr.reference = internalConstraintRef;
				}
				else
				{
					C_CODE_REFERENCE cr =
						OperationalTemplateUtilities.EnsureChildWithName<C_CODE_REFERENCE>(ca, "CODE_PHRASE");
					cr.referenceSetUri = internalConstraintRef;
				}
			}
        }



        /// <summary>
        /// To detect a consistent terminology id in the code lists, using first item only.
        /// </summary>
        /// <returns>The terminology id or null if not found.</returns>
        private string DetectTerminologyId(List<string> includedList, List<string> excludedList)
        {
            Check.Require(includedList != null);
            Check.Require(excludedList != null);

            string id = null;
            if (includedList.Count > 0)
            {
                // index > 0 requires a non-empty prefix before "::"; a value starting with "::"
                // yields no id.
                int index = includedList[0].IndexOf("::");
                if (index > 0)
                {
                    id = includedList[0].Substring(0, index);
                }
            }

            if (id == null && excludedList.Count > 0)
            {
                int index = excludedList[0].IndexOf("::");
                if (index > 0)
                {
                    id = excludedList[0].Substring(0, index);
                }
            }
            return id;
        }

        public void ResolveConstraintBinding(C_COMPLEX_OBJECT templateNode, C_ArchetypeRootVisitor archetypeRootVisitor,
            bool useConstraintRef)
        {
            C_ATTRIBUTE definingCodeAttr = OperationalTemplateUtilities.AttributeNamed(templateNode, "defining_code");
            if (definingCodeAttr != null)
            {
                List<C_OBJECT> children = new List<C_OBJECT>(definingCodeAttr.children);
                C_OBJECT codePhraseObj = OperationalTemplateUtilities.ChildWithRmTypeName(children, "CODE_PHRASE");
                if (codePhraseObj != null)
                {
                    CONSTRAINT_REF constraintRef = codePhraseObj as CONSTRAINT_REF;
                    // Only constraint references with a non-empty reference are resolved; other
                    // code phrase kinds are left as they are.
                    if ((constraintRef != null) && !string.IsNullOrEmpty(constraintRef.reference))
                    {
                        // Bindings come from the ontology of the archetype being visited; with no
                        // bindings the reference is left unresolved.
                        ARCHETYPE architype = archetypeRootVisitor.ArchetypeCache.Get(archetypeRootVisitor.ArchetypeId);
						if ((architype.ontology != null) && (architype.ontology.constraint_bindings != null) && (architype.ontology.constraint_bindings.Length > 0))    // among others constraint bindings are only defined in CKM-derived archetypes
						{
							string terminologyId;
							CONSTRAINT_BINDING_ITEM constraintBindingItem =
								OperationalTemplateUtilities.GetConstraintBindingItem(constraintRef.reference,
									architype.ontology.constraint_bindings, out terminologyId);
							if (constraintBindingItem != null)
							{
								string internalConstraintUri = constraintBindingItem.value;
								if (useConstraintRef)
								{
									constraintRef.reference = internalConstraintUri;
								}
								else
								{
									// The replacement keeps the node id, occurrences and type name
									// of the replaced object so only the kind of reference
									// changes.
									C_CODE_REFERENCE replacementCodeRef = new C_CODE_REFERENCE
									{
										node_id = codePhraseObj.node_id,
										occurrences = codePhraseObj.occurrences,
										rm_type_name = codePhraseObj.rm_type_name,
										referenceSetUri = internalConstraintUri,
									};
									// Removing and re-adding moves the replacement to the end of
									// the children.
									children.Remove(codePhraseObj);
									children.Add(replacementCodeRef);
									definingCodeAttr.children = children.ToArray();
								}
							}
						}
                    }
                }
            }
        }

    }
}
