/*
 * A version of an openEHR composition that builds the composition it holds. Every lookup goes
 * through NodeAt, which only accepts a path that exists, is unique and finds a node. Value setters
 * build a data value and hand it to SetElementValue, which writes it into the Element at the path.
 * Adders go through AddNode, which makes the new node from the template constraint at its path,
 * appends it to its parent's attribute and returns its new path. Type-specific fields such as an
 * action's time or an event's width are set on that returned path, so each node must be added
 * before it is filled in.
 */
using System;
using System.Collections;
using DesignByContract;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Composition.Content;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.DataStructures.History;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure;
using TalroTor.OpenEhrV1.DataStructures.ItemStructure.Representation;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.DataTypes.Uri;
using TalroTor.OpenEhrV1.Support.Assumed;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;

namespace TalroTor.EhrGate.ArchetypedBuilder
{
    /// <summary>
    /// A version of a composition that builds the composition it holds, node by node at openEHR
    /// paths. New nodes are made from the template constraint the composition carries as its
    /// IRmType.Constraint; values, names and the composition's own attributes are set on the nodes
    /// the paths find. Subclasses decide how the version is validated.
    /// </summary>
    public abstract class CompositionBuilderBase : MutableVersion<Composition>, ICompositionBuilder
    {
        /// <summary>
        /// Terminology id given to a coded value when the caller supplies only a code string
        /// (SetCodedValue with two arguments).
        /// </summary>
        private const string LocalTerminology = "local";

        /// <summary>
        /// Nothing in this class assigns it, so it stays null until a subclass's Validate writes
        /// it.
        /// </summary>
        protected string validationMessage;
        /// <summary>
        /// Backing delegate for the explicit EventAdded event. It is null while nothing is
        /// subscribed, and only AddNode invokes it.
        /// </summary>
        private CompositionBuilderEventHandler eventAdded;

        /// <summary>
        /// Every argument goes to the MutableVersion base unchanged. Both fields start null.
        /// </summary>
        protected CompositionBuilderBase(ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState,
            AuditDetails commitAudit, ObjectRef contribution, Composition composition)
            : base(uid, precedingVersionUid, lifecycleState, commitAudit, contribution, composition)
        {
        }

        /// <summary>
        /// Checks the composition, leaving the reason in validationMessage.
        /// </summary>
        protected abstract bool Validate();

        /// <summary>
        /// Read-only view of validationMessage, so it is null before any validation has run.
        /// </summary>
        public string ValidationMessage
        {
            get { return validationMessage; }
        }

        #region nodes at paths

        /// <summary>
        /// Resolves a path to exactly one node, failing with a message that names the path. The
        /// three checks run in order: missing path, then a path matching several items (such as two
        /// siblings with the same archetype id), then an item that is not a Pathable. Every other
        /// lookup in the builder depends on this method.
        /// </summary>
        private Pathable NodeAt(string path)
        {
            // Check.Require fails the precondition when its condition is false, so a null or empty
            // path never reaches the composition.
            Check.Require(!string.IsNullOrEmpty(path), "path must not be null or empty");
            if (!Data.PathExists(path))
                throw new ApplicationException("Path not existing: " + path);
            if (!Data.PathUnique(path))
                throw new ApplicationException("path must be unique: " + path);
            // A path can locate a plain value instead of a node, such as a data value inside an
            // element. The as-cast turns that case into null, which the next check rejects.
            Pathable node = Data.ItemAtPath(path) as Pathable;
            if (node == null)
                throw new ApplicationException("path must locate a node: " + path);
            return node;
        }

        /// <summary>
        /// Typed form of NodeAt. A node of the wrong RM type is reported using the RM type name of
        /// T rather than the CLR name.
        /// </summary>
        private T NodeAt<T>(string path) where T : class
        {
            T node = NodeAt(path) as T;
            if (node == null)
                throw new ApplicationException("path must locate a " + RmType.GetRmTypeName(typeof(T)) + ": " + path);
            return node;
        }

        /// <summary>
        /// Every Set*Value member ends here, so the path must locate an Element and the value must
        /// not be null.
        /// </summary>
        private void SetElementValue(string path, DataValue value)
        {
            Check.Require(value != null, "value must not be null");
            Element element = NodeAt<Element>(path);
            element.Value = value;
            // openEHR only allows a null flavour on an element that has no value, so giving the
            // element a value clears it.
            element.NullFlavour = null;
        }

        /// <summary>
        /// Returns the node so SetAtPath can report its current path after renaming.
        /// </summary>
        private Locatable SetNameAtPath(string path, DvText name)
        {
            Locatable node = NodeAt<Locatable>(path);
            // A null name means keep the current name. SetValue with an empty string name and
            // AddAction's description step both rely on this.
            if (name != null)
                node.Name = name;
            return node;
        }

        /// <summary>
        /// The constraint at a data path of the composition, from the template definition it
        /// carries.
        /// </summary>
        private CObject ConstraintAt(string path)
        {
            // The template definition is the constraint the composition carries as its
            // IRmType.Constraint. A composition without a CComplexObject there cannot grow any new
            // node.
            CComplexObject definition = ((IRmType)Data).Constraint as CComplexObject;
            if (definition == null)
                throw new ApplicationException("the composition has no template constraint to build from");
            // The whole node path is resolved, including its predicate, so the archetype id or
            // node id in the last step chooses which child constraint is used.
            CObject constraint = definition.ConstraintAtPath(path);
            if (constraint == null)
                throw new ApplicationException("the template allows no node at " + path);
            return constraint;
        }

        /// <summary>
        /// Adds a new node, made from the constraint at nodePath, to the attribute the last step of
        /// nodePath names, and returns its path. An entry takes the composition's language, UTF-8
        /// and the record's subject.
        /// </summary>
        private string AddNode(string nodePath, DvText name)
        {
            // Splits nodePath into the attribute named by its last step and the path of the node
            // that owns that attribute. For /content[a]/items[b], the attribute is items and the
            // parent is /content[a]. A one-step path such as /content[a] has no preceding step, so
            // its parent is the composition root /.
            Path path = new Path(nodePath);
            path.MoveLast();
            string attribute = path.CurrentAttribute;
            string parentPath = path.PrecedingStep() ? path.Current.Path : "/";
            // Missing intermediate nodes are built first. Without this, NodeAt would throw Path
            // not existing for a parent that the template allows but the data does not yet
            // contain.
            if (!Data.PathExists(parentPath))
                ((IRmType)Data).BuildPath(new Path(parentPath));
            // The parent must also be unique. Adding under a path that matches several parents
            // fails here, before any node is made.
            object parent = NodeAt(parentPath);

            CObject constraint = ConstraintAt(nodePath);
            // The constraint's default value becomes the new node. A constraint whose default is
            // not a Locatable cannot be added to the tree.
            Locatable node = constraint.DefaultValue as Locatable;
            if (node == null)
                throw new ApplicationException("the constraint at " + nodePath + " gives no node");
            ((IRmType)node).Constraint = constraint;
            // A null name leaves the name taken from the default value.
            if (name != null)
                node.Name = name;
            Entry entry = node as Entry;
            if (entry != null)
            {
                // The ?? operator only fills what the default value left empty. If the
                // composition's language has not been set yet, an entry added now gets a null
                // language, so SetComposition with a language should come before adding entries.
                entry.Language = entry.Language ?? Data.Language;
                entry.Encoding = entry.Encoding ?? new CodePhrase("UTF-8", "IANA_character-sets");
                entry.Subject = entry.Subject ?? new PartySelf();
            }
            // The node is attached to the parent's attribute only after it is fully prepared, so
            // subscribers to EventAdded see a complete node.
            RmType.AddToAttribute(parent, attribute, node);

            // Returns the path the composition now reports for this node, not nodePath. nodePath
            // can also match earlier siblings made from the same constraint.
            string addedPath = Data.PathOfItem(node);
            // Only nodes whose RM type name ends in EVENT raise EventAdded, carrying the new path,
            // and only when someone has subscribed.
            if (eventAdded != null && RmType.GetRmTypeName(node.GetType()).EndsWith("EVENT"))
                eventAdded(this, new CompositionBuilderEventArgs(addedPath));
            return addedPath;
        }

        /// <summary>
        /// Converts the array form the interface accepts into the List the data-value constructors
        /// take. A null array stays null and is not turned into an empty list.
        /// </summary>
        private static List<ReferenceRange<T>> ReferenceRangeList<T>(ReferenceRange<T>[] referenceRanges)
            where T : DvOrdered<T>
        {
            return referenceRanges == null ? null : new List<ReferenceRange<T>>(referenceRanges);
        }

        #endregion

        #region ICompositionBuilder Members

        /// <summary>
        /// Explicit event accessors over the private delegate. Adding to a null delegate simply
        /// starts the chain.
        /// </summary>
        event CompositionBuilderEventHandler ICompositionBuilder.EventAdded
        {
            add { eventAdded += value; }
            remove { eventAdded -= value; }
        }

        /// <summary>
        /// The builder is itself the version, so callers get the same object back.
        /// </summary>
        IVersion ICompositionBuilder.Version
        {
            get { return this; }
        }

        /// <summary>
        /// Forwards to the protected abstract Validate that subclasses implement.
        /// </summary>
        bool ICompositionBuilder.Validate()
        {
            return Validate();
        }

        /// <summary>
        /// Sets only the name and the composer. Language, territory and context are left untouched.
        /// </summary>
        void ICompositionBuilder.SetComposition(string compositionName, string composerName)
        {
            Check.Require(!string.IsNullOrEmpty(compositionName), "composition name must not be null or empty");
            Data.Name = new DvText(compositionName);
            Data.Composer = new PartyIdentified(composerName);
        }

        /// <summary>
        /// All three values are required, and they replace whatever the composition had.
        /// </summary>
        void ICompositionBuilder.SetComposition(CodePhrase language, CodePhrase territory, PartyProxy composer)
        {
            Check.Require(language != null, "language must not be null");
            Check.Require(territory != null, "territory must not be null");
            Check.Require(composer != null, "composer must not be null");
            Data.Language = language;
            Data.Territory = territory;
            Data.Composer = composer;
        }

        /// <summary>
        /// The name is assigned before the other arguments are checked. If one of those checks
        /// fails, the new name is kept anyway.
        /// </summary>
        void ICompositionBuilder.SetComposition(DvText name, CodePhrase language, CodePhrase territory, PartyProxy composer)
        {
            Check.Require(name != null, "name must not be null");
            Data.Name = name;
            ((ICompositionBuilder)this).SetComposition(language, territory, composer);
        }

        /// <summary>
        /// Keeps the change type, system, time and description of the commit audit, with the
        /// committer given; a version without one is a creation.
        /// </summary>
        void ICompositionBuilder.SetCommitAudit(PartyProxy committer)
        {
            // The committer is the only part replaced. For an audit with system A, time T, change
            // type C and description D, the new audit is A, T, C with the given committer and D.
            Check.Require(committer != null, "committer must not be null");
            AuditDetails commitAudit = CommitAudit;
            // With no audit yet, the version gets a new audit whose change type is creation.
            if (commitAudit == null)
                CommitAudit = new AuditDetails(OpenEhrFactory.Instance.DvCodedText(AuditChangeType.creation), committer);
            else
                CommitAudit = new AuditDetails(commitAudit.SystemId, commitAudit.TimeCommitted, commitAudit.ChangeType, committer, commitAudit.Description);
        }

        void ICompositionBuilder.SetVersion(DvCodedText lifecycleState)
        {
            Check.Require(lifecycleState != null, "lifecycleState must not be null");
            // Only the code string is checked. The terminology id and the text value of the coded
            // text are accepted as they are.
            string code = lifecycleState.DefiningCode.CodeString;
            Check.Require(code == "532" || code == "553" || code == "523", "lifecycle state code string must be 553, 532 or 523");
            LifecycleState = lifecycleState;
        }

        /// <summary>
        /// Shorter overloads all end in the four-argument SetContext, passing null for the parts
        /// they lack.
        /// </summary>
        void ICompositionBuilder.SetContext(DvDateTime startTime)
        {
            ((ICompositionBuilder)this).SetContext(startTime, null, null, null);
        }

        /// <summary>
        /// The facility given only by name is wrapped in a PartyIdentified.
        /// </summary>
        void ICompositionBuilder.SetContext(DvDateTime startTime, string healthCareFacilityName)
        {
            ((ICompositionBuilder)this).SetContext(startTime, null, null, new PartyIdentified(healthCareFacilityName));
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime, PartyIdentified healthCareFacility)
        {
            ((ICompositionBuilder)this).SetContext(startTime, null, null, healthCareFacility);
        }

        /// <summary>
        /// Context belongs to event compositions; a persistent one has none.
        /// </summary>
        void ICompositionBuilder.SetContext(DvDateTime startTime, DvDateTime endTime, DvCodedText setting, PartyIdentified healthCareFacility)
        {
            // The persistence check comes first, so a persistent composition rejects even a call
            // with a null start time for that reason.
            Check.Require(!Data.IsPersistent(), "Cannot set context for a persistent composition");
            Check.Require(startTime != null, "start time must not be null");
            // The context is created on first use and reused afterwards.
            if (Data.Context == null)
                Data.Context = new EventContext();
            // The start time is always replaced. The other three parts are replaced only when
            // non-null, so a later call with nulls keeps the end time, setting and facility set
            // earlier.
            Data.Context.StartTime = startTime;
            if (endTime != null)
                Data.Context.EndTime = endTime;
            if (setting != null)
                Data.Context.Setting = setting;
            if (healthCareFacility != null)
                Data.Context.HealthCareFacility = healthCareFacility;
        }

        /// <summary>
        /// Builds the nodes of a path that does not exist yet and returns the path of its last
        /// node.
        /// </summary>
        string ICompositionBuilder.BuildPath(string path)
        {
            // BuildPath only creates paths. An existing path is an error instead of a no-op.
            Check.Require(!string.IsNullOrEmpty(path), "path must not be null or empty");
            if (Data.PathExists(path))
                throw new ApplicationException("Path already exists: " + path);
            ((IRmType)Data).BuildPath(new Path(path));
            // If the built path does not locate a Pathable, the caller gets back the path exactly
            // as given. Otherwise it gets the path the composition reports for the node.
            Pathable node = Data.ItemAtPath(path) as Pathable;
            return node == null ? path : Data.PathOfItem(node);
        }

        /// <summary>
        /// Rejects an empty name, whereas the DvText overload accepts null to keep the current
        /// name.
        /// </summary>
        void ICompositionBuilder.SetName(string path, string name)
        {
            Check.Require(!string.IsNullOrEmpty(name), "name must not be null or empty");
            SetNameAtPath(path, new DvText(name));
        }

        void ICompositionBuilder.SetName(string path, DvText name)
        {
            SetNameAtPath(path, name);
        }

        void ICompositionBuilder.SetValue(string path, DataValue value)
        {
            SetElementValue(path, value);
        }

        /// <summary>
        /// An empty or null name becomes null, so the element keeps its current name and only the
        /// value changes.
        /// </summary>
        void ICompositionBuilder.SetValue(string path, string name, DataValue value)
        {
            ((ICompositionBuilder)this).SetValue(path, string.IsNullOrEmpty(name) ? null : new DvText(name), value);
        }

        void ICompositionBuilder.SetValue(string path, DvText name, DataValue value)
        {
            // Renames before setting the value, and both steps resolve the same path. If the value
            // step fails, for example because the node is not an Element, the rename has already
            // happened.
            SetNameAtPath(path, name);
            SetElementValue(path, value);
        }

        /// <summary>
        /// Sets the attribute the last step of the path names on the node before it.
        /// </summary>
        void ICompositionBuilder.SetAttribute(string path, object value)
        {
            // The path names an attribute rather than a node. For /content[a]/name, the attribute
            // is name and the node is /content[a]. A one-step path such as /language sets that
            // attribute on the composition itself.
            Check.Require(!string.IsNullOrEmpty(path), "path must not be null or empty");
            // A path ending in a predicate points at a node, so it cannot name an attribute.
            Check.Require(!path.EndsWith("]"), "path must not end with ']' because it requires the path pointing to an attribute: " + path);
            Path attributePath = new Path(path);
            attributePath.MoveLast();
            string attribute = attributePath.CurrentAttribute;
            string parentPath = attributePath.PrecedingStep() ? attributePath.Current.Path : "/";
            ((IRmType)NodeAt(parentPath)).SetAttributeValue(attribute, value);
        }

        /// <summary>
        /// Wraps the string as plain text, keeping the element's name.
        /// </summary>
        void ICompositionBuilder.SetTextValue(string path, string value)
        {
            SetElementValue(path, new DvText(value));
        }

        /// <summary>
        /// Always renames, even when name is empty, because the name is wrapped without a check.
        /// </summary>
        void ICompositionBuilder.SetTextValue(string path, string name, string value)
        {
            SetNameAtPath(path, new DvText(name));
            SetElementValue(path, new DvText(value));
        }

        void ICompositionBuilder.SetCodedValue(string path, string value, string codeString, string terminologyId)
        {
            SetElementValue(path, new DvCodedText(value, codeString, terminologyId));
        }

        void ICompositionBuilder.SetCodedValue(string path, string codeString)
        {
            // The value text is empty, and the code is read in the local terminology.
            SetElementValue(path, new DvCodedText("", codeString, LocalTerminology));
        }

        void ICompositionBuilder.SetOrdinalValue(string path, int value, string symbolValue, string symbolCode, string symbolTerminology)
        {
            // The symbol is built from the three symbol arguments, and the ordinal's number is
            // value.
            SetElementValue(path, new DvOrdinal(value, new DvCodedText(symbolValue, symbolCode, symbolTerminology), null, null));
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units)
        {
            SetElementValue(path, new DvQuantity(magnitude, units));
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, DvInterval<DvQuantity> normalRange, int precision)
        {
            // The interface takes normalRange before precision, while the DvQuantity constructor
            // takes precision first.
            SetElementValue(path, new DvQuantity(magnitude, units, precision, normalRange));
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, DvInterval<DvQuantity> normalRange, ReferenceRange<DvQuantity>[] referenceRanges, int precision)
        {
            // Reference ranges pass through ReferenceRangeList, so a null array gives a null list.
            SetElementValue(path, new DvQuantity(magnitude, units, precision, normalRange, ReferenceRangeList(referenceRanges)));
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, int precision, DvInterval<DvQuantity> normalRange, ReferenceRange<DvQuantity>[] referenceRanges, CodePhrase normalStatus, string magnitudeStatus)
        {
            DvQuantity value = new DvQuantity(magnitude, units, precision, normalRange, ReferenceRangeList(referenceRanges), magnitudeStatus);
            // The normal status is set after construction; the constructor used here does not take
            // it.
            value.NormalStatus = normalStatus;
            SetElementValue(path, value);
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude)
        {
            SetElementValue(path, new DvCount(magnitude));
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude, DvInterval<DvCount> normalRange)
        {
            // Count with a normal range but no reference ranges.
            SetElementValue(path, new DvCount(magnitude, normalRange));
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude, DvInterval<DvCount> normalRange, ReferenceRange<DvCount>[] referenceRanges)
        {
            SetElementValue(path, new DvCount(magnitude, normalRange, ReferenceRangeList(referenceRanges), -1f, false, null));
        }

        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type)
        {
            // Proportion from numerator, denominator and kind, with no precision or range.
            SetElementValue(path, new DvProportion(numerator, denominator, type));
        }

        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type, bool isIntegral, int precision)
        {
            SetElementValue(path, new DvProportion(numerator, denominator, type, isIntegral, precision));
        }

        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type, bool isIntegral, int precision, DvInterval<DvProportion> normalRange)
        {
            SetElementValue(path, new DvProportion(numerator, denominator, type, isIntegral, precision, normalRange, null));
        }

        void ICompositionBuilder.SetProportionValue(string path, DvProportion proportionValue)
        {
            SetElementValue(path, proportionValue);
        }

        void ICompositionBuilder.SetIntervalValue(string path, double magnitude, string units, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            // One quantity serves as the interval's single limit. The included and unbounded flags
            // go unchanged to the DvInterval constructor.
            SetElementValue(path, new DvInterval<DvQuantity>(new DvQuantity(magnitude, units), included, lowerUnbounded, upperUnbounded));
        }

        void ICompositionBuilder.SetIntervalValue(string path, double lowerMagnitude, bool lowerIncluded, bool lowerUnbounded, double upperMagnitude, bool upperIncluded, bool upperUnbounded, string units)
        {
            // An unbounded side gets a null limit, and its magnitude is ignored. With
            // lowerUnbounded true and upperMagnitude 5 in mg, the interval has no lower limit and
            // an upper limit of 5 mg. Both limits share the one units string.
            SetElementValue(path, new DvInterval<DvQuantity>(
                lowerUnbounded ? null : new DvQuantity(lowerMagnitude, units), lowerIncluded, lowerUnbounded,
                upperUnbounded ? null : new DvQuantity(upperMagnitude, units), upperIncluded, upperUnbounded));
        }

        void ICompositionBuilder.SetIntervalValue(string path, int magnitude, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            // A single limit cannot describe an interval that is open on both sides, so that
            // combination is rejected before anything is built.
            Check.Require(!(lowerUnbounded && upperUnbounded), "an interval of one limit must be bounded on one side");
            SetElementValue(path, new DvInterval<DvCount>(new DvCount(magnitude), included, lowerUnbounded, upperUnbounded));
        }

        void ICompositionBuilder.SetIntervalValue(string path, int lowerMagnitude, bool lowerIncluded, bool lowerUnbounded, int upperMagnitude, bool upperIncluded, bool upperUnbounded)
        {
            // Same pattern as the quantity interval, with DvCount limits that have no units.
            SetElementValue(path, new DvInterval<DvCount>(
                lowerUnbounded ? null : new DvCount(lowerMagnitude), lowerIncluded, lowerUnbounded,
                upperUnbounded ? null : new DvCount(upperMagnitude), upperIncluded, upperUnbounded));
        }

        void ICompositionBuilder.SetIntervalValue(string path, float numerator, float denominator, ProportionKind type, int precision, bool isIntegral, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            // One proportion serves as the single limit. Kind, precision and integral flag go to
            // the proportion constructor, and the other flags go to the interval.
            SetElementValue(path, new DvInterval<DvProportion>(new DvProportion(numerator, denominator, type, isIntegral, precision),
                included, lowerUnbounded, upperUnbounded));
        }

        void ICompositionBuilder.SetIntervalValue(string path, float lowerNumerator, float lowerDenominator, bool lowerIncluded, bool lowerUnbounded, float upperNumerator, float upperDenominator, bool upperIncluded, bool upperUnbounded, ProportionKind type, int precision, bool isIntegral)
        {
            // Both limits share the proportion kind, precision and integral flag. An unbounded
            // side gets a null limit and its numerator and denominator are ignored.
            SetElementValue(path, new DvInterval<DvProportion>(
                lowerUnbounded ? null : new DvProportion(lowerNumerator, lowerDenominator, type, isIntegral, precision), lowerIncluded, lowerUnbounded,
                upperUnbounded ? null : new DvProportion(upperNumerator, upperDenominator, type, isIntegral, precision), upperIncluded, upperUnbounded));
        }

        void ICompositionBuilder.SetIntervalValue<T>(string path, DvInterval<T> value)
        {
            SetElementValue(path, value);
        }

        void ICompositionBuilder.SetDateTimeValue(string path, string value)
        {
            // The string is handed unchanged to DvDateTime, which is responsible for parsing it.
            SetElementValue(path, new DvDateTime(value));
        }

        void ICompositionBuilder.SetDateTimeValue(string path, DvDateTime value)
        {
            SetElementValue(path, value);
        }

        void ICompositionBuilder.SetDateValue(string path, Iso8601Date value)
        {
            // The ISO 8601 value is passed as its string form, the same path the string overload
            // takes.
            SetElementValue(path, new DvDate(value.ToString()));
        }

        void ICompositionBuilder.SetDateValue(string path, string value)
        {
            SetElementValue(path, new DvDate(value));
        }

        void ICompositionBuilder.SetDateValue(string path, DvDate value)
        {
            SetElementValue(path, value);
        }

        void ICompositionBuilder.SetTimeValue(string path, Iso8601Time value)
        {
            // As with dates, the ISO 8601 time goes in through its string form.
            SetElementValue(path, new DvTime(value.ToString()));
        }

        void ICompositionBuilder.SetTimeValue(string path, DvTime value)
        {
            SetElementValue(path, value);
        }

        void ICompositionBuilder.SetTimeValue(string path, string value)
        {
            SetElementValue(path, new DvTime(value));
        }

        void ICompositionBuilder.SetDurationValue(string path, Iso8601Duration value)
        {
            // As with dates, the duration goes in through its string form.
            SetElementValue(path, new DvDuration(value.ToString()));
        }

        void ICompositionBuilder.SetDurationValue(string path, DvDuration value)
        {
            SetElementValue(path, value);
        }

        void ICompositionBuilder.SetDurationValue(string path, string value)
        {
            SetElementValue(path, new DvDuration(value));
        }

        void ICompositionBuilder.SetBooleanValue(string path, bool value)
        {
            // Boolean value with no further attributes.
            SetElementValue(path, new DvBoolean(value));
        }

        void ICompositionBuilder.SetIdentifierValue(string path, string issuer, string assigner, string id, string type)
        {
            // All four identifier parts go straight to DvIdentifier.
            SetElementValue(path, new DvIdentifier(issuer, assigner, id, type));
        }

        /// <summary>
        /// Multimedia held inline: data is the base64 text of the content.
        /// </summary>
        void ICompositionBuilder.SetMultimediaValue(string path, string mimeType, string data)
        {
            // Convert.FromBase64String throws a FormatException on text that is not valid base64,
            // before the element is touched. Four base64 characters give at most three bytes. The
            // MIME type is coded in the IANA media-types terminology.
            SetElementValue(path, new DvMultimedia(null, null, null, null, System.Convert.FromBase64String(data),
                new CodePhrase(mimeType, "IANA_media-types"), null, null, null, 0, null));
        }

        /// <summary>
        /// Multimedia held elsewhere, at the uri.
        /// </summary>
        void ICompositionBuilder.SetMultimediaValue(string path, string mimeType, string alternateText, string uri)
        {
            // Content held elsewhere is referenced by a DvUri, with alternate text and no inline
            // data.
            SetElementValue(path, new DvMultimedia(null, null, alternateText, new DvUri(uri), null,
                new CodePhrase(mimeType, "IANA_media-types"), null, null, null, 0, null));
        }

        /// <summary>
        /// Typed overloads such as this one pass an already-built value straight through, so only
        /// SetElementValue's checks apply.
        /// </summary>
        void ICompositionBuilder.SetParsableValue(string path, DvParsable value)
        {
            SetElementValue(path, value);
        }

        void ICompositionBuilder.SetUriValue(string path, DvUri uri)
        {
            SetElementValue(path, uri);
        }

        void ICompositionBuilder.SetUriValue(string path, DvEhrUri uri)
        {
            SetElementValue(path, uri);
        }

        /// <summary>
        /// Sections, observations, evaluations, clusters and admin entries taken with an archetype
        /// id all go through AddAtPath, which appends [archetypeId] to the slot path.
        /// </summary>
        string ICompositionBuilder.AddSection(string path, string archetypeId, string name)
        {
            return ((ICompositionBuilder)this).AddAtPath(path, archetypeId, new DvText(name));
        }

        string ICompositionBuilder.AddObservation(string path, string archetypeId, string nameValue)
        {
            return ((ICompositionBuilder)this).AddAtPath(path, archetypeId, new DvText(nameValue));
        }

        string ICompositionBuilder.AddObservation(string path, string archetypeId, DvText name)
        {
            return ((ICompositionBuilder)this).AddAtPath(path, archetypeId, name);
        }

        string ICompositionBuilder.AddEvaluation(string path, string archetypeId, string name)
        {
            return ((ICompositionBuilder)this).AddAtPath(path, archetypeId, new DvText(name));
        }

        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, string descriptionArchetypeId, string nameValue, DvDateTime time, DvCodedText currentState)
        {
            // The transition carries only the current state, and no instruction details are given.
            IsmTransition ismTransition = new IsmTransition();
            ismTransition.CurrentState = currentState;
            return ((ICompositionBuilder)this).AddAction(path, actionArchetypeId, descriptionArchetypeId, new DvText(nameValue), time, ismTransition, null);
        }

        /// <summary>
        /// Adds the action, with its description made from the description archetype in the
        /// description slot.
        /// </summary>
        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, string descriptionArchetypeId, DvText name, DvDateTime time, IsmTransition ismTransition, InstructionDetails instructionDetails)
        {
            // The action is added and filled in first, and its description second, so the
            // description path is built under the returned actionPath.
            Check.Require(!string.IsNullOrEmpty(descriptionArchetypeId), "descriptionArchetypeId must not be null or empty");
            string actionPath = ((ICompositionBuilder)this).AddAction(path, actionArchetypeId, name, time, ismTransition, instructionDetails);
            // Passing null keeps the name the description's default value already has.
            AddNode(actionPath + "/description[" + descriptionArchetypeId + "]", null);
            return actionPath;
        }

        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, DvText name, DvDateTime time, IsmTransition ismTransition, InstructionDetails instructionDetails)
        {
            // Time and transition are checked before anything is added, so a failing call leaves
            // the composition unchanged.
            Check.Require(time != null, "time must not be null");
            Check.Require(ismTransition != null, "ismTransition must not be null");
            string actionPath = ((ICompositionBuilder)this).AddAtPath(path, actionArchetypeId, name);
            // Fully qualified because the using of System also brings System.Action into scope.
            OpenEhrV1.Composition.Content.Entry.Action action = NodeAt<OpenEhrV1.Composition.Content.Entry.Action>(actionPath);
            action.Time = time;
            action.IsmTransition = ismTransition;
            action.InstructionDetails = instructionDetails;
            return actionPath;
        }

        string ICompositionBuilder.AddInstruction(string path, string archetypeId, string name, string narrativeText)
        {
            // The instruction's narrative is set on the node just added at the returned path.
            string instructionPath = ((ICompositionBuilder)this).AddAtPath(path, archetypeId, new DvText(name));
            NodeAt<Instruction>(instructionPath).Narrative = new DvText(narrativeText);
            return instructionPath;
        }

        string ICompositionBuilder.AddActivity(string path, string descriptionArchetypeId, string name, string actionArchetypeId, string timingValue, string timingFormalism)
        {
            // The timing value and its formalism are combined into one DvParsable.
            return ((ICompositionBuilder)this).AddActivity(path, descriptionArchetypeId, name, actionArchetypeId, new DvParsable(timingValue, timingFormalism));
        }

        /// <summary>
        /// Adds the activity at path (activities[node id] of an instruction), with its description
        /// made from the description archetype.
        /// </summary>
        string ICompositionBuilder.AddActivity(string path, string descriptionArchetypeId, string name, string actionArchetypeId, DvParsable timing)
        {
            // Both checks run before anything is added. The activity is then added before its
            // description, which is built under the returned activityPath.
            Check.Require(!string.IsNullOrEmpty(descriptionArchetypeId), "descriptionArchetypeId must not be null or empty");
            Check.Require(!string.IsNullOrEmpty(name), "name must not be null or empty");
            string activityPath = ((ICompositionBuilder)this).AddActivity(path, new DvText(name), actionArchetypeId, timing);
            AddNode(activityPath + "/description[" + descriptionArchetypeId + "]", null);
            return activityPath;
        }

        string ICompositionBuilder.AddActivity(string path, DvText name, string actionArchetypeId, DvParsable timing)
        {
            // Unlike AddAtPath, which takes a slot attribute path, this path must already end with
            // the activity's predicate, such as activities[node id].
            Check.Require(!string.IsNullOrEmpty(path) && path.EndsWith("]"), "path must end with a predicate");
            Check.Require(timing != null, "timing must not be null");
            // Timing and action archetype id are set on the node the returned path locates.
            string activityPath = AddNode(path, name);
            Activity activity = NodeAt<Activity>(activityPath);
            activity.Timing = timing;
            activity.ActionArchetypeId = actionArchetypeId;
            return activityPath;
        }

        string ICompositionBuilder.AddPointEvent(string path, string name, DvDateTime time)
        {
            // The event kind comes from the constraint at the path. Any event that is not an
            // interval event is accepted as a point event.
            Check.Require(time != null, "Time must not be null for an event");
            string eventPath = AddNode(path, new DvText(name));
            Event<ItemStructure> anEvent = NodeAt<Event<ItemStructure>>(eventPath);
            if (anEvent is IntervalEvent<ItemStructure>)
                throw new ApplicationException("Point event is not allowed.");
            anEvent.Time = time;
            return eventPath;
        }

        string ICompositionBuilder.AddIntervalEvent(string path, string name, DvDateTime time, DvDuration width, DvCodedText mathFunction)
        {
            Check.Require(time != null, "Time must not be null for an event");
            // An empty name becomes null, so the event keeps the name from its default value.
            // AddPointEvent, by contrast, always wraps the name.
            string eventPath = AddNode(path, string.IsNullOrEmpty(name) ? null : new DvText(name));
            // The plain as-cast lets the check below report a disallowed interval event with its
            // own message.
            IntervalEvent<ItemStructure> intervalEvent = NodeAt(eventPath) as IntervalEvent<ItemStructure>;
            if (intervalEvent == null)
                throw new ApplicationException("Interval event is not allowed.");
            intervalEvent.Time = time;
            intervalEvent.Width = width;
            intervalEvent.MathFunction = mathFunction;
            return eventPath;
        }

        string ICompositionBuilder.AddIntervalEvent(string path, string name, DvDateTime time, DvDuration width, DvCodedText mathFunction, int sampleCount)
        {
            string eventPath = ((ICompositionBuilder)this).AddIntervalEvent(path, name, time, width, mathFunction);
            // The sample count is written only after the interval event has been added and
            // checked.
            NodeAt<IntervalEvent<ItemStructure>>(eventPath).SampleCount = sampleCount;
            return eventPath;
        }

        string ICompositionBuilder.AddCluster(string path, string clusterArchetypeId, string name)
        {
            // With an archetype id, the cluster is the root of that archetype in the slot.
            return ((ICompositionBuilder)this).AddAtPath(path, clusterArchetypeId, new DvText(name));
        }

        string ICompositionBuilder.AddCluster(string path, string clusterArchetypeId, DvText name)
        {
            return ((ICompositionBuilder)this).AddAtPath(path, clusterArchetypeId, name);
        }

        string ICompositionBuilder.AddCluster(string path, string name)
        {
            // Without an archetype id, the path names the cluster node itself, and AddNode takes
            // it as is.
            return AddNode(path, new DvText(name));
        }

        string ICompositionBuilder.AddCluster(string path, string nameValue, string nameCodeString, string nameTerminologyId)
        {
            // The name is coded, so the cluster's name carries a term as well as its text.
            return AddNode(path, new DvCodedText(nameValue, nameCodeString, nameTerminologyId));
        }

        string ICompositionBuilder.AddCluster(string path, DvText name)
        {
            return AddNode(path, name);
        }

        string ICompositionBuilder.AddElement(string path, string name)
        {
            // Elements are always added by node path, and their value is set afterwards through a
            // Set*Value call.
            return AddNode(path, new DvText(name));
        }

        string ICompositionBuilder.AddElement(string path, DvText name)
        {
            return AddNode(path, name);
        }

        string ICompositionBuilder.AddElement(string path, string nameValue, string nameCodeString, string nameTerminologyId)
        {
            return AddNode(path, new DvCodedText(nameValue, nameCodeString, nameTerminologyId));
        }

        /// <summary>
        /// Adds to the text value of the element a mapping, equivalent, to the code in the
        /// terminology.
        /// </summary>
        void ICompositionBuilder.AddTermMapping(string path, string codeString, string terminologyId)
        {
            // The element's value must already be a text, so a value setter has to run before this
            // method.
            DvText text = NodeAt<Element>(path).Value as DvText;
            if (text == null)
                throw new ApplicationException("element value must be a text to map: " + path);
            TermMapping mapping = new TermMapping();
            mapping.Target = new CodePhrase(codeString, terminologyId);
            // The match character is the one openEHR uses for an equivalent mapping.
            mapping.Match = '=';
            // The list is created on first use. Repeated calls append further mappings, even
            // identical ones.
            if (text.Mappings == null)
                text.Mappings = new List<TermMapping>();
            text.Mappings.Add(mapping);
        }

        void ICompositionBuilder.AddLink(string path, string meaning, string type, string target)
        {
            // All three strings are required. The target is taken as an EHR URI.
            Check.Require(meaning != null && type != null && target != null, "meaning, type and target must not be null.");
            ((ICompositionBuilder)this).AddLink(path, new Link(new DvText(meaning), new DvText(type), new DvEhrUri(target)));
        }

        void ICompositionBuilder.AddLink(string path, Link link)
        {
            Check.Require(link != null, "link must not be null.");
            // Links can go on any locatable node. The list is created on first use, and each call
            // appends.
            Locatable node = NodeAt<Locatable>(path);
            if (node.Links == null)
                node.Links = new List<Link>();
            node.Links.Add(link);
        }

        string ICompositionBuilder.AddAdminEntry(string path, string archetypeId, string nameValue)
        {
            return ((ICompositionBuilder)this).AddAtPath(path, archetypeId, new DvText(nameValue));
        }

        string ICompositionBuilder.AddAdminEntry(string path, string archetypeId, DvText name)
        {
            return ((ICompositionBuilder)this).AddAtPath(path, archetypeId, name);
        }

        void ICompositionBuilder.SetFeederAudit(string path, FeederAudit feederAudit)
        {
            Check.Require(feederAudit != null, "feederAudit must not be null");
            // Replaces any feeder audit the node already had.
            NodeAt<Locatable>(path).FeederAudit = feederAudit;
        }

        /// <summary>
        /// Removes the node from the attribute that holds it.
        /// </summary>
        void ICompositionBuilder.RemoveAtPath(string nodePath)
        {
            // The node is resolved first, so a missing or ambiguous path throws before anything is
            // changed.
            Pathable node = NodeAt(nodePath);
            Path path = new Path(nodePath);
            path.MoveLast();
            string attribute = path.CurrentAttribute;
            // A path with a single step belongs to the composition itself.
            IRmType parent = (IRmType)(path.PrecedingStep() ? NodeAt(path.Current.Path) : Data);
            // For a multiple attribute, only this node is taken out of the list. A single
            // attribute is cleared to null.
            IList list = parent.GetAttributeValue(attribute) as IList;
            if (list != null)
                list.Remove(node);
            else
                parent.SetAttributeValue(attribute, null);
        }

        /// <summary>
        /// Adds to the slot (an attribute path) a new root of the archetype.
        /// </summary>
        string ICompositionBuilder.AddAtPath(string slotPath, string archetypeId, DvText name)
        {
            // The slot path must end with an attribute. For /content and an archetype id X, the
            // new node's path is /content[X].
            Check.Require(!string.IsNullOrEmpty(slotPath) && !slotPath.EndsWith("]"), "slotPath must end with an attribute");
            Check.Require(!string.IsNullOrEmpty(archetypeId), "archetypeId must not be null or empty");
            return AddNode(slotPath + "[" + archetypeId + "]", name);
        }

        /// <summary>
        /// Adds a new node of the constraint the path names, next to those already there.
        /// </summary>
        string ICompositionBuilder.AddAtPath(string nodePath, DvText name)
        {
            // The node path already names the constraint, so this overload passes it straight to
            // AddNode.
            return AddNode(nodePath, name);
        }

        /// <summary>
        /// Names the root of the archetype in the slot, adding it when the slot holds none.
        /// </summary>
        string ICompositionBuilder.SetAtPath(string slotPath, string archetypeId, DvText name)
        {
            // Looks for an existing root of this archetype in the slot. If the path finds several,
            // SetNameAtPath fails in NodeAt.
            string nodePath = slotPath + "[" + archetypeId + "]";
            if (!Data.PathExists(nodePath))
                return ((ICompositionBuilder)this).AddAtPath(slotPath, archetypeId, name);
            // An existing node is renamed and its current path returned. A null name leaves it
            // unchanged.
            return Data.PathOfItem(SetNameAtPath(nodePath, name));
        }

        /// <summary>
        /// Names the node at the path, adding it when there is none.
        /// </summary>
        string ICompositionBuilder.SetAtPath(string nodePath, DvText name)
        {
            // Same add-or-rename rule as the slot form, but on a full node path.
            if (!Data.PathExists(nodePath))
                return AddNode(nodePath, name);
            return Data.PathOfItem(SetNameAtPath(nodePath, name));
        }

        /// <summary>
        /// Adds the participation to the event context or entry at the path.
        /// </summary>
        void ICompositionBuilder.AddParticipation(string path, Participation participation)
        {
            // Only an event context or an entry can hold participations. Any other node fails
            // after the lookup.
            Check.Require(participation != null, "participation must not be null");
            Pathable node = NodeAt(path);
            EventContext context = node as EventContext;
            Entry entry = node as Entry;
            // Each list is created on first use, and each call appends one participation.
            if (context != null)
            {
                if (context.Participations == null)
                    context.Participations = new List<Participation>();
                context.Participations.Add(participation);
            }
            else if (entry != null)
            {
                if (entry.OtherParticipations == null)
                    entry.OtherParticipations = new List<Participation>();
                entry.OtherParticipations.Add(participation);
            }
            else
                throw new ApplicationException("object must be type of either EventContext or Entry, but it is " + node.GetType().Name);
        }

        /// <summary>
        /// The IComposition members read straight from the held composition, so the builder can be
        /// used where a composition is expected.
        /// </summary>
        List<ContentItem> IComposition.Content
        {
            get { return Data.Content; }
        }

        DvCodedText IComposition.Category
        {
            get { return Data.Category; }
        }

        CodePhrase IComposition.Territory
        {
            get { return Data.Territory; }
        }

        EventContext IComposition.Context
        {
            get { return Data.Context; }
        }

        PartyProxy IComposition.Composer
        {
            get { return Data.Composer; }
        }

        bool IComposition.IsPersistent()
        {
            return Data.IsPersistent();
        }

        /// <summary>
        /// The ILocatable members also forward to the composition. The paths they accept and return
        /// are the same ones the builder methods use.
        /// </summary>
        string ILocatable.ArchetypeNodeId
        {
            get { return Data.ArchetypeNodeId; }
        }

        UidBasedId ILocatable.Uid
        {
            get { return Data.Uid; }
        }

        DvText ILocatable.Name
        {
            get { return Data.Name; }
        }

        Pathable ILocatable.Parent
        {
            get { return Data.Parent; }
        }

        object ILocatable.ItemAtPath(string path)
        {
            return Data.ItemAtPath(path);
        }

        List<object> ILocatable.ItemsAtPath(string path)
        {
            return Data.ItemsAtPath(path);
        }

        bool ILocatable.PathExists(string path)
        {
            return Data.PathExists(path);
        }

        bool ILocatable.PathUnique(string path)
        {
            return Data.PathUnique(path);
        }

        string ILocatable.PathOfItem(Pathable item)
        {
            return Data.PathOfItem(item);
        }

        string ILocatable.Concept
        {
            get { return Data.Concept; }
        }

        bool ILocatable.IsArchetypeRoot
        {
            get { return Data.IsArchetypeRoot; }
        }

        #endregion
    }
}
