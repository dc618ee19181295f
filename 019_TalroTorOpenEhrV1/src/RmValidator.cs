/*
 * Validates a version before commit by collecting every broken reference-model rule into one list
 * and throwing once at the end, so a caller sees all faults together. Validate checks the
 * version's own attributes and commit audit, then hands its data, when that is a Pathable, to
 * CheckNode. CheckNode checks the node against each RM type it is an instance of and recurses into
 * the children that Children finds by reflection. CheckCode checks coded values against groups of
 * the openehr terminology, using the one terminology access that Validate resolves from the
 * configuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Terminology;
using TalroTor.Terminology;

namespace TalroTor.OpenEhrV1
{
    /// <summary>
    /// Checks a version against the invariants of the openEHR reference model before it is
    /// committed: the version's own attributes and commit audit, and every node of its data. The
    /// system id and time of the commit audit are left out, as the commit itself sets them.
    /// Codes that must come from a group of the openEHR terminology are looked up in the
    /// terminology service the configuration names.
    /// </summary>
    public static class RmValidator
    {
        /// <summary>
        /// Used both to fetch the terminology and, in CheckCode, to compare with a code's
        /// terminology id, so the two must stay the same string.
        /// </summary>
        private const string OpenEhrTerminology = "openehr";

        /// <summary>
        /// Throws an ApplicationException listing every invariant the version breaks.
        /// </summary>
        public static void Validate(IVersion version, IConfigurationSource configSource)
        {
            Check.Require(version != null, "version must not be null");
            Check.Require(configSource != null, "configSource must not be null");

            // Resolved once here and passed down to every CheckCode call, including those deep in
            // the recursive node walk.
            ITerminologyAccess openEhr = TerminologyServiceFactory.Create(configSource).Terminology(OpenEhrTerminology);
            List<string> errors = new List<string>();

            if (version.Uid == null)
                errors.Add("version uid must exist");
            if (version.LifecycleState == null)
                errors.Add("version lifecycle state must exist");
            else
                CheckCode(openEhr, "version lifecycle state", version.LifecycleState, "version lifecycle state", errors);
            // The committer and change type checks sit inside the else, so a missing audit gives
            // one error rather than three.
            AuditDetails audit = version.CommitAudit;
            if (audit == null)
                errors.Add("commit audit must exist");
            else
            {
                if (audit.Committer == null)
                    errors.Add("commit audit committer must exist");
                if (audit.ChangeType == null)
                    errors.Add("commit audit change type must exist");
                else
                    CheckCode(openEhr, "audit change type", audit.ChangeType, "commit audit change type", errors);
            }

            // Data that is null or not Pathable is skipped, so only the version's own attributes
            // and audit are checked.
            Pathable data = version.Data as Pathable;
            if (data != null)
                CheckNode(openEhr, data, "/", errors);

            // For example, with two errors the message is "The version breaks the reference model:
            // version uid must exist; commit audit must exist".
            if (errors.Count > 0)
                throw new ApplicationException("The version breaks the reference model: " + string.Join("; ", errors.ToArray()));
        }

        private static void CheckNode(ITerminologyAccess openEhr, Pathable node, string path, List<string> errors)
        {
            // Each type test in this method is independent, so a node that is several of these
            // types gets the checks of every matching block.
            Locatable locatable = node as Locatable;
            if (locatable != null)
            {
                if (string.IsNullOrEmpty(locatable.ArchetypeNodeId))
                    errors.Add(path + ": archetype node id must not be empty");
                if (locatable.Name == null)
                    errors.Add(path + ": name must exist");
                // Links may be null, but a list that is present and empty counts as an error.
                if (locatable.Links != null && locatable.Links.Count == 0)
                    errors.Add(path + ": links must not be empty when present");
            }

            Composition.Composition composition = node as Composition.Composition;
            if (composition != null)
            {
                if (composition.Language == null)
                    errors.Add(path + ": composition language must exist");
                if (composition.Territory == null)
                    errors.Add(path + ": composition territory must exist");
                if (composition.Composer == null)
                    errors.Add(path + ": composition composer must exist");
                if (composition.Category == null)
                    errors.Add(path + ": composition category must exist");
                else
                    CheckCode(openEhr, "composition category", composition.Category, path + ": composition category", errors);
                if (composition.IsPersistent() && composition.Context != null)
                    errors.Add(path + ": a persistent composition has no context");
                if (composition.Content != null && composition.Content.Count == 0)
                    errors.Add(path + ": content must not be empty when present");
            }

            Entry entry = node as Entry;
            if (entry != null)
            {
                if (entry.Language == null)
                    errors.Add(path + ": entry language must exist");
                if (entry.Encoding == null)
                    errors.Add(path + ": entry encoding must exist");
                if (entry.Subject == null)
                    errors.Add(path + ": entry subject must exist");
            }

            Element element = node as Element;
            if (element != null)
            {
                // A null value is allowed only together with a null flavour, and a given null
                // flavour must also be a code of its group.
                if (element.Value == null && element.NullFlavour == null)
                    errors.Add(path + ": an element without value must have a null flavour");
                if (element.NullFlavour != null)
                    CheckCode(openEhr, "null flavours", element.NullFlavour, path + ": null flavour", errors);
            }

            // Read by attribute name rather than by type, so any node with a math_function
            // attribute holding a DvCodedText is checked; nodes without one yield null and are
            // skipped.
            object mathFunction = RmType.AttributeValue(node, "math_function");
            if (mathFunction is DvCodedText)
                CheckCode(openEhr, "event math function", (DvCodedText)mathFunction, path + ": math function", errors);

            // The root "/" is dropped before appending, so a child step "/content[1]" gives
            // "/content[1]" rather than "//content[1]", and its own child gives
            // "/content[1]/data".
            foreach (KeyValuePair<string, Pathable> child in Children(node))
                CheckNode(openEhr, child.Value, (path == "/" ? "" : path) + child.Key, errors);
        }

        /// <summary>
        /// The Pathable values of the node's attributes, each with the path step that reaches it.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, Pathable>> Children(Pathable node)
        {
            foreach (PropertyInfo property in node.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Parent is skipped so the walk never climbs back up and loops; indexers need
                // arguments for GetValue; strings are skipped because they are IEnumerable of
                // chars.
                if (property.Name == "Parent" || property.GetIndexParameters().Length > 0 || property.PropertyType == typeof(string))
                    continue;
                object value = property.GetValue(node, null);
                // For example, a property named ArchetypeNodeId gives the step
                // "/archetype_node_id".
                string step = "/" + RmType.AttributeName(property);
                if (value is Pathable)
                    yield return new KeyValuePair<string, Pathable>(step, (Pathable)value);
                else if (value is IEnumerable)
                {
                    int position = 0;
                    foreach (object item in (IEnumerable)value)
                    {
                        // The position is 1-based and counts every item, including items that are
                        // not Pathable, so it stays the item's place in the list.
                        position++;
                        if (item is Pathable)
                            yield return new KeyValuePair<string, Pathable>(step + "[" + position + "]", (Pathable)item);
                    }
                }
            }
        }

        private static void CheckCode(ITerminologyAccess openEhr, string groupId, DvCodedText codedText, string what, List<string> errors)
        {
            CodePhrase code = codedText.DefiningCode;
            // A null defining code, a terminology other than openehr, and a code string missing
            // from the group all fall through to the same error below.
            if (code != null && code.TerminologyId != null && code.TerminologyId.Value == OpenEhrTerminology)
            {
                foreach (CodePhrase groupCode in openEhr.CodesForGroupId(groupId))
                {
                    if (groupCode.CodeString == code.CodeString)
                        return;
                }
            }
            errors.Add(what + " must be a code of the openEHR group " + groupId);
        }
    }
}
