/*
 * Places archetype roots declared in a template into a group of archetype slots and sets their
 * occurrences. Accept builds a visitor whose constructor does all the work, then returns how many
 * roots were placed. The constructor probes the shared TemplateConstraintsDictionary with keys
 * built from the template path and a four-digit counter. It inserts each fitting root into
 * attributeVisitor.children just after the object at cObjectIndex and records its path in
 * archetypeRootPaths. Each placed root then goes through SetOccurrencesOfArchetypeRoot; roots that
 * come from an embedded template first get their name and templated occurrences applied.
 */
using System;
using System.Collections.Generic;
using DesignByContract;
using OpenEhr.V1.Its.Xml.AM;

namespace Lanrafen.KnowledgeRepository.ArtefactBuilders.OperationalTemplate
{
    public class ArchetypeSlotGroupVisitor
    {
        private const string NAME_ATTRIBUTE_NAME = "name";
        private const string VALUE_ATTRIBUTE_NAME = "value";
        /// <summary>
        /// Count of roots placed so far; the constructor uses it to compute each insertion index,
        /// and SetOccurrencesOfArchetypeRoot uses it to tell the first fill from later ones.
        /// </summary>
        private int slotFills = 0;

        /// <summary>
        /// Runs the whole placement for one slot group and returns the number of roots inserted,
        /// which is zero when no dictionary entry fitted any slot.
        /// </summary>
        public static int Accept(List<ARCHETYPE_SLOT> slots,
                                  string templatePath,
                                  string archetypePath,
                                  C_ArchetypeRootVisitor archetypeRootVisitor,
                                  C_AttributeVisitor attributeVisitor,
                                  TemplateConstraintsDictionary pathConstraints,
                                  int cObjectIndex,
                                  OperationalTemplateBuilder builder, Dictionary<int, string> archetypeRootPaths)
        {
            // A null or empty slot list fails the contract check before any dictionary lookup.
            Check.Require(slots != null && slots.Count > 0);
            ArchetypeSlotGroupVisitor slotGroupVisitor = new ArchetypeSlotGroupVisitor(slots, templatePath, archetypePath, 
                archetypeRootVisitor, attributeVisitor, pathConstraints, cObjectIndex, builder, archetypeRootPaths);
            
            return slotGroupVisitor.slotFills;
        }

        private ArchetypeSlotGroupVisitor(List<ARCHETYPE_SLOT> slots,
                                  string templatePath,
                                  string archetypePath,
                                  C_ArchetypeRootVisitor archetypeRootVisitor,
                                  C_AttributeVisitor attributeVisitor,
                                  TemplateConstraintsDictionary pathConstraints,
                                  int cObjectIndex,
                                  OperationalTemplateBuilder builder, 
                                  Dictionary<int, string> archetypeRootPaths)
        {

            // The node id goes into the key only when the group is a single slot with a node id;
            // for several slots the keys carry the bare template path.
            string nodeSpecificator = string.Empty;
            if (slots.Count == 1 && !string.IsNullOrEmpty(slots[0].node_id))
            {
                nodeSpecificator = string.Format("[{0}]", slots[0].node_id);
            }

            int index = 0;
            // For templatePath "/items", node id at0001 and index 0 the keys are
            // "/items[at0001]#0000" and "/items#0000"; the loop stops at the first index for which
            // neither exists, so entries must be numbered from 0000 without gaps.
            var terIdentifier = string.Format("{0}{2}#{1}", templatePath, index.ToString("0000"), nodeSpecificator);
            var terIdentifierWithoutNode = string.Format("{0}#{1}", templatePath, index.ToString("0000"));
            TemplateConstraintsDictionaryItem pathDef = null;

            // look for archetype roots for each 'index' that fits with the slots
            // they must fit with the same index (of the same slot), though they remain fully constrainable in the template itself
            while (pathConstraints.ContainsKey(terIdentifier) || pathConstraints.ContainsKey(terIdentifierWithoutNode))
            {
                string path = null;
                // When both keys exist for the same index, the node-specific one wins.
                if (pathConstraints.ContainsKey(terIdentifier))
                {
                    pathDef = pathConstraints[terIdentifier];
                    path = terIdentifier;
                }
                else
                {
                    pathDef = pathConstraints[terIdentifierWithoutNode];
                    path = terIdentifierWithoutNode;
                }

                // Entries with neither root, including ones cleared by an earlier pass, are
                // skipped but still advance the counter.
                if (pathDef.ArchetypeRoot != null || pathDef.TemplateRoot != null)
                {
                    // prefer the archetype root; fall back to the embedded template root
                    C_ARCHETYPE_ROOT cObject = pathDef.ArchetypeRoot;
                    if (cObject == null)
                    {
                        cObject = pathDef.TemplateRoot;
                        // Roots from an embedded template are recorded in archetypeRootPaths under
                        // this marker instead of their dictionary key.
                        path = "EMBEDDED_TEMPLATE";
                    }

                    // Picks the first slot that accepts the root's archetype id; a null result
                    // leaves the entry unplaced and untouched.
                    ARCHETYPE_SLOT firstFitt = OperationalTemplateUtilities.SlotsAllowArchetype(slots, cObject.archetype_id.value);
                    
                    if (firstFitt != null)
                    {
                        ++this.slotFills;

                        // Each root goes right after the slot object and after earlier fills,
                        // keeping dictionary order: with cObjectIndex 2 the first root lands at 3
                        // and the second at 4.
                        int newIndex = cObjectIndex + this.slotFills;
                        attributeVisitor.children.Insert(newIndex, cObject);

                        // Name and templated occurrences are applied only when the entry carries a
                        // template root.
                        if (pathDef.TemplateRoot != null)
                        {
                            ApplyNameConstraint(cObject, pathDef.Name);

                            // A missing template maximum is taken from the matched slot, and an
                            // unbounded slot upper becomes "*";
                            // ApplyTemplatedOccurrencesConstraint requires a minimum or a maximum
                            // to be present.
                            if (pathDef.Maximum == null && firstFitt.occurrences.upperSpecified)
                                pathDef.Maximum = firstFitt.occurrences.upper.ToString();
                            else if (pathDef.Maximum == null && firstFitt.occurrences.upper_unbounded)
                                pathDef.Maximum = "*";
                            ApplyTemplatedOccurrencesConstraint(cObject, pathDef.Minimum, pathDef.Maximum);
                        }

                        // Runs after the templated occurrences, so the slot bounds are merged into
                        // whatever the template set.
                        SetOccurrencesOfArchetypeRoot(cObject, attributeVisitor, firstFitt, newIndex);

                        // record which archetype root we put here (spilt from code above) so we can later use it to overlay WITHIN-Template constraints
                        archetypeRootPaths.Add(newIndex - slots.Count, path);

                        // Clearing the roots on the shared entry marks it as consumed, so another
                        // pass over the same dictionary skips it.
                        pathDef.ArchetypeRoot = null;
                        pathDef.TemplateRoot = null;
                    }
                }
            
                // continue searching
                ++index;
                terIdentifier = string.Format("{0}{2}#{1}", templatePath, index.ToString("0000"), nodeSpecificator);
                terIdentifierWithoutNode = string.Format("{0}#{1}", templatePath, index.ToString("0000"));
            }
        }

        /// <summary>
        /// Merges the slot's occurrences into the root's, then fills a missing upper bound by
        /// attribute name and sets the lower bound by whether this is the first fill; targetIndex
        /// is the root's position in attributeVisitor.children.
        /// </summary>
        private void SetOccurrencesOfArchetypeRoot(C_ARCHETYPE_ROOT archetypeRoot, C_AttributeVisitor attributeVisitor, ARCHETYPE_SLOT slot, int targetIndex)
        {
            // A root without occurrences takes the slot's interval through CloneObject instead of
            // merging.
            if (archetypeRoot.occurrences == null)
            {
                // NOTE: (26 Nov 2008) due to informal consensus we have changed this so if an archetree
                // doesn't contain occurrences, we just clone the archslot occurrences. 
                archetypeRoot.occurrences = (IntervalOfInteger)OperationalTemplateUtilities.CloneObject(slot.occurrences);
            }
            else
            {
                if (!archetypeRoot.occurrences.lowerSpecified && slot.occurrences.lowerSpecified)
                {
                    //No lower in archetree and lower in archslot => Use lower from archslot
                    archetypeRoot.occurrences.lowerSpecified = true;
                    archetypeRoot.occurrences.lower_unbounded = slot.occurrences.lower_unbounded;
                    archetypeRoot.occurrences.lower_included = slot.occurrences.lower_included;
                    archetypeRoot.occurrences.lower = slot.occurrences.lower;
                }
                else if (slot.occurrences.lowerSpecified && slot.occurrences.lower < archetypeRoot.occurrences.lower)
                {
                    //Lower in archetype and archslot => Use narrowest
                    archetypeRoot.occurrences.lower = slot.occurrences.lower;
                    archetypeRoot.occurrences.lower_included = slot.occurrences.lower_included;
                }

                // For upper bounds, a missing root upper takes the slot's; otherwise a smaller
                // slot upper replaces the root's, so root 5 and slot 3 give 3.
                if (!archetypeRoot.occurrences.upperSpecified && slot.occurrences.upperSpecified)
                {
                    //No upper in archetree and upper in archslot => Use upper from archslot
                    archetypeRoot.occurrences.upperSpecified = true;
                    archetypeRoot.occurrences.upper_included = slot.occurrences.upper_included;
                    archetypeRoot.occurrences.upper_unbounded = slot.occurrences.upper_unbounded;
                    archetypeRoot.occurrences.upper = slot.occurrences.upper;
                }
                else if (slot.occurrences.upperSpecified && slot.occurrences.upper < archetypeRoot.occurrences.upper)
                {
                    //Upper in archetree and archslot => Use narrowest
                    archetypeRoot.occurrences.upper = slot.occurrences.upper;
                    archetypeRoot.occurrences.upper_included = slot.occurrences.upper_included;
                }
            }

            // if the cardinality is still unbounded (e.g. in the archetree and the archslot both are unbounded) -> then bound it to max 1
            if (!archetypeRoot.occurrences.upperSpecified && !archetypeRoot.occurrences.upper_unbounded)
            {
                // An upper bound that is neither set nor marked unbounded becomes exactly 1,
                // inclusive, for these attribute names, and unbounded for every other name.
                if (attributeVisitor.AttributeName == "description"
                    || attributeVisitor.AttributeName == "instruction_details"
                    || attributeVisitor.AttributeName == "data"                    
                    || attributeVisitor.AttributeName == "item"
                    || attributeVisitor.AttributeName == "protocol")
                {
                    archetypeRoot.occurrences.upper = 1;
                    archetypeRoot.occurrences.upperSpecified = true;
                    archetypeRoot.occurrences.upper_included = true;
                    archetypeRoot.occurrences.upper_includedSpecified = true;
                }
                else
                {
                    archetypeRoot.occurrences.upper_unbounded = true;
                }
            }

            //Lowerbound=1 if description otherwise lowerbound=0
            if(this.slotFills > 1)
            {
                // From the second fill on, both this root and the root placed just before it at
                // targetIndex - 1 get lower 0, so none of several fills is mandatory.
                archetypeRoot.occurrences.lower = 0;
                //fix so archetype bound to other slot fills can function as required.
                attributeVisitor.children[targetIndex - 1].occurrences.lower = 0;
            }           
            else if (attributeVisitor.AttributeName == "description"
                || attributeVisitor.AttributeName == "instruction_details"
                || attributeVisitor.AttributeName == "data"
                || attributeVisitor.AttributeName == "item")
            {
                // A single fill under these attributes gets lower 1; unlike the upper-bound rule
                // above, protocol is not in this list and gets 0.
                archetypeRoot.occurrences.lower = 1;
            }
            else
            {
                archetypeRoot.occurrences.lower = 0;
            }

            // Whichever branch ran, the lower bound ends up bounded, specified and inclusive.
            archetypeRoot.occurrences.lower_unbounded = false;
            archetypeRoot.occurrences.lowerSpecified = true;
            archetypeRoot.occurrences.lower_included = true;
            archetypeRoot.occurrences.lower_includedSpecified = true;
        }

        /// <summary>
        /// Adds a closed single-value string constraint on the node's name/value and makes the name
        /// attribute mandatory; a null or empty name leaves the node unchanged.
        /// </summary>
        private void ApplyNameConstraint(C_COMPLEX_OBJECT templateNode, string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            C_PRIMITIVE_OBJECT c_string = new C_PRIMITIVE_OBJECT();
            c_string.rm_type_name = "STRING";
            // The primitive gets mandatory, non-repeating occurrences from
            // CreateMandatoryNotRepeatingInterval.
            c_string.occurrences = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
            c_string.node_id = "";

            C_STRING item = new C_STRING();
            c_string.item = item;
            item.list = new string[1];
            item.list[0] = name; //Elements name
            // With list_open false, the listed name is the only allowed value.
            item.list_open = false;

            // when apply to nodes (dsa, evt, etc) constrain the subnodes (instead of the node itself so that the nonspecialized types can be line plugged)
            ConstraintObjectBuilder.ApplyDataValuePrimitiveConstraint(templateNode, NAME_ATTRIBUTE_NAME,
                                                                      VALUE_ATTRIBUTE_NAME, c_string);
            // update existence of the constraint for the name attribute
            var ns = new System.Collections.Generic.List<C_ATTRIBUTE>(templateNode.attributes);
            // The name attribute is looked up after ApplyDataValuePrimitiveConstraint has run, and
            // its existence is then set to mandatory.
            var a = OperationalTemplateUtilities.AttributeInListNamed(ns, NAME_ATTRIBUTE_NAME);
            a.existence = OperationalTemplateUtilities.CreateMandatoryNotRepeatingInterval();
        }

        /// <summary>
        /// Apply templated occurrences constraints to a target template node.
        /// </summary>
        /// <remarks>At least one of the two parameters must NOT be null!</remarks>
        private void ApplyTemplatedOccurrencesConstraint(C_OBJECT c_object, string minString, string maxString)
        {
            Check.Require(!string.IsNullOrEmpty(minString) || !string.IsNullOrEmpty(maxString),
                "minString and maxString may not BOTH be null/empty.");

            // min and max stay 0 unless parsed; "*" marks that side unbounded, and any other
            // non-empty text must parse as an invariant-culture integer, or an exception naming
            // the text is thrown.
            int min = 0;
            int max = 0;
            bool maxSpecified = false;
            if (!string.IsNullOrEmpty(maxString) && maxString != "*")
            {
                if (!Int32.TryParse(maxString, System.Globalization.NumberStyles.Integer,
                                    System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out max))
                    throw new System.Exception("Maximum invalid: " +
                        string.Format("Could not convert '{0}' into type {1}.", maxString, "INTEGER")); //Firsthand exc is "input string not in correct format" lacking position data
                maxSpecified = true;
            }

            bool minSpecified = false;
            if (!string.IsNullOrEmpty(minString) && minString != "*")
            {
                if (!Int32.TryParse(minString, System.Globalization.NumberStyles.Integer,
                                    System.Globalization.CultureInfo.InvariantCulture.NumberFormat, out min))
                    throw new System.Exception("Minimum invalid: " +
                        string.Format("Could not convert '{0}' into type {1}.", minString, "INTEGER")); //Firsthand exc is "input string not in correct format" lacking position data
                minSpecified = true;
            }

            if (!maxSpecified && !minSpecified && maxString != "*" && minString != "*")
                return;

            // Missing occurrences start from CreateZeroToManyInterval, and only the sides given
            // below are overwritten, so a null or empty side keeps the value it already had.
            if (c_object.occurrences == null)
                c_object.occurrences = OperationalTemplateUtilities.CreateZeroToManyInterval();

            // For example, min "1" with max "*" gives lower 1 inclusive and an unbounded upper
            // with its inclusion flags cleared.
            if (minSpecified)
            {
                c_object.occurrences.lowerSpecified = true;
                c_object.occurrences.lower_unbounded = false;
                c_object.occurrences.lower = min;
                c_object.occurrences.lower_includedSpecified = true;
                c_object.occurrences.lower_included = true;
            }
            else if (minString == "*")
            {
                c_object.occurrences.lowerSpecified = false;
                c_object.occurrences.lower_unbounded = true;
                c_object.occurrences.lower = 0; // just to zero-fill it
                c_object.occurrences.lower_includedSpecified = false;
                c_object.occurrences.lower_included = false;
            }

            if (maxSpecified)
            {
                c_object.occurrences.upperSpecified = true;
                c_object.occurrences.upper_unbounded = false;
                c_object.occurrences.upper = max;
                c_object.occurrences.upper_includedSpecified = true;
                c_object.occurrences.upper_included = true;
            }
            else if (maxString == "*")
            {
                c_object.occurrences.upperSpecified = false;
                c_object.occurrences.upper_unbounded = true;
                c_object.occurrences.upper = 0; // just to zero-fill it
                c_object.occurrences.upper_includedSpecified = false;
                c_object.occurrences.upper_included = false;
            }
        }
    }
}
