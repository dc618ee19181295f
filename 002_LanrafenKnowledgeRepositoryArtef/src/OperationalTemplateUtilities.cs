using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using EhrReaders.Template;
using OpenEhr.V1.Its.Xml.AM;
using TalroTor.OpenEhrV1;
using DesignByContract;
using TalroTor.OpenEhrV1.Support.Terminology;
using TalroTor.Terminology;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
	public partial class OperationalTemplateUtilities
	{
		/// <summary>
		/// Group names used by the archetype id regex, in order; SplitSingleArchetypeId returns its
		/// tokens in the same order.
		/// </summary>
		private static string[] ArchetypeIdRegexGroups = new[] { "reference_model", "reference_domain", "reference_type", "domain_concept", "version" };

		private const string ArchetypeIdRegexPattern = @"(?<{0}>[A-Za-z_](?:[A-Za-z0-9_]*)?)-(?<{1}>[A-Za-z_](?:[A-Za-z0-9_]*)?)-(?<{2}>[A-Za-z_](?:[A-Za-z0-9_]*)?)\.(?<{3}>[A-Za-z_](?:[A-Za-z0-9_]*)?(?:-[A-Za-z_](?:[A-Za-z0-9_]*)?)*)\.(?<{4}>[A-Za-z_](?:[A-Za-z0-9_]*)?)";

	    /// <summary>
	    /// Not anchored, so any string that contains a valid id somewhere also passes the check.
	    /// </summary>
	    private static Regex ArchetypeIdRegex = new Regex(String.Format(@"(?<{0}>[A-Za-z_](?:[A-Za-z0-9_]*)?)-(?<{1}>[A-Za-z_](?:[A-Za-z0-9_]*)?)-(?<{2}>[A-Za-z_](?:[A-Za-z0-9_]*)?)\.(?<{3}>[A-Za-z_](?:[A-Za-z0-9_]*)?(?:-[A-Za-z_](?:[A-Za-z0-9_]*)?)*)\.(?<{4}>[A-Za-z_](?:[A-Za-z0-9_]*)?)", ArchetypeIdRegexGroups));
		internal const string OriginalAuthor = "Original Author";
		internal const string NotSpecified = "Not Specified";
	    /// <summary>
	    /// Matches a whole path of steps such as "/items[at0001 and name/value='Pulse']", each
	    /// optionally followed by a four-digit "#nnnn" slot filler index.
	    /// </summary>
	    private static Regex TemplatePathRegex = new Regex(@"^(?<node>/(?<attribute>[a-z_0-9]*)(?<predicate>\[at[0-9\.]*(?<node_name>\ and\ name/value='.*?')?\])?(?<slotfillerindex>#[0-9][0-9][0-9][0-9])?)+$");

		/// <summary>
    /// Creates a deep clone of a given object
    /// </summary>
    /// <param name="obj">Object to copy</param>
    /// <returns></returns>
		public static object CloneObject(object obj)
		{
			using (MemoryStream strm = new MemoryStream())
			{
				BinaryFormatter fmt = new BinaryFormatter();
				fmt.Serialize(strm, obj);
				// The stream must be rewound before reading back what was just written.
				strm.Position = 0L;
				return fmt.Deserialize(strm);
			}
		}

		/// <summary>
		/// Looks for an attribute having the given name in a given list of attributes
		/// </summary>
		/// <param name="attributeList">List of attributes</param>
		/// <param name="targetAttributeName">Attribute name to find</param>
		/// <returns></returns>
		public static C_ATTRIBUTE AttributeInListNamed(List<C_ATTRIBUTE> attributeList, string targetAttributeName)
		{
			foreach (C_ATTRIBUTE attribute in attributeList)
			{
				if (attribute.rm_attribute_name == targetAttributeName)
					return attribute;
			}
			return null;
		}

		/// <summary>
		/// Looks an attribute having the given name
		/// </summary>
		/// <param name="cObject">Object holding the attributes</param>
		/// <param name="attributeName">Attribute name to find</param>
		/// <returns></returns>
		public static C_ATTRIBUTE AttributeNamed(C_COMPLEX_OBJECT cObject, string attributeName)
		{
			if (cObject.attributes == null)
				return null;
			List<C_ATTRIBUTE> attribList = new List<C_ATTRIBUTE>(cObject.attributes);
			return AttributeInListNamed(attribList, attributeName);
		}

		/// <summary>
		/// Looks for a child node with the given type
		/// </summary>
		/// <param name="childList">List of child nodes</param>
		/// <param name="targetTypeName">Expected RM type of the child node</param>
		/// <returns></returns>
    public static C_OBJECT ChildWithRmTypeName(List<C_OBJECT> childList, string targetTypeName)
		{
			foreach (C_OBJECT child in childList)
			{
				if (child.rm_type_name.Equals(targetTypeName, 
                                      StringComparison.InvariantCultureIgnoreCase))
					return child;
			}
			return null;
		}

	    /// <summary>
	    /// Returns the first child whose node id, or, for an archetype root, whose archetype id,
	    /// equals the given id; null when none matches.
	    /// </summary>
	    internal static C_OBJECT ChildByNodeId(C_OBJECT[] childList, string nodeId)
	    {		
		// Look for a node with the corresponding code
		foreach (C_OBJECT child in childList)
		{
		    if (child.node_id == nodeId)
		    {
			return child;
		    }
		    C_ARCHETYPE_ROOT childARoot = child as C_ARCHETYPE_ROOT;
		    if (childARoot != null && childARoot.archetype_id.value == nodeId)
		    {
			return childARoot;
		    }
		}
		return null;
	    }

		/// <summary>
		/// Chooses a child by path step. Without a name predicate it matches node id or archetype
		/// id only; with one, siblings sharing the id are told apart by their constrained name or
		/// name code.
		/// </summary>
		internal static C_OBJECT ChildByPathStep(
			C_OBJECT[] childList, PathStep pathStep, ARCHETYPE_TERM[] termDefs)
		{
		    if (!pathStep.HasName)
		    {
				return ChildByNodeId(childList, pathStep.ArchetypeNodeId);
		    }
		    foreach (C_OBJECT child in childList)
		    {
			C_ARCHETYPE_ROOT childARoot = child as C_ARCHETYPE_ROOT;
			// An archetype root carries its own term definitions, so its name texts must be looked
			// up there rather than in the parent's.
			ARCHETYPE_TERM[] termDefsToUse 
			    = (childARoot == null) ? termDefs : childARoot.term_definitions;

			if (child.node_id == pathStep.ArchetypeNodeId
			    || (childARoot != null && childARoot.archetype_id.value == pathStep.ArchetypeNodeId))
			{
			    // Found the node
			    if (pathStep.HasNameValue)
			    {
					// Need to test the "name/value" instead of "name/at0000".
					string nameValue = GetConstrainedName(child, termDefsToUse);
					// With no constrained name, falls back to the term text of the step's node id,
					// or of the root's node id when the step has none; this assumes the child is
					// an archetype root in that case.
					if (nameValue == null)
					{
					    nameValue = GetArchetypeTermText(
						!String.IsNullOrEmpty(pathStep.NodeId) ? pathStep.NodeId : childARoot.node_id, termDefsToUse);
					}
					// If the name doesn't match, keep on testing siblings
					if (nameValue != pathStep.NameValue)
					{
					    continue;
					}
					return child;
			    }
				else
				{
					// Test the "name/at0000".	
					string nameCode = GetConstrainedNameOrCode(child, termDefsToUse);
					if (nameCode != pathStep.NameCode)
					{
						continue;
					}
					// Found it
					return child;
				}
			}
		    }
		    return null;
		}


		/// <summary>
		/// Creates a cardinality object without lower or upper limit
		/// </summary>
		/// <returns></returns>
		public static IntervalOfInteger CreateUnlimitedInterval()
		{
			IntervalOfInteger intervalOfInteger = new IntervalOfInteger();
			intervalOfInteger.lower_unbounded = true;
			intervalOfInteger.upper_unbounded = true;
			intervalOfInteger.lowerSpecified = false;
			intervalOfInteger.upperSpecified = false;
			return intervalOfInteger;
		}

		/// <summary>
		/// Creates a cardinality object for zero-to-many repeating items
		/// </summary>
		/// <returns></returns>
		public static IntervalOfInteger CreateZeroToManyInterval()
		{
			IntervalOfInteger intervalOfInteger = new IntervalOfInteger();
			intervalOfInteger.lower = 0;
			intervalOfInteger.lower_unbounded = false;
			intervalOfInteger.upper_unbounded = true;
			intervalOfInteger.lowerSpecified = true;
			intervalOfInteger.upperSpecified = false;
			intervalOfInteger.lower_included = true;
			intervalOfInteger.lower_includedSpecified = true;
			return intervalOfInteger;
		}

		/// <summary>
		/// Creates a cardinality object for one or more repeating items
		/// </summary>
		/// <returns></returns>
		public static IntervalOfInteger CreateOneToManyInterval()
		{
			IntervalOfInteger intervalOfInteger = new IntervalOfInteger();
			intervalOfInteger.lower = 1;
			// Upper is set to -1 but left unspecified, so only upper_unbounded carries the
			// meaning.
			intervalOfInteger.upper = -1;
			intervalOfInteger.lower_unbounded = false;
			intervalOfInteger.upper_unbounded = true;
			intervalOfInteger.lowerSpecified = true;
			intervalOfInteger.upperSpecified = false;
			intervalOfInteger.lower_included = true;
			intervalOfInteger.lower_includedSpecified = true;
			return intervalOfInteger;
		}

		/// <summary>
		/// Creates a cardinality object for zero or at most one item
		/// </summary>
		/// <returns></returns>
		public static IntervalOfInteger CreateOptionalNonRepeatingInterval()
		{
			IntervalOfInteger intervalOfInteger = new IntervalOfInteger();
			intervalOfInteger.lower = 0;
			intervalOfInteger.upper = 1;
			intervalOfInteger.lower_unbounded = false;
			intervalOfInteger.upper_unbounded = false;
			intervalOfInteger.lowerSpecified = true;
			intervalOfInteger.upperSpecified = true;
			intervalOfInteger.lower_included = true;
			intervalOfInteger.upper_included = true;
			intervalOfInteger.lower_includedSpecified = true;
			intervalOfInteger.upper_includedSpecified = true;
			return intervalOfInteger;
		}

		/// <summary>
		/// Creates a cardinality object for exactly one item
		/// </summary>
		/// <returns></returns>
		public static IntervalOfInteger CreateMandatoryNotRepeatingInterval()
		{
			IntervalOfInteger intervalOfInteger = new IntervalOfInteger();
			intervalOfInteger.lower = 1;
			intervalOfInteger.upper = 1;
			intervalOfInteger.lower_unbounded = false;
			intervalOfInteger.upper_unbounded = false;
			intervalOfInteger.lowerSpecified = true;
			intervalOfInteger.upperSpecified = true;
			intervalOfInteger.lower_included = true;
			intervalOfInteger.upper_included = true;
			intervalOfInteger.lower_includedSpecified = true;
			intervalOfInteger.upper_includedSpecified = true;
			return intervalOfInteger;
		}

		/// <summary>
		/// Builds an AM resource description with a single details entry in the given language;
		/// description must not be null.
		/// </summary>
		internal static OpenEhr.V1.Its.Xml.AM.RESOURCE_DESCRIPTION CopyDescription(EhrReaders.Template.RESOURCE_DESCRIPTION description, CODE_PHRASE language)
		{
			Check.Require(description != null, "OET template description expected not to be null");
			OpenEhr.V1.Its.Xml.AM.RESOURCE_DESCRIPTION rd = new OpenEhr.V1.Its.Xml.AM.RESOURCE_DESCRIPTION();
			rd.original_author = CopyAuthor(description.original_author);
			if (!String.IsNullOrEmpty(description.lifecycle_state))
			{
				rd.lifecycle_state = description.lifecycle_state;
			}
			// Other metadata - canonicalised
			if (description.other_details != null)
			{
				rd.other_details = CopyOtherDetails(description.other_details);
			}
			// Detail in specified language
			rd.details = new RESOURCE_DESCRIPTION_ITEM[1];
			rd.details[0] = new RESOURCE_DESCRIPTION_ITEM();
			rd.details[0].language = language;
			rd.other_contributors = description.other_contributors;
			if (description.details != null)
			{
				if (!String.IsNullOrEmpty(description.details.purpose))
				{
					rd.details[0].purpose = description.details.purpose;
				}
				else
				{
					// Purpose is mandatory in the target format, so a missing one is filled with
					// "Not Specified". When details are absent entirely, purpose stays unset.
					rd.details[0].purpose = NotSpecified;		// mandatory
				}
				if (!String.IsNullOrEmpty(description.details.use))
				{
					rd.details[0].use = description.details.use;
				}
				if (!String.IsNullOrEmpty(description.details.misuse))
				{
					rd.details[0].misuse = description.details.misuse;
				}
				if (!String.IsNullOrEmpty(description.details.copyright))
				{
					rd.details[0].copyright = description.details.copyright;
				}
				if (description.details.keywords != null)
				{
					rd.details[0].keywords = description.details.keywords;
				}
				if (!String.IsNullOrEmpty(description.details.original_resource_uri))
				{
					// The source holds a single URI string; it is stored as a one-entry dictionary
					// keyed "default".
					rd.details[0].original_resource_uri = new StringDictionaryItem[] {
						new StringDictionaryItem() }; 
					rd.details[0].original_resource_uri[0].id = "default";
					rd.details[0].original_resource_uri[0].Value 
					    = description.details.original_resource_uri;
				}
			}
			return rd;
		}

		private static StringDictionaryItem[] CopyOtherDetails(dictionaryItem[] dictionaryItem)
		{
			List<StringDictionaryItem> items 
					= new List<StringDictionaryItem>();
			foreach (dictionaryItem d in dictionaryItem)
			{
				StringDictionaryItem item 
                        = new StringDictionaryItem();
				item.id = d.key;
				item.Value = d.value;
				items.Add(item);
			}
			return items.ToArray();
		}


		private static StringDictionaryItem[] CopyAuthor(dictionaryItem[] author)
		{
			List<StringDictionaryItem> items
					= new List<StringDictionaryItem>();
			// An empty or missing author list still yields one "Original Author" entry set to "Not
			// Specified", so the result is never empty.
			if (author == null
			    || author.Length < 1)
			{
				// Nothing to copy
				StringDictionaryItem item
						= new StringDictionaryItem();
				item.id = OriginalAuthor;
				item.Value = NotSpecified;
				items.Add(item);
			}
			else
			{
				foreach (dictionaryItem d in author)
				{
					StringDictionaryItem item
							= new StringDictionaryItem();
					item.id = d.key;
					item.Value = d.value;
					items.Add(item);
				}
			}
			return items.ToArray();
		}

		/// <summary>
		/// Checks a given list of named slots that one of them accepts an archetype having a given id.
		/// </summary>
		/// <param name="slots">Constraints on an archetype</param>
		/// <param name="candidateArchetypeId">Id of an archetype</param>
		/// <returns>The slot that matches, null if none</returns>
		public static ARCHETYPE_SLOT SlotsAllowArchetype(List<ARCHETYPE_SLOT> slots, 
            string candidateArchetypeId)
		{
			Check.Require(slots != null && slots.Count > 0);
			Check.Require(!String.IsNullOrEmpty(candidateArchetypeId));
			Check.Require(ArchetypeIdIsValid(candidateArchetypeId));

			// First any exclude clauses should be tested
			bool blocked = false;
			// Exclusions are checked against every slot before any include, but a matching include
			// below still returns its slot; the blocked flag only suppresses the type-based
			// fallback further down.
			foreach (ARCHETYPE_SLOT slot in slots)
			{
				if (slot.excludes != null)
				{
					foreach (ASSERTION slotExcludesAssertion in slot.excludes)
					{
						string excludePattern = GetAssertionPattern(slotExcludesAssertion);
						if (!String.IsNullOrEmpty(excludePattern))
						{
						    Regex regex = new Regex(excludePattern);
							Match match = regex.Match(candidateArchetypeId);
							if (match.Success)
							{
								// This slot excludes the candidate
								blocked = true;
								// Leaves only the assertion loop of this slot; the remaining slots
								// are still checked, which only repeats setting the flag.
								break;
							}
						}
					}
				}
			}
			// Now include match
			foreach (ARCHETYPE_SLOT slot in slots)
			{
				if (slot.includes != null)
				{
					foreach (ASSERTION slotIncludesAssertion in slot.includes)
					{
						string includePattern = GetAssertionPattern(slotIncludesAssertion);
						if (!String.IsNullOrEmpty(includePattern))
						{
						    // Splits on the escaped dot, so a full id pattern gives at least three
						    // tokens and a bare "concept.version" form gives exactly two.
						    string[] patternTokens = includePattern.Split(new string[]{"\\."}, StringSplitOptions.RemoveEmptyEntries);
							// An include written with unescaped dots after the "openEHR-EHR-"
							// prefix yields fewer than three tokens and is rejected with an
							// exception rather than matched loosely.
							if (patternTokens.Length < 3)
							{
								if (includePattern.StartsWith(@"openEHR\-EHR\-") || includePattern.StartsWith(@"openEHR-EHR-"))
								{
									throw new Exception(String.Format(@"Unexpected slot include expression. Most likely the expression (""{0}"") should have delimited the dot between the 3rd and 4th tokens of the target archetype ID regex", includePattern));
								}
							}
							// Example: "blood_pressure\.v1" on a slot of type OBSERVATION is
							// expanded to
							// "[a-zA-Z0-9_]*\-[a-zA-Z0-9_]*\-OBSERVATION\.blood_pressure\.v1",
							// with the concept lower-cased.
							if (patternTokens.Length == 2)
							{
								// An abbreviated archetype ID pattern is expanded to a full one
								includePattern = String.Format(@"[a-zA-Z0-9_]*\-[a-zA-Z0-9_]*\-{0}\.{1}\.{2}", 
										slot.rm_type_name, patternTokens[0].ToLowerInvariant(), patternTokens[1]);
							}
							Regex regex = new Regex(includePattern);
							Match match = regex.Match(candidateArchetypeId);
							if (match.Success)
							{
								// Found the slot that matches the candidate
								return slot;
							}
						}
					}
				}
			}
			// Reached only when no include pattern matched; an excluded candidate gets no slot
			// from the type-based fallback.
			if (blocked)
				// Explicitly excluded
				return null;

			// List explictly blocked, anything included not currently archetyped?
		    string[] childIdTokens = SplitSingleArchetypeId(candidateArchetypeId);
		    string candidateRmType = childIdTokens[2].ToUpperInvariant();

		    foreach (ARCHETYPE_SLOT slot in slots)
		    {
				// Abstract slot types accept the concrete types listed in each case; any other
				// slot type must equal the candidate type, ignoring case.
				switch(slot.rm_type_name.ToUpperInvariant())
				{
					case "CONTENT_ITEM":
						// Any parent could accept a SECTION, OBSERVATION, ACTION, INSTRUCTION, EVALUATION or ADMIN_ENTRY as Slot
						if (candidateRmType == "SECTION"
						    || candidateRmType == "OBSERVATION"
						    || candidateRmType == "EVALUATION"
						    || candidateRmType == "ACTION"
						    || candidateRmType == "INSTRUCTION"
						    || candidateRmType == "ADMIN_ENTRY")
							return slot;
						break;
					case "ENTRY":
						// Any parent could accept an OBSERVATION, ACTION, INSTRUCTION, EVALUATION or ADMIN_ENTRY as Slot
						if (candidateRmType == "OBSERVATION"
						    || candidateRmType == "EVALUATION"
						    || candidateRmType == "ACTION"
						    || candidateRmType == "INSTRUCTION"
						    || candidateRmType == "ADMIN_ENTRY")
							return slot;		
						break;
					case "CARE_ENTRY":
						// Any parent could accept an OBSERVATION, EVALUATION, ACTION or INSTRUCTION as Slot
						if (candidateRmType == "OBSERVATION"
						    || candidateRmType == "EVALUATION"
						    || candidateRmType == "ACTION"
						    || candidateRmType == "INSTRUCTION")
							return slot;
						break;
					case "ITEM":
						// NB! ITEM includes CLUSTER and ELEMENT because of inheritance.
						if (candidateRmType == "ELEMENT"
						    || candidateRmType == "CLUSTER")
							return slot;
						break;
					case "ITEM_STRUCTURE":
						if (candidateRmType == "ITEM_TREE"
						    || candidateRmType == "ITEM_LIST"
						    || candidateRmType == "ITEM_SINGLE"
						    || candidateRmType == "ITEM_TABLE")
							return slot;		
						break;
					default:
						if (candidateRmType.Equals(slot.rm_type_name,
                                                  StringComparison.InvariantCultureIgnoreCase))
							return slot;
						break;
				}
			}
			return null;
		}

		/// <summary>
		/// Checks that a given slot accepts an archetype having a given id.
		/// </summary>
		/// <param name="slot">Constraints on an archetype</param>
		/// <param name="candidateArchetypeId">Id of an archetype</param>
		/// <returns>True if the slot accepts the archetype</returns>
		public static bool SlotAllowsArchetype(ARCHETYPE_SLOT slot, 
                                      string candidateArchetypeId)
		{
			List<ARCHETYPE_SLOT> slots = new List<ARCHETYPE_SLOT>();
			slots.Add(slot);
			return SlotsAllowArchetype(slots, candidateArchetypeId) != null;
		}

		public static string GetAssertionPattern(ASSERTION assertion)
		{
			string pattern = null;
			{
				EXPR_BINARY_OPERATOR ebo = assertion.expression as EXPR_BINARY_OPERATOR;
				if (ebo != null)
				{
					EXPR_LEAF el = ebo.right_operand as EXPR_LEAF;
					if (el != null)
					{
						C_STRING labelString = el.item as C_STRING;
						// Swaps ".*" and "\." out for placeholders, escapes every remaining bare
						// dot, then puts both back, so wildcards and already escaped dots survive.
						// Example: "openEHR-EHR-CLUSTER.device.v1" becomes
						// "openEHR-EHR-CLUSTER\.device\.v1".
						pattern = labelString.pattern
						   .Replace(".*", " * ").Replace("\\.", " \\ ").Replace(".", "\\.").Replace(" \\ ", "\\.").Replace(" * ", ".*");
					}
				}
			}
			return pattern;
		}

		/// <summary>
		/// Checks an archetype ID for validity
		/// </summary>
		/// <param name="testArchetypeId">Archetype ID to be tested for validity</param>
		/// <returns>True if Archetype ID is valid</returns>
		public static bool ArchetypeIdIsValid(string testArchetypeId)
		{
			Check.Require(!String.IsNullOrEmpty(testArchetypeId));
			Match match = ArchetypeIdRegex.Match(testArchetypeId);
			return match.Success;
		}

		public static string[] SplitSingleArchetypeId(string archetypeId)
		{
			Check.Require(!String.IsNullOrEmpty(archetypeId));
			string[] token = null;
			Match match = ArchetypeIdRegex.Match(archetypeId);
			if (match.Success)
			{
				token = new string[ArchetypeIdRegexGroups.Length];
				Group referenceModel = match.Groups[ArchetypeIdRegexGroups[0]];
				token[0] = referenceModel.Value;
				Group referenceDomain = match.Groups[ArchetypeIdRegexGroups[1]];
				token[1] = referenceDomain.Value;
				Group referenceType = match.Groups[ArchetypeIdRegexGroups[2]];
				token[2] = referenceType.Value;
				Group domainConcept = match.Groups[ArchetypeIdRegexGroups[3]];
				token[3] = domainConcept.Value;
				Group version = match.Groups[ArchetypeIdRegexGroups[4]];
				token[4] = version.Value;
			}
			// Null when the id does not match, otherwise five tokens.
			return token;
		}

	    /// <summary>
	  	/// Checks whether a node allows multiple instances
	  	/// </summary>
		/// <param name="node">Node to check for cardinality</param>
		/// <returns>True if the node allows multiple instances</returns>
		public static bool ArchetypeNodeAllowsMultiples(C_OBJECT node)
		{
			Check.Require(node.occurrences != null);
			// An unspecified upper bound that is also not unbounded counts as not allowing
			// multiples.
			return node.occurrences.upper_unbounded 
					|| (node.occurrences.upperSpecified 
					    && node.occurrences.upper > 1);
		}

		/// <summary>
		/// Gets constrained name or code
		/// </summary>
		/// <param name="c_object"></param>
		/// <param name="termDefs"></param>
		/// <returns></returns>
		public static string GetConstrainedName(
            C_OBJECT c_object, ARCHETYPE_TERM[] termDefs)
		{
			// Returns the term text for the constrained code when one exists, otherwise the raw
			// constrained value, which may itself be a literal name or null.
			string constrained = GetConstrainedNameOrCode(c_object, termDefs);
			if(!String.IsNullOrEmpty(constrained))
			{
				string text = GetArchetypeTermText(constrained, termDefs);
				if(!String.IsNullOrEmpty(text))
				{
					return text;
				}			
			}
			return constrained;
		}
		
		/// <summary>
		/// Gets constrained name or code
		/// </summary>
		/// <param name="c_object"></param>
		/// <param name="termDefs"></param>
		/// <returns></returns>
		public static string GetConstrainedNameOrCode(
            C_OBJECT c_object, ARCHETYPE_TERM[] termDefs)
		{
			// Follows name/value for a constrained string and returns its first list entry; when
			// that child is not a primitive, looks for a defining_code on the name object instead
			// and returns its first code only when the terminology is "local".
			C_COMPLEX_OBJECT c_complex = c_object as C_COMPLEX_OBJECT;
			if (c_complex != null && c_complex.attributes != null)
			{
				C_ATTRIBUTE nameAttr = AttributeInListNamed(
						new List<C_ATTRIBUTE>(c_complex.attributes), "name");
				if (nameAttr != null 
				    && nameAttr.children != null
				    && nameAttr.children.Length > 0)
				{
					C_COMPLEX_OBJECT nameItem 
					    = nameAttr.children[0] as C_COMPLEX_OBJECT;
					if(nameItem != null && nameItem.attributes != null)
					{
						C_ATTRIBUTE valueAttr = AttributeInListNamed(
										new List<C_ATTRIBUTE>(nameItem.attributes), 
                                        "value");
						if(valueAttr != null
						   && valueAttr.children != null
						   && valueAttr.children.Length > 0)
						{
							C_PRIMITIVE_OBJECT codeItem
								= valueAttr.children[0] as C_PRIMITIVE_OBJECT;
							if (codeItem != null && codeItem.item != null)
							{
								C_STRING codeString = codeItem.item as C_STRING;
								if(codeString != null 
								   && codeString.list != null
								   && codeString.list.Length > 0)
								{
									return codeString.list[0];
								}
							}
							else
							{
								C_COMPLEX_OBJECT localCodeItem
									= nameAttr.children[0] as C_COMPLEX_OBJECT;
								if (localCodeItem != null 
								    && localCodeItem.attributes != null)
								{
									C_ATTRIBUTE localValueAttr 
										= AttributeInListNamed(
									new List<C_ATTRIBUTE>(localCodeItem.attributes),
                                        "defining_code");
									if (localValueAttr != null 
									    && localValueAttr.children != null
									    && localValueAttr.children.Length > 0)
									{
										C_CODE_PHRASE localCode 
											= localValueAttr.children[0] as C_CODE_PHRASE;
										if (localCode != null
										    && localCode.code_list 
										    	 != null
										    && localCode.code_list.Length > 0
										    && localCode.terminology_id 
										    	 != null
										    && localCode.terminology_id.value 
										    	 == "local")
										{
											return localCode.code_list[0];
										}
									}
								}
							}
						}
					}
				}
			}
			return null;
		}
		
		/// <summary>
		/// Gets Archetype term text
		/// </summary>
		/// <param name="atCode"></param>
		/// <param name="termDefs"></param>
		/// <returns></returns>
		public static string GetArchetypeTermText(string atCode, ARCHETYPE_TERM[] termDefs)
		{	
			return GetArchetypeTermItem(atCode, termDefs, "text");
		}

		/// <summary>
		/// Gets Archetype term description
		/// </summary>
		/// <param name="atCode"></param>
		/// <param name="termDefs"></param>
		/// <returns></returns>
		public static string GetArchetypeTermDescription(string atCode, ARCHETYPE_TERM[] termDefs)
		{	
			return GetArchetypeTermItem(atCode, termDefs, "description");
		}

		/// <summary>
		/// Gets Archetype term annotation
		/// </summary>
		/// <param name="atCode"></param>
		/// <param name="termDefs"></param>
		/// <returns></returns>
		public static string GetArchetypeTermAnnotation(string atCode, ARCHETYPE_TERM[] termDefs)
		{	
			return GetArchetypeTermItem(atCode, termDefs, "annotation");
		}

		/// <summary>
		/// Gets Archetype term item
		/// </summary>
		/// <param name="atCode"></param>
		/// <param name="termDefs"></param>
		/// <returns></returns>
		public static string GetArchetypeTermItem(string atCode, 
            ARCHETYPE_TERM[] termDefs, string itemName)
		{
			string termText = null;
			ARCHETYPE_TERM termDef = GetArchetypeTerm(atCode, termDefs);
			if (termDef != null && termDef.items != null)
			{
				StringDictionaryItem textItem = GetArchetypeTermItem(termDef, itemName);
				if (textItem != null && !String.IsNullOrEmpty(textItem.Value))
				{
					termText = textItem.Value;
				}
			}
			return termText;
		}
		
		/// <summary>
		/// Gets operational template binding item
		/// </summary>
		/// <param name="bindingCode"></param>
		/// <param name="constraintBindings"></param>
		/// <returns></returns>
		public static CONSTRAINT_BINDING_ITEM GetConstraintBindingItem(
			string bindingCode, ConstraintBindingSet[] constraintBindings,
			out string firstTerminologyMatch)
		{
			foreach(ConstraintBindingSet cbs 
                in constraintBindings)
			{
				foreach(CONSTRAINT_BINDING_ITEM cbi 
                    in cbs.items)
				{
					if(cbi.code == bindingCode)
					{
						firstTerminologyMatch = cbs.terminology;
						return cbi;
					}
				}
			}
			firstTerminologyMatch = "";
			return null;
		}
		
		/// <summary>
		/// Gets Archetype term 
		/// </summary>
		/// <param name="atCode"></param>
		/// <param name="termDefs"></param>
		/// <returns></returns>
		public static ARCHETYPE_TERM GetArchetypeTerm(string atCode, ARCHETYPE_TERM[] termDefs)
		{
			foreach (ARCHETYPE_TERM atd in termDefs)
			{
				if (atd.code == atCode)
				{
					return atd;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets Archetype term item
		/// </summary>
		/// <param name="termDef"></param>
		/// <param name="itemName"></param>
		/// <returns></returns>
		public static StringDictionaryItem GetArchetypeTermItem(ARCHETYPE_TERM termDef, string itemName)
		{
			foreach (StringDictionaryItem sdi in termDef.items)
			{
				if (sdi.id == itemName)
				{
					return sdi;
				}
			}
			return null;
		}

		/// <summary>
		/// Checks a complex object has a child attribute named as given, 
		/// if not adds one with given type.
		/// </summary>
		public static T EnsureChild<T>(C_COMPLEX_OBJECT archetypeComplexObj,
										string childAttributeName,
										string dvTypeName,
										Boolean attributeMandatory)
				where T : C_OBJECT, new()
		{
			Check.Require(archetypeComplexObj != null);
			
			C_ATTRIBUTE attribute = EnsureSingleAttribute(archetypeComplexObj, 
                                            childAttributeName, attributeMandatory);

			T child = EnsureChildWithName<T>(attribute, dvTypeName);
			return child;
		}


		/// <summary>
		/// Despite the name, matching is on RM type name via ChildWithRmTypeAndName; a new child is
		/// created with an empty node id and exactly-one occurrences and appended.
		/// </summary>
		public static T EnsureChildWithName<T>(C_ATTRIBUTE attribute, string targetTypeName)
				where T : C_OBJECT, new()
		{
			Check.Require(attribute != null);
			
			List<C_OBJECT> children = attribute.children == null ? 
                                      new List<C_OBJECT>(1) :
					new List<C_OBJECT>(attribute.children);
			T child = ChildWithRmTypeAndName<T>(children, targetTypeName);
			if (child == null)
			{
				child = new T();
				child.rm_type_name = targetTypeName;
				child.node_id = "";
				child.occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
				children.Add(child);
				// Children are held in an array, so the attribute's array is replaced to include
				// the new child.
				attribute.children = children.ToArray();
			}
			return child;
		}

		/// <summary>
		/// Finds a single attribute name, if it doesn't yet exist it is created.
		/// </summary>
		public static C_ATTRIBUTE EnsureSingleAttribute(C_COMPLEX_OBJECT archetypeComplexObj, 
                                                       string attributeName, Boolean mandatory)
		{
			Check.Require(archetypeComplexObj != null);
			
			List<C_ATTRIBUTE> attributeList = archetypeComplexObj.attributes == null ? 
							new List<C_ATTRIBUTE>(1) : 
							new List<C_ATTRIBUTE>(archetypeComplexObj.attributes);
			C_ATTRIBUTE attribute = AttributeInListNamed(attributeList, attributeName);
			if (attribute == null)
			{
                // A newly made attribute is always single-valued, with existence 1..1 when
                // mandatory and 0..1 otherwise.
                attribute = new C_SINGLE_ATTRIBUTE();
				attribute.rm_attribute_name = attributeName;
				attribute.existence = mandatory ? 
									OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval()
							     		: OperationalTemplateUtilities.CreateOptionalNonRepeatingInterval();
				attributeList.Add(attribute);
				archetypeComplexObj.attributes = attributeList.ToArray();
			}
			return attribute;
		}

        internal static string GetPathWithoutNames(string path)
        {
            // Paths that do not fit the pattern are rejected with ArgumentException rather than
            // returned unchanged.
            Match match = TemplatePathRegex.Match(path);
            if (!match.Success)
            {
                throw new ArgumentException(
                    String.Format("Failed to recognise data path: {0}.", path),
                                               "path");
            }
            // Remove any name values
            Group nodeNames = match.Groups["node_name"];
            foreach (Capture nodeNamesCapture in nodeNames.Captures)
            {
                // Each captured " and name/value='...'" is removed everywhere it occurs, leaving
                // e.g. "/items[at0001]".
                path = path.Replace(nodeNamesCapture.Value, "");
            }
            return path;
        }

        public static string GetRubricForConcept(
            string conceptCode, string language, 
            IConfigurationSource configSource)
        {
            ITerminologyServiceProvider tsp 
                = TerminologyServiceFactory.Create(configSource)
                    as ITerminologyServiceProvider;
            // Rubrics are always read from the "openehr" terminology of the configured service.
            ITerminologyAccess ta = tsp.Terminology("openehr");
            return ta.RubricForCode(conceptCode, language);
        }
    }
}
