/*
 * Manages the archetype part of the template tree: it checks archetype digests, loads archetypes
 * into tree nodes, clones nodes and turns tree edits into template statements. AddArchetype loads
 * an object through EHR_Reader, caches its term bindings in _termBindings and caps its
 * occurrences. It then uses AddPathsToTree to build a child node for every contained object and
 * inserts the result into a node collection. CloneFragment handles template roots, archetype roots
 * and inner nodes differently, then links each clone to its source and marks the control dirty.
 * GetRules walks the tree depth first and emits one statement per changed node, and
 * IsEmptyStatement filters out statements that carry nothing but a path. Errors are collected in
 * the shared DocumentErrors list and shown either in a message box or through the displayErrors
 * event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Xml.Serialization;
using EhrClasses;
using EhrClasses.openEHR.Common;
using EhrClasses.openEHR.Common.Generic;
using EhrClasses.openEHR.Data_structures;
using EhrClasses.openEHR.Data_structures.Constraints;
using EhrClasses.openEHR.Data_types;
using EhrClasses.openEHR.Data_types.Constraints;
using EhrReaders;
using EhrReaders.Template;
using Lanrafen.KnowledgeTools.ArchetypeBuilder;
using TemplateTool.Annotations;
using TemplateTool.Documentation;
using COMPOSITION = EhrClasses.COMPOSITION;

namespace TemplateTool {
    public partial class templateDisplay : UserControl {

        /// <summary>
        /// Returns None when integrity checks are switched off or no checks are given, and Yes when
        /// every stored digest matches the repository metadata. Otherwise it returns the user's
        /// Yes/No answer to the continue prompt.
        /// </summary>
        DialogResult ValidateIntegrity(ObjectIntegrity[] integrityChecks) {
            var result = DialogResult.None;
            if (Repository.UseIntegrityChecks && integrityChecks != null) {
                result = DialogResult.Yes;
                var cursor = Cursor;
                Cursor = Cursors.WaitCursor;
                try {
                    // The foreach casts each ObjectIntegrity to ArchetypeIntegrity. An element of
                    // another type throws InvalidCastException, which the catch below turns into a
                    // No result.
                    foreach (ArchetypeIntegrity integrity in integrityChecks) {
                        var archetypeIdentifier = new ARCHETYPE_ID(integrity.archetype_id);
                        var md5 = _repository.ArchetypeMetaData(archetypeIdentifier);
                        // A mismatch does not stop the loop, so every mismatching archetype is
                        // recorded before the single prompt is shown.
                        if (integrity.digest.Value != md5.ArchetypeDigest) {
                            result = DialogResult.No;
                            DocumentErrors.AddError(md5.ArchetypeId + " integrity check mismatch");
                        }
                    }
                }

                catch (Exception ex) {
                    // Any failure while building the id or reading metadata also yields No, and
                    // its message is added so the user still gets the continue prompt.
                    result = DialogResult.No;
                    DocumentErrors.AddError(ex.Message);
                }
                // The catch swallows every exception, so the saved cursor is always restored here.
                Cursor = cursor;
                if (result == DialogResult.No) {
                    // GetAndClearErrors empties the shared list, so the errors shown here are not
                    // reported again later.
                    result = MessageBox.Show(DocumentErrors.GetAndClearErrors() + "\r\n\r\nDo you want to continue?",
                        "Integrity check mismatch", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
            }
            return result;
        }

        /// <summary>
        /// Without a subscribed displayErrors handler nothing happens and the errors stay in
        /// DocumentErrors.
        /// </summary>
        void DisplayErrorsInWindow(string parent) {
            if (displayErrors != null) {
                var ev = new DisplayErrorsEventArgs(parent) {
                    ErrorText = DocumentErrors.GetAndClearErrors()
                };
                displayErrors(this, ev);
            }
        }

        /// <summary>
        /// Returns the new node, or null when the user cancels or the clone fails. On success the
        /// clone becomes the selected node, IsDirty is set, and ClonedParent and ClonedChildren
        /// link the clone and its source in both directions.
        /// </summary>
        [SuppressMessage("ReSharper", "PossibleUnintendedReferenceComparison")]
        public TreeEhrNode CloneFragment([NotNull] TreeEhrNode nodeToClone, string name) {
            var pathPrefix = nodeToClone.EhrObject != null ? nodeToClone.EhrObject.PathPrefix : string.Empty;
            TreeEhrNode nd = null;
            if (nodeToClone.IsTemplateRoot()) {
                // A template root is re-added as an embedded template straight after the source,
                // with the same template id, name, archetype id, prefix and occurrences.
                nd = AddEmbeddedTemplate(nodeToClone.TemplateId, nodeToClone.EhrObject.TemplateName.Text, ((OBJECT_ID)((Archetyped)nodeToClone.EhrObject).ArchetypeID).Value, (TreeEhrNode)nodeToClone.Parent, pathPrefix, nodeToClone.EhrObject.Occurrences, nodeToClone.Index + 1);
            } else if (nodeToClone.IsArchetypeRoot()) {
                // Yes keeps the added template constraints by copying the node's template
                // definition. No loads the archetype again as a plain archetype node. Cancel
                // leaves nd null, so the shared tail below is skipped.
                var choices = MessageBox.Show(string.Format(InternationalisationText.CloneNodeAndAllAddedConstraints, nodeToClone.Text), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (choices) {
                    case DialogResult.Cancel:
                        // no cloning
                        break;
                    case DialogResult.Yes: {
                        //unchanged clone of archetype as new template node
                        var embeddedTemplate = new TEMPLATE();
                        embeddedTemplate.definition = GetTemplateDefinition(nodeToClone);
                        // With no template definition there are no constraints to carry over, so
                        // this falls back to loading the bare archetype, as the No case does.
                        if (embeddedTemplate.definition != null) {
                            nd = AddTemplate(embeddedTemplate, nodeToClone.Parent.Nodes, nodeToClone.Index + 1, pathPrefix, false, nodeToClone.EhrObject.Occurrences, true);
                        } else {
                            var archetypeIndex = AddArchetype(((Archetyped)nodeToClone.EhrObject).ArchetypeID, nodeToClone.Parent.Nodes, nodeToClone.Index + 1, nodeToClone.EhrObject.Occurrences, pathPrefix, true);
                            // AddArchetype returns the index of the node it inserted, and that
                            // index is used to fetch the node back from the parent's collection.
                            nd = (TreeEhrNode)nodeToClone.Parent.Nodes[archetypeIndex];
                        }
                        break;
                    }
                    case DialogResult.No:
                        //complete clone of archetype as new archetype node
                        var index = AddArchetype(((Archetyped)nodeToClone.EhrObject).ArchetypeID, nodeToClone.Parent.Nodes, nodeToClone.Index + 1, nodeToClone.EhrObject.Occurrences, pathPrefix, true);
                        nd = (TreeEhrNode)nodeToClone.Parent.Nodes[index];
                        break;
                }
            } else {
                var c = nodeToClone.EhrObject;
                if (c != null) {
                    EHR_OBJECT ecc;
                    try {
                        
                        // Archetyped objects are cloned with the same parent and prefix. Other
                        // objects get a fresh prototype from their parent at "/prefix[nodeId]",
                        // for example prefix "items" with node id "at0004" gives "/items[at0004]".
                        if (c.IsArchetyped) {
                            ecc = c.Clone(c.Parent, c.PathPrefix);
                        } else {
                            // Only an Existing source is moved to Cloned, and this changes the
                            // status of the original object before the prototype is made.
                            if (c.Status==EHR_OBJECT.ObjectStatus.Existing) {
                                c.Status=EHR_OBJECT.ObjectStatus.Cloned;
                            }

                            ecc = ((EHR_OBJECT)c.Parent).GetPrototypeAtPath($"/{c.PathPrefix}[{c.NodeID}]");
                            if (!string.IsNullOrEmpty(name)) {
                                
                                // The name argument is applied only to non-archetyped clones.
                                // Archetyped results are renamed from their Meaning in the shared
                                // tail below.
                                ecc.Name.Text=name;
                            }
                        }
                    } catch (Exception ex) {
                        if (CanDisplayMessageBox) {
                            MessageBox.Show(string.Format(InternationalisationText.UnableToCloneEx, c.Name, ex.Message), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        // Errors gathered during the failed clone are discarded so they do not
                        // appear in later reports.
                        DocumentErrors.GetAndClearErrors();
                        return null;
                    }
                    if (ecc != null) {
                        nd = new TreeEhrNode(ecc);
                        AddPathsToTree(ecc, nd);
                        nd.DisplaySlots();
                        if (!ecc.IsArchetyped) {
                            nd.SetCloned();
                        }
                        // The clone is inserted after the run of cloned siblings that follows the
                        // source, so repeated clones of one node appear in the order they were
                        // made.
                        nodeToClone.Parent.Nodes.Insert(GetLastClonedNode(nodeToClone).Index + 1, nd);
                    } else {
                        if (CanDisplayMessageBox) {
                            MessageBox.Show(string.Format(InternationalisationText.UnableToClone, c.Name), InternationalisationText.OceanTemplateDesigner, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        return null;
                    }
                }
            }
            if (nd != null) {
                IsDirty = true;
                if (nd.EhrObject.IsArchetyped) {
                    nd.SetItemName(nd.EhrObject.Meaning, true);
                }
                nd.EnsureVisible();
                tvTemplate.SelectedNode = nd;
                ShowContainers(nd);
                nd.ClonedParent = nodeToClone;
                nodeToClone.ClonedChildren.Add(nd);
            }
            return nd;
        }

        /// <summary>
        /// Walks forward over consecutive cloned siblings. For siblings A, A', A'', B where A' and
        /// A'' are cloned, starting at A gives A''. If the next sibling is not cloned, the start
        /// node itself is returned.
        /// </summary>
        TreeEhrNode GetLastClonedNode(TreeEhrNode nodeToClone) {
            TreeEhrNode tmpNode = nodeToClone;
            TreeEhrNode retVal = nodeToClone;
            do {
                retVal = tmpNode;
                tmpNode = tmpNode.NextNode as TreeEhrNode;
            } while (tmpNode != null && tmpNode.IsCloned());
            return retVal;
        }

        /// <returns>Index of added tree node</returns>
        public int AddArchetype(ARCHETYPE_ID an_archetype_id, TreeNodeCollection a_node_collection, int insertAt, Occurrences an_occurrences, string a_path_prefix, bool cloning)
        {
            // Loads the archetype, warns on a digest mismatch, caches term bindings and caps
            // occurrences, then builds and inserts its subtree. Returns the inserted node's index;
            // any loading failure is rethrown as a localized ErrorLoading message.
            int retVal = -1;
             EHR_OBJECT an_object = null;
             try {
                an_object = EHR_Reader.MakeObject(an_archetype_id);

                // A checksum mismatch is only a warning and loading continues. When no message box
                // may be shown, the warning goes to DocumentErrors instead.
                if (Repository.UseIntegrityChecks && !Repository.ArchetypeMetaData(an_archetype_id).IsArchetypeDigestValid) {
                    var msg = an_archetype_id.Value + " archetype checksum does not match content.";
                    if (CanDisplayMessageBox) {
                        MessageBox.Show(msg, "Archetype checksum mismatch", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    } else {
                        DocumentErrors.AddError(msg);
                    }
                }

                // Term bindings are read from EHR_Reader right after MakeObject and kept once per
                // archetype id; a later load of the same id keeps the first entry.
                if (an_object != null && !_termBindings.ContainsKey(an_archetype_id.Value)) {
                    _termBindings.Add(an_archetype_id.Value, EHR_Reader.TermBindings);
                }
              }
            catch (Exception ex) {
              // The original exception survives only as its message inside the localized text.
              throw new Exception(string.Format(InternationalisationText.ErrorLoading, an_archetype_id.ToString(), ex.Message));
            }
            if (an_object != null) {
              an_object.PathPrefix = a_path_prefix;
              // Occurrences are only ever narrowed at the upper bound, and MinVal is left alone.
              // An archetype 0..* under a limit of max 1 becomes max 1; max 5 under limit 3
              // becomes 3; max 2 under limit 3 stays 2.
              if (an_occurrences != null && an_occurrences.HasMaxVal) {
                if (an_object.Occurrences.MaxVal > an_occurrences.MaxVal || !an_object.Occurrences.HasMaxVal) {
                  an_object.Occurrences.MaxVal = an_occurrences.MaxVal;
                  an_object.Occurrences.HasMaxVal = true;
                }
              }


              var archetypeNode = new TreeEhrNode(an_object);
              AddPathsToTree(an_object, archetypeNode);
              archetypeNode.DisplaySlots();

              // A negative insertAt appends the node to the end of the collection.
              if (insertAt > -1) {
                a_node_collection.Insert(insertAt, archetypeNode);
              } else {
                a_node_collection.Add(archetypeNode);
              }

              // A top-level node has no Parent, so it keeps its own text instead of being renamed
              // from Meaning.
              if (archetypeNode.Parent != null) archetypeNode.SetItemName(archetypeNode.EhrObject.Meaning, cloning);
              archetypeNode.EnsureVisible();
              ShowContainers(archetypeNode);
              // Index is read after insertion, so an appended node reports the last position in
              // the collection.
              retVal = archetypeNode.Index;
            } else {
              throw new Exception(string.Format(InternationalisationText.ErrorLoading, an_archetype_id.ToString(), InternationalisationText.ErrorNoArchetypeObject));
            }
            return retVal;
        }

        /// <summary>
        /// Recurses through every descendant so that each Slot node is made visible; EnsureVisible
        /// expands the slot's ancestors.
        /// </summary>
        void ShowContainers(TreeEhrNode a_node) {
            foreach (TreeEhrNode local in a_node.Nodes) {
                if (local.EhrNodeType == TreeEhrNode.EhrType.Slot) {
                    local.EnsureVisible();
                }
                if (local.Nodes.Count > 0) {
                    ShowContainers(local);
                }
            }
        }

        /// <summary>
        /// Mirrors ContainedObjects recursively as child nodes. A non-persistent COMPOSITION also
        /// gets a context node, and an other_context subtree under it when present; that context
        /// node is added after the content children.
        /// </summary>
        void AddPathsToTree(EHR_OBJECT an_object, TreeEhrNode a_node) {
            var list = new ArrayList();
            // This is an exact type check, so subclasses of COMPOSITION do not get a context node.
            if (an_object.GetType() == typeof(COMPOSITION) && !((COMPOSITION)an_object).IsPersistent) {
                var contextNode = new TreeEhrNode(((COMPOSITION)an_object).Context);
                if (((COMPOSITION)an_object).Context.OtherContext != null) {
                    var otherContextNode = new TreeEhrNode(((COMPOSITION)an_object).Context.OtherContext);

                    contextNode.Nodes.Add(otherContextNode);
                    AddPathsToTree(((COMPOSITION)an_object).Context.OtherContext, otherContextNode);
                    otherContextNode.DisplaySlots();
                }
                list.Add(contextNode);
            }
            try {
                // For a HISTORY, PopulateAllEvents is called before its contained objects are
                // enumerated.
                if (openEhrClass.GetClassType(an_object.GetType().ToString()) == ClassType.History) {
                    ((HISTORY)an_object).PopulateAllEvents();
                }

                foreach (EHR_OBJECT obj in an_object.ContainedObjects()) {

                    if (obj != null) {
                        var childNode = new TreeEhrNode(obj);
                        AddPathsToTree(obj, childNode);
                        childNode.DisplaySlots();
                        a_node.Nodes.Add(childNode);
                    }
                }

            } catch (Exception) {
                // An exception stops adding the remaining children of this object but keeps those
                // already added. The error list is cleared, and the context node below is still
                // appended.
                DocumentErrors.GetAndClearErrors();

            }
            foreach (TreeNode node in list) {
                a_node.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Builds statements depth first with each node's template path. Slot children and their
        /// whole subtrees are skipped, although the node passed in is handled even if it is a slot.
        /// </summary>
        statement[] GetRules(TreeEhrNode a_node) {
            var list = new ArrayList();
            var item = new statement();
            item.path = a_node.TemplateArchetypePath(true);
            if (a_node.Updated && !a_node.IsArchetypeRoot()) {
                // max is emitted when boundedness differs or both are bounded with different
                // values. For example, an archetype 0..* changed to 0..3 has HasMaxOccurs true
                // against HasMaxVal false, so max becomes "3".
                if (a_node.HasMaxOccurs != a_node.EhrObject.Occurrences.HasMaxVal) {
                    item.max = a_node.MaxOccurs.ToString();
                } else if (a_node.HasMaxOccurs && a_node.MaxOccurs != a_node.EhrObject.Occurrences.MaxVal) {
                    item.max = a_node.MaxOccurs.ToString();
                }

                // max "0" excludes the node: only this statement is returned, with no min, name,
                // annotation or child statements.
                if ((item.max != null) && (item.max == "0")) {
                    list.Add(item);
                    return list.ToArray(typeof(statement)) as statement[];
                }
                // min is written only when it differs from the archetype's MinVal.
                if (a_node.MinOccurs != a_node.EhrObject.Occurrences.MinVal) {
                    item.min = a_node.MinOccurs.ToString();
                }
                if (a_node.HideOnForm) {
                    item.hide_on_form = true;
                    item.hide_on_formSpecified = true;
                }
                switch (a_node.EhrNodeType) {
                    case TreeEhrNode.EhrType.Locatable:
                        // A cloned locatable is named after its tree text and flagged as a clone;
                        // otherwise a non-empty ItemName becomes the name.
                        if (a_node.IsCloned()) {
                            item.clone = true;
                            item.cloneSpecified = true;
                            item.name = a_node.Text;
                        } else if (a_node.ItemName != "") {
                            item.name = a_node.ItemName;
                        }
                        if (a_node.HasCondition()) {
                            item.conditionalNode = a_node.Condition;
                        }
                        if (a_node.HasNameValuesChanged()) {
                            item.nameConstraint = a_node.GetNameConstraint();
                        } else if (a_node.NameConstraintQueryFromTemplate) {
                            item.nameConstraint = a_node.GetNameTerminologyConstraint();
                        }
                        // The runtime class name picks the extra constraints; classes not listed
                        // here get no default, value or event constraint.
                        switch (a_node.EhrObject.GetType().Name) {
                            case "ELEMENT": {
                                    if (a_node.Value != "") {
                                        item.@default = a_node.Value;
                                    }
                                    item.constraint = GetValueConstraint(a_node);
                                    if (a_node.HasTemplateNullFlavours()) {
                                        item.nullFlavourConstraint = a_node.GetNullConstraint();
                                    }
                                    break;
                                }
                            case "POINT_EVENT":
                            case "EVENT":
                            case "INTERVAL_EVENT": {
                                    if (a_node.HasTemplateEventConstraint()) {
                                        item.eventConstraint = a_node.EventConstraint;
                                    }
                                    break;
                                }
                        }
                        break;
                }
            }
            // The annotation is attached only when the statement has a path.
            if (!string.IsNullOrEmpty(a_node.Annotation) && !string.IsNullOrEmpty(item.path)) {
                item.annotation = a_node.Annotation;
            }
            // Statements with only a path are dropped, but the node's children are still visited.
            if (!this.IsEmptyStatement(item)) {
                list.Add(item);
            }
            foreach (TreeEhrNode node in a_node.Nodes) {
                if (!node.IsSlot()) {
                    list.AddRange(this.GetRules(node));
                }
            }
            return list.ToArray(typeof(statement)) as statement[];
        }

        /// <summary>
        /// Returns false for a NULL constraint type. Otherwise it returns true as soon as one flag
        /// matches a type from its list. For example, QUANTITY with changed units gives true, and
        /// when LimitTextToList is false, CODED_TEXT, INTERVAL, DATE and DATE_TIME always give
        /// true.
        /// </summary>
        bool HasValueConstraint(TreeEhrNode node) {
            CONSTRAINT.ConstraintType type = node.TemplateDataValueTyped.DataConstraint.DataConstraintType;
            switch (type) {
                case CONSTRAINT.ConstraintType.NULL:
                    return false;
                default: {
                        if (node.HasTemplateNumericRangeChanged() && ((type == CONSTRAINT.ConstraintType.QUANTITY) || (type == CONSTRAINT.ConstraintType.COUNT) || (type == CONSTRAINT.ConstraintType.TIME) || (type == CONSTRAINT.ConstraintType.MULTIMEDIA) || (type == CONSTRAINT.ConstraintType.PROPORTION))) {
                            return true;
                        }
                        if (node.DataConstraintQueryFromTemplate) {
                            switch (type) {
                                case CONSTRAINT.ConstraintType.INTERVAL:
                                case CONSTRAINT.ConstraintType.CODED_TEXT:
                                    return true;
                            }
                            // TERMINOLOGY_CODE counts only when the data constraint query comes
                            // from the template.
                            if (type == CONSTRAINT.ConstraintType.TERMINOLOGY_CODE) {
                                return true;
                            }
                        }
                        if (node.HasTemplateValuesChanged()) {
                            switch (type) {
                                case CONSTRAINT.ConstraintType.INTERVAL:
                                case CONSTRAINT.ConstraintType.CODED_TEXT:
                                    return true;
                            }
                            if (type == CONSTRAINT.ConstraintType.DATE_TIME || type == CONSTRAINT.ConstraintType.DATE) {
                                return true;
                            }
                        }
                        if (node.HasTemplateUnitsChanged() && ((type == CONSTRAINT.ConstraintType.QUANTITY) || (type == CONSTRAINT.ConstraintType.PROPORTION))) {
                            return true;
                        }
                        if (!node.AllowTerminologyLookUp) {
                            switch (type) {
                                case CONSTRAINT.ConstraintType.INTERVAL:
                                case CONSTRAINT.ConstraintType.CODED_TEXT:
                                    return true;
                            }
                            if (type == CONSTRAINT.ConstraintType.DATE_TIME || type == CONSTRAINT.ConstraintType.DATE) {
                                return true;
                            }
                        }
                        if (!node.LimitTextToList) {
                            switch (type) {
                                case CONSTRAINT.ConstraintType.INTERVAL:
                                case CONSTRAINT.ConstraintType.DATE_TIME:
                                case CONSTRAINT.ConstraintType.DATE:
                                    return true;
                            }
                            return type == CONSTRAINT.ConstraintType.CODED_TEXT;
                        }
                        // Reached only when LimitTextToList is true and no earlier rule matched.
                        return false;
                    }
            }
        }

        /// <summary>
        /// True when no optional field of the statement is set; path is not considered. The
        /// non-short-circuit | operators give the same result as || on these bool operands.
        /// </summary>
        bool IsEmptyStatement(statement s) {
            return
           !(!string.IsNullOrEmpty(s.annotation) |
             s.cloneSpecified |
             (s.conditionalNode != null) |
             (s.constraint != null) |
             !string.IsNullOrEmpty(s.@default) |
             (s.eventConstraint != null) |
             s.exclusiveSpecified |
             s.hide_on_formSpecified |
             !string.IsNullOrEmpty(s.max) |
             !string.IsNullOrEmpty(s.min) |
             !string.IsNullOrEmpty(s.name) |
             (s.nameConstraint != null) |
             (s.nullFlavourConstraint != null) |
             (s.queryId != null)
          );
        }
    }
}
