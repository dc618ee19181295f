/*
 * Wraps one composition builder so the same object can be handed out both as a Composition version
 * and as the builder itself. Every version property, builder operation, composition and locatable
 * query, XML call and event subscription is forwarded to the single instance given to the
 * constructor. The bridge keeps no data beyond that reference, so each read shows the builder's
 * state at the moment of the call, and each write changes the wrapped builder directly. The
 * interface members are implemented explicitly, so callers reach them through an interface-typed
 * reference. Only the IVersion overrides are public.
 */
namespace TalroTor.EhrBank.VirtualEhrApi
{
    using System;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    using TalroTor.EhrGate.ArchetypedBuilder;
    using TalroTor.OpenEhrV1;
    using TalroTor.OpenEhrV1.Common.Archetyped;
    using TalroTor.OpenEhrV1.Common.ChangeControl;
    using TalroTor.OpenEhrV1.Common.Generic;
    using TalroTor.OpenEhrV1.Composition;
    using TalroTor.OpenEhrV1.Composition.Content;
    using TalroTor.OpenEhrV1.Composition.Content.Entry;
    using TalroTor.OpenEhrV1.Composition.Content.Navigation;
    using TalroTor.OpenEhrV1.DataTypes.Basic;
    using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
    using TalroTor.OpenEhrV1.DataTypes.Quantity;
    using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
    using TalroTor.OpenEhrV1.DataTypes.Text;
    using TalroTor.OpenEhrV1.DataTypes.Uri;
    using TalroTor.OpenEhrV1.Support.Assumed;
    using TalroTor.OpenEhrV1.Support.Identification;

    using DesignByContract;

    /// <summary>
    /// Deriving from MutableVersion&lt;Composition&gt; lets the bridge be stored or passed wherever
    /// a composition version is expected, while it still answers the builder, composition,
    /// locatable and XML interfaces. None of those answers is computed here.
    /// </summary>
    public class CompositionBuilderBridge : MutableVersion<Composition>, INotifyingCompositionBuilder, IXmlSerializable
    {
        /// <summary>
        /// This is assigned only in the constructor and never replaced, so one bridge stays tied to
        /// one builder for its whole life. Every member dereferences it without its own null check
        /// and relies on the constructor's precondition instead.
        /// </summary>
        private INotifyingCompositionBuilder compositionBuilder;

        public CompositionBuilderBridge(INotifyingCompositionBuilder compositionBuilder)
        {
            // A null builder is rejected here by the contract check, at construction. Otherwise
            // the failure would surface later, as a null dereference inside whichever forwarded
            // member happened to be called first.
            Check.Require(compositionBuilder != null, "compositionBuilder must not be null");
            this.compositionBuilder = compositionBuilder;
        }

        /// <summary>
        /// Equality is by reference identity only. Two bridges wrapping the same builder compare
        /// unequal, and a bridge never equals the builder it wraps.
        /// </summary>
        public override bool Equals(object obj)
        {
            return object.ReferenceEquals(obj, this);
        }

        #region TalroTor.OpenEhrV1.Common.ChangeControl.IVersion Members

        /// <summary>
        /// This is read from the builder's Version on every access, never cached, so a new Version
        /// object on the builder shows up here at once. It is the version identifier, which is
        /// distinct from the locatable Uid exposed further down.
        /// </summary>
        public override ObjectVersionId Uid
        {
            get
            {
                return this.compositionBuilder.Version.Uid;
            }
            // The base class's protected setter is blocked. Any assignment through it throws
            // NotSupportedException, so version identity can't be set on the bridge, only on the
            // wrapped builder's Version.
            protected set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// This is read live from the builder's Version, and its protected setter throws just as
        /// Uid's does.
        /// </summary>
        public override ObjectVersionId PrecedingVersionUid
        {
            get
            {
                return this.compositionBuilder.Version.PrecedingVersionUid;
            }
            protected set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// This is a getter-only pass-through of the builder's current lifecycle state.
        /// </summary>
        public override DvCodedText LifecycleState
        {
            get
            {
                return this.compositionBuilder.Version.LifecycleState;
            }
        }

        /// <summary>
        /// The "as" cast yields null instead of throwing when the builder's Version.Data is null or
        /// not a Composition. Callers should expect a null Data rather than an exception in that
        /// case.
        /// </summary>
        public override Composition Data
        {
            get
            {
                return this.compositionBuilder.Version.Data as Composition;
            }
        }

        /// <summary>
        /// The canonical form comes from the wrapped Version unchanged. The bridge does no
        /// serialisation of its own for it.
        /// </summary>
        public override string CanonicalForm
        {
            get
            {
                return this.compositionBuilder.Version.CanonicalForm;
            }
        }

        /// <summary>
        /// The signature is likewise read straight from the builder's Version.
        /// </summary>
        public override string Signature
        {
            get
            {
                return this.compositionBuilder.Version.Signature;
            }
        }

        /// <summary>
        /// IsBranch passes through without interpretation.
        /// </summary>
        public override bool IsBranch
        {
            get
            {
                return this.compositionBuilder.Version.IsBranch;
            }
        }

        /// <summary>
        /// The contribution reference is read live, and its base setter is blocked with
        /// NotSupportedException.
        /// </summary>
        public override ObjectRef Contribution
        {
            get
            {
                return this.compositionBuilder.Version.Contribution;
            }
            protected set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The commit audit mirrors the builder's Version. Whatever the wrapped builder records,
        /// for example after SetCommitAudit, is what appears here, and the inherited setter always
        /// throws.
        /// </summary>
        public override AuditDetails CommitAudit
        {
            get
            {
                return this.compositionBuilder.Version.CommitAudit;
            }
            protected set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region INotifyingCompositionBuilder Members

        /// <summary>
        /// Subscriptions are attached to the wrapped builder's Disposing event, not stored on the
        /// bridge. A handler added through the bridge must be removed with the same delegate,
        /// either through the bridge or directly on the builder's event.
        /// </summary>
        event CompositionBuilderDisposingEventHandler INotifyingCompositionBuilder.Disposing
        {
            add { this.compositionBuilder.Disposing += value; }
            remove { this.compositionBuilder.Disposing -= value; }
        }

        /// <summary>
        /// Disposal belongs entirely to the builder. The bridge releases nothing itself and keeps
        /// its reference, so later calls through the bridge still reach the disposed builder.
        /// </summary>
        void INotifyingCompositionBuilder.Dispose(bool rolledBack)
        {
            this.compositionBuilder.Dispose(rolledBack);
        }

        #endregion

        #region TalroTor.OpenEhrV1.Composition.ICompositionBuilder Members

        /// <summary>
        /// EventAdded handlers likewise live on the wrapped builder, which decides when they are
        /// raised.
        /// </summary>
        event CompositionBuilderEventHandler ICompositionBuilder.EventAdded
        {
            add { this.compositionBuilder.EventAdded += value; }
            remove { this.compositionBuilder.EventAdded -= value; }
        }

        /// <summary>
        /// This returns the builder's own IVersion object, not the bridge. Although the bridge is
        /// itself a version, this property gives a different object, whose values the bridge's
        /// overrides read from.
        /// </summary>
        IVersion ICompositionBuilder.Version
        {
            get { return this.compositionBuilder.Version; }
        }

        /// <summary>
        /// Both the result here and ValidationMessage below come from the wrapped builder. Read the
        /// message from the same builder's state after calling Validate.
        /// </summary>
        bool ICompositionBuilder.Validate()
        {
            return this.compositionBuilder.Validate();
        }

        string ICompositionBuilder.ValidationMessage
        {
            get { return this.compositionBuilder.ValidationMessage; }
        }

        /// <summary>
        /// All SetComposition overloads forward their arguments unchanged. The bridge adds no
        /// argument checks, so null or empty names are handled, or rejected, by the wrapped
        /// builder.
        /// </summary>
        void ICompositionBuilder.SetComposition(string compositionName, string composerName)
        {
            this.compositionBuilder.SetComposition(compositionName, composerName);
        }

        void ICompositionBuilder.SetComposition(CodePhrase language, CodePhrase territory, PartyProxy composer)
        {
            this.compositionBuilder.SetComposition(language, territory, composer);
        }

        void ICompositionBuilder.SetComposition(DvText name, CodePhrase language, CodePhrase territory, PartyProxy composer)
        {
            this.compositionBuilder.SetComposition(name, language, territory, composer);
        }

        /// <summary>
        /// After this call the bridge's CommitAudit property shows whatever audit the builder's
        /// Version then holds.
        /// </summary>
        void ICompositionBuilder.SetCommitAudit(PartyProxy committer)
        {
            this.compositionBuilder.SetCommitAudit(committer);
        }

        void ICompositionBuilder.SetVersion(DvCodedText lifecycleState)
        {
            this.compositionBuilder.SetVersion(lifecycleState);
        }

        /// <summary>
        /// The four SetContext overloads map one-to-one onto the builder's overloads. Each
        /// forwarding call passes exactly the declared parameter types, so overload resolution
        /// picks the same signature on the wrapped builder.
        /// </summary>
        void ICompositionBuilder.SetContext(DvDateTime startTime)
        {
            this.compositionBuilder.SetContext(startTime);
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime, string healthCareFacilityName)
        {
            this.compositionBuilder.SetContext(startTime, healthCareFacilityName);
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime, PartyIdentified healthCareFacility)
        {
            this.compositionBuilder.SetContext(startTime, healthCareFacility);
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime, DvDateTime endTime, DvCodedText setting, PartyIdentified healthCareFacility)
        {
            this.compositionBuilder.SetContext(startTime, endTime, setting, healthCareFacility);
        }

        /// <summary>
        /// The builder's returned string is passed back unchanged. The bridge does not alter or
        /// check paths.
        /// </summary>
        string ICompositionBuilder.BuildPath(string path)
        {
            return this.compositionBuilder.BuildPath(path);
        }

        void ICompositionBuilder.SetName(string path, string name)
        {
            this.compositionBuilder.SetName(path, name);
        }

        void ICompositionBuilder.SetName(string path, DvText name)
        {
            this.compositionBuilder.SetName(path, name);
        }

        /// <summary>
        /// The three SetValue overloads differ only in how the name is given (none, string or
        /// DvText), and each reaches the matching builder overload.
        /// </summary>
        void ICompositionBuilder.SetValue(string path, DataValue value)
        {
            this.compositionBuilder.SetValue(path, value);
        }

        void ICompositionBuilder.SetValue(string path, string name, DataValue value)
        {
            this.compositionBuilder.SetValue(path, name, value);
        }

        void ICompositionBuilder.SetValue(string path, DvText name, DataValue value)
        {
            this.compositionBuilder.SetValue(path, name, value);
        }

        void ICompositionBuilder.SetAttribute(string path, object value)
        {
            this.compositionBuilder.SetAttribute(path, value);
        }

        void ICompositionBuilder.SetTextValue(string path, string value)
        {
            this.compositionBuilder.SetTextValue(path, value);
        }

        void ICompositionBuilder.SetTextValue(string path, string name, string value)
        {
            this.compositionBuilder.SetTextValue(path, name, value);
        }

        /// <summary>
        /// The two SetCodedValue overloads are forwarded as is. The short form passes only the code
        /// string, leaving any other fields to the builder.
        /// </summary>
        void ICompositionBuilder.SetCodedValue(string path, string value, string codeString, string terminologyId)
        {
            this.compositionBuilder.SetCodedValue(path, value, codeString, terminologyId);
        }

        void ICompositionBuilder.SetCodedValue(string path, string codeString)
        {
            this.compositionBuilder.SetCodedValue(path, codeString);
        }

        void ICompositionBuilder.SetOrdinalValue(string path, int value, string symbolValue, string symbolCode, string symbolTerminology)
        {
            this.compositionBuilder.SetOrdinalValue(path, value, symbolValue, symbolCode, symbolTerminology);
        }

        /// <summary>
        /// Four quantity overloads follow. The last of them takes precision before normalRange,
        /// unlike the two in between, and each forwarding call keeps its own parameter order
        /// exactly as declared.
        /// </summary>
        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units)
        {
            this.compositionBuilder.SetQuantityValue(path, magnitude, units);
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, DvInterval<DvQuantity> normalRange, int precision)
        {
            this.compositionBuilder.SetQuantityValue(path, magnitude, units, normalRange, precision);
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, DvInterval<DvQuantity> normalRange, ReferenceRange<DvQuantity>[] referenceRanges, int precision)
        {
            this.compositionBuilder.SetQuantityValue(path, magnitude, units, normalRange, referenceRanges, precision);
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, int precision, DvInterval<DvQuantity> normalRange, ReferenceRange<DvQuantity>[] referenceRanges, CodePhrase normalStatus, string magnitudeStatus)
        {
            this.compositionBuilder.SetQuantityValue(path, magnitude, units, precision, normalRange, referenceRanges, normalStatus, magnitudeStatus);
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude)
        {
            this.compositionBuilder.SetCountValue(path, magnitude);
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude, DvInterval<DvCount> normalRange)
        {
            this.compositionBuilder.SetCountValue(path, magnitude, normalRange);
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude, DvInterval<DvCount> normalRange, ReferenceRange<DvCount>[] referenceRanges)
        {
            this.compositionBuilder.SetCountValue(path, magnitude, normalRange, referenceRanges);
        }

        /// <summary>
        /// The proportion overloads pass numerator and denominator through as floats without any
        /// arithmetic. A zero denominator, for instance, reaches the builder untouched.
        /// </summary>
        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type)
        {
            this.compositionBuilder.SetProportionValue(path, numerator, denominator, type);
        }

        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type, bool isIntegral, int precision)
        {
            this.compositionBuilder.SetProportionValue(path, numerator, denominator, type, isIntegral, precision);
        }

        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type, bool isIntegral, int precision, DvInterval<DvProportion> normalRange)
        {
            this.compositionBuilder.SetProportionValue(path, numerator, denominator, type, isIntegral, precision, normalRange);
        }

        void ICompositionBuilder.SetProportionValue(string path, DvProportion proportionValue)
        {
            this.compositionBuilder.SetProportionValue(path, proportionValue);
        }

        /// <summary>
        /// Six non-generic interval overloads are told apart by parameter types: double with units,
        /// int, and float proportion parts, each as a single magnitude or as separate lower and
        /// upper bounds. Every one forwards its arguments in the declared order.
        /// </summary>
        void ICompositionBuilder.SetIntervalValue(string path, double magnitude, string units, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            this.compositionBuilder.SetIntervalValue(path, magnitude, units, included, lowerUnbounded, upperUnbounded);
        }

        void ICompositionBuilder.SetIntervalValue(string path, double lowerMagnitude, bool lowerIncluded, bool lowerUnbounded, double upperMagnitude, bool upperIncluded, bool upperUnbounded, string units)
        {
            this.compositionBuilder.SetIntervalValue(path, lowerMagnitude, lowerIncluded, lowerUnbounded, upperMagnitude, upperIncluded, upperUnbounded, units);
        }

        void ICompositionBuilder.SetIntervalValue(string path, int magnitude, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            this.compositionBuilder.SetIntervalValue(path, magnitude, included, lowerUnbounded, upperUnbounded);
        }

        void ICompositionBuilder.SetIntervalValue(string path, int lowerMagnitude, bool lowerIncluded, bool lowerUnbounded, int upperMagnitude, bool upperIncluded, bool upperUnbounded)
        {
            this.compositionBuilder.SetIntervalValue(path, lowerMagnitude, lowerIncluded, lowerUnbounded, upperMagnitude, upperIncluded, upperUnbounded);
        }

        void ICompositionBuilder.SetIntervalValue(string path, float numerator, float denominator, ProportionKind type, int precision, bool isIntegral, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            this.compositionBuilder.SetIntervalValue(path, numerator, denominator, type, precision, isIntegral, included, lowerUnbounded, upperUnbounded);
        }

        void ICompositionBuilder.SetIntervalValue(string path, float lowerNumerator, float lowerDenominator, bool lowerIncluded, bool lowerUnbounded, float upperNumerator, float upperDenominator, bool upperIncluded, bool upperUnbounded, ProportionKind type, int precision, bool isIntegral)
        {
            this.compositionBuilder.SetIntervalValue(path, lowerNumerator, lowerDenominator, lowerIncluded, lowerUnbounded, upperNumerator, upperDenominator, upperIncluded, upperUnbounded, type, precision, isIntegral);
        }

        /// <summary>
        /// T is inferred from the DvInterval&lt;T&gt; argument, so the call binds to the builder's
        /// generic overload with the same type argument.
        /// </summary>
        void ICompositionBuilder.SetIntervalValue<T>(string path, DvInterval<T> value)
        {
            this.compositionBuilder.SetIntervalValue(path, value);
        }

        /// <summary>
        /// The string forms of the date, time and duration setters are forwarded without parsing,
        /// so any format checking happens in the wrapped builder.
        /// </summary>
        void ICompositionBuilder.SetDateTimeValue(string path, string value)
        {
            this.compositionBuilder.SetDateTimeValue(path, value);
        }

        void ICompositionBuilder.SetDateTimeValue(string path, DvDateTime value)
        {
            this.compositionBuilder.SetDateTimeValue(path, value);
        }

        void ICompositionBuilder.SetDateValue(string path, Iso8601Date value)
        {
            this.compositionBuilder.SetDateValue(path, value);
        }

        void ICompositionBuilder.SetDateValue(string path, string value)
        {
            this.compositionBuilder.SetDateValue(path, value);
        }

        void ICompositionBuilder.SetDateValue(string path, DvDate value)
        {
            this.compositionBuilder.SetDateValue(path, value);
        }

        void ICompositionBuilder.SetTimeValue(string path, Iso8601Time value)
        {
            this.compositionBuilder.SetTimeValue(path, value);
        }

        void ICompositionBuilder.SetTimeValue(string path, DvTime value)
        {
            this.compositionBuilder.SetTimeValue(path, value);
        }

        void ICompositionBuilder.SetTimeValue(string path, string value)
        {
            this.compositionBuilder.SetTimeValue(path, value);
        }

        void ICompositionBuilder.SetDurationValue(string path, Iso8601Duration value)
        {
            this.compositionBuilder.SetDurationValue(path, value);
        }

        void ICompositionBuilder.SetDurationValue(string path, DvDuration value)
        {
            this.compositionBuilder.SetDurationValue(path, value);
        }

        void ICompositionBuilder.SetDurationValue(string path, string value)
        {
            this.compositionBuilder.SetDurationValue(path, value);
        }

        /// <summary>
        /// The boolean and identifier setters forward their values unchanged.
        /// </summary>
        void ICompositionBuilder.SetBooleanValue(string path, bool value)
        {
            this.compositionBuilder.SetBooleanValue(path, value);
        }

        void ICompositionBuilder.SetIdentifierValue(string path, string issuer, string assigner, string id, string type)
        {
            this.compositionBuilder.SetIdentifierValue(path, issuer, assigner, id, type);
        }

        /// <summary>
        /// There are two multimedia forms, inline data or a URI with alternate text, and each goes
        /// to the matching builder overload.
        /// </summary>
        void ICompositionBuilder.SetMultimediaValue(string path, string mimeType, string data)
        {
            this.compositionBuilder.SetMultimediaValue(path, mimeType, data);
        }

        void ICompositionBuilder.SetMultimediaValue(string path, string mimeType, string alternateText, string uri)
        {
            this.compositionBuilder.SetMultimediaValue(path, mimeType, alternateText, uri);
        }

        void ICompositionBuilder.SetParsableValue(string path, DvParsable value)
        {
            this.compositionBuilder.SetParsableValue(path, value);
        }

        /// <summary>
        /// The two SetUriValue overloads are chosen by the static type of the argument at compile
        /// time. Both forward unchanged.
        /// </summary>
        void ICompositionBuilder.SetUriValue(string path, DvUri uri)
        {
            this.compositionBuilder.SetUriValue(path, uri);
        }

        void ICompositionBuilder.SetUriValue(string path, DvEhrUri uri)
        {
            this.compositionBuilder.SetUriValue(path, uri);
        }

        /// <summary>
        /// Section and entry additions return the builder's string result unchanged, so whatever
        /// the builder returns is exactly what the caller receives through the bridge.
        /// </summary>
        string ICompositionBuilder.AddSection(string path, string archetypeId, string name)
        {
            return this.compositionBuilder.AddSection(path, archetypeId, name);
        }

        string ICompositionBuilder.AddObservation(string path, string archetypeId, string nameValue)
        {
            return this.compositionBuilder.AddObservation(path, archetypeId, nameValue);
        }

        string ICompositionBuilder.AddObservation(string path, string archetypeId, DvText name)
        {
            return this.compositionBuilder.AddObservation(path, archetypeId, name);
        }

        string ICompositionBuilder.AddEvaluation(string path, string archetypeId, string name)
        {
            return this.compositionBuilder.AddEvaluation(path, archetypeId, name);
        }

        /// <summary>
        /// The three AddAction overloads differ in whether a description archetype is given and
        /// whether the state comes as a coded current state or as an ISM transition with
        /// instruction details.
        /// </summary>
        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, string descriptionArchetypeId,
            string nameValue, DvDateTime time, DvCodedText currentState)
        {
            return this.compositionBuilder.AddAction(path, actionArchetypeId, descriptionArchetypeId,
                nameValue, time, currentState);
        }

        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, string descriptionArchetypeId,
            DvText name, DvDateTime time, IsmTransition ismTransition, InstructionDetails instructionDetails)
        {
            return this.compositionBuilder.AddAction(path, actionArchetypeId, descriptionArchetypeId,
                name, time, ismTransition, instructionDetails);
        }

        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, DvText name, DvDateTime time,
            IsmTransition ismTransition, InstructionDetails instructionDetails)
        {
            return this.compositionBuilder.AddAction(path, actionArchetypeId,
                name, time, ismTransition, instructionDetails);
        }

        string ICompositionBuilder.AddInstruction(string path, string archetypeId, string name,
            string narrativeText)
        {
            return this.compositionBuilder.AddInstruction(path, archetypeId, name, narrativeText);
        }

        /// <summary>
        /// The AddActivity overloads accept timing either as a value and formalism pair or as a
        /// ready DvParsable. Both are forwarded without conversion.
        /// </summary>
        string ICompositionBuilder.AddActivity(string path, string descriptionArchetypeId, string name,
            string actionArchetypeId, string timingValue, string timingFormalism)
        {
            return this.compositionBuilder.AddActivity(path, descriptionArchetypeId, name,
                actionArchetypeId, timingValue, timingFormalism);
        }

        string ICompositionBuilder.AddActivity(string path, string descriptionArchetypeId, string name,
            string actionArchetypeId, DvParsable timing)
        {
            return this.compositionBuilder.AddActivity(path, descriptionArchetypeId, name,
                actionArchetypeId, timing);
        }

        string ICompositionBuilder.AddActivity(string path, DvText name, string actionArchetypeId, DvParsable timing)
        {
            return this.compositionBuilder.AddActivity(path, name, actionArchetypeId, timing);
        }

        /// <summary>
        /// The point and interval event additions are forwarded with their times, width, math
        /// function and optional sample count unchanged.
        /// </summary>
        string ICompositionBuilder.AddPointEvent(string path, string name, DvDateTime time)
        {
            return this.compositionBuilder.AddPointEvent(path, name, time);
        }

        string ICompositionBuilder.AddIntervalEvent(string path, string name, DvDateTime time, DvDuration width,
            DvCodedText mathFunction)
        {
            return this.compositionBuilder.AddIntervalEvent(path, name, time, width, mathFunction);
        }

        string ICompositionBuilder.AddIntervalEvent(string path, string name, DvDateTime time, DvDuration width,
            DvCodedText mathFunction, int sampleCount)
        {
            return this.compositionBuilder.AddIntervalEvent(path, name, time, width, mathFunction, sampleCount);
        }

        /// <summary>
        /// There are five AddCluster overloads. The three-string form with an archetype id and the
        /// two-string form without one are distinct signatures, so a two-string call never reaches
        /// the archetyped overload.
        /// </summary>
        string ICompositionBuilder.AddCluster(string path, string clusterArchetypeId, string name)
        {
            return this.compositionBuilder.AddCluster(path, clusterArchetypeId, name);
        }

        string ICompositionBuilder.AddCluster(string path, string clusterArchetypeId, DvText name)
        {
            return this.compositionBuilder.AddCluster(path, clusterArchetypeId, name);
        }

        string ICompositionBuilder.AddCluster(string path, string name)
        {
            return this.compositionBuilder.AddCluster(path, name);
        }

        string ICompositionBuilder.AddCluster(string path, string nameValue, string nameCodeString, string nameTerminologyId)
        {
            return this.compositionBuilder.AddCluster(path, nameValue, nameCodeString, nameTerminologyId);
        }

        string ICompositionBuilder.AddCluster(string path, DvText name)
        {
            return this.compositionBuilder.AddCluster(path, name);
        }

        /// <summary>
        /// The element overloads mirror the cluster naming choices: a plain string, a DvText, or a
        /// coded name given as value, code string and terminology id.
        /// </summary>
        string ICompositionBuilder.AddElement(string path, string name)
        {
            return this.compositionBuilder.AddElement(path, name);
        }

        string ICompositionBuilder.AddElement(string path, DvText name)
        {
            return this.compositionBuilder.AddElement(path, name);
        }

        string ICompositionBuilder.AddElement(string path, string nameValue, string nameCodeString, string nameTerminologyId)
        {
            return this.compositionBuilder.AddElement(path, nameValue, nameCodeString, nameTerminologyId);
        }

        /// <summary>
        /// Term mappings, links and admin entries are forwarded unchanged, and the admin-entry
        /// overloads return the builder's string result.
        /// </summary>
        void ICompositionBuilder.AddTermMapping(string path, string codeString, string terminologyId)
        {
            this.compositionBuilder.AddTermMapping(path, codeString, terminologyId);
        }

        void ICompositionBuilder.AddLink(string path, string meaning, string type, string target)
        {
            this.compositionBuilder.AddLink(path, meaning, type, target);
        }

        void ICompositionBuilder.AddLink(string path, Link link)
        {
            this.compositionBuilder.AddLink(path, link);
        }

        string ICompositionBuilder.AddAdminEntry(string path, string archetypeId, string nameValue)
        {
            return this.compositionBuilder.AddAdminEntry(path, archetypeId, nameValue);
        }

        string ICompositionBuilder.AddAdminEntry(string path, string archetypeId, DvText name)
        {
            return this.compositionBuilder.AddAdminEntry(path, archetypeId, name);
        }

        /// <summary>
        /// Feeder audit and node removal act on the wrapped builder's tree, so the effect is
        /// visible immediately through this bridge's Data and ILocatable queries.
        /// </summary>
        void ICompositionBuilder.SetFeederAudit(string path, FeederAudit feederAudit)
        {
            this.compositionBuilder.SetFeederAudit(path, feederAudit);
        }

        void ICompositionBuilder.RemoveAtPath(string nodePath)
        {
            this.compositionBuilder.RemoveAtPath(nodePath);
        }

        /// <summary>
        /// The AddAtPath and SetAtPath pairs differ by whether an archetype id fills a slot. Each
        /// returns the builder's string result as is.
        /// </summary>
        string ICompositionBuilder.AddAtPath(string slotPath, string archetypeId, DvText name)
        {
            return this.compositionBuilder.AddAtPath(slotPath, archetypeId, name);
        }

        string ICompositionBuilder.AddAtPath(string nodePath, DvText name)
        {
            return this.compositionBuilder.AddAtPath(nodePath, name);
        }

        string ICompositionBuilder.SetAtPath(string slotPath, string archetypeId, DvText name)
        {
            return this.compositionBuilder.SetAtPath(slotPath, archetypeId, name);
        }

        string ICompositionBuilder.SetAtPath(string nodePath, DvText name)
        {
            return this.compositionBuilder.SetAtPath(nodePath, name);
        }

        /// <summary>
        /// Participations are added on the builder at the given path without any check here.
        /// </summary>
        void ICompositionBuilder.AddParticipation(string path, Participation participation)
        {
            this.compositionBuilder.AddParticipation(path, participation);
        }

        #endregion

        #region TalroTor.OpenEhrV1.Composition.IComposition Members

        /// <summary>
        /// The wrapped builder is cast to IComposition on each access. If its runtime type does not
        /// implement that interface, the cast throws InvalidCastException at the moment of use, not
        /// at construction.
        /// </summary>
        List<ContentItem> IComposition.Content
        {
            get { return ((IComposition)this.compositionBuilder).Content; }
        }

        /// <summary>
        /// Category, territory, context and composer come through the same per-call cast and are
        /// returned as the builder gives them.
        /// </summary>
        DvCodedText IComposition.Category
        {
            get { return ((IComposition)this.compositionBuilder).Category; }
        }

        CodePhrase IComposition.Territory
        {
            get { return ((IComposition)this.compositionBuilder).Territory; }
        }

        EventContext IComposition.Context
        {
            get { return ((IComposition)this.compositionBuilder).Context; }
        }

        PartyProxy IComposition.Composer
        {
            get { return ((IComposition)this.compositionBuilder).Composer; }
        }

        /// <summary>
        /// IsPersistent is answered entirely by the wrapped builder.
        /// </summary>
        bool IComposition.IsPersistent()
        {
            return ((IComposition)this.compositionBuilder).IsPersistent();
        }

        #endregion

        #region TalroTor.OpenEhrV1.Common.Archetyped.ILocatable Members

        /// <summary>
        /// The locatable members all cast the builder to ILocatable per call. They fail with
        /// InvalidCastException in the same way if the builder lacks that interface.
        /// </summary>
        string ILocatable.ArchetypeNodeId
        {
            get { return ((ILocatable)this.compositionBuilder).ArchetypeNodeId; }
        }

        /// <summary>
        /// This is the locatable identifier of the composition, of type UidBasedId. It is separate
        /// from the public version Uid above, which reads the builder's Version instead.
        /// </summary>
        UidBasedId ILocatable.Uid
        {
            get { return ((ILocatable)this.compositionBuilder).Uid; }
        }

        DvText ILocatable.Name
        {
            get { return ((ILocatable)this.compositionBuilder).Name; }
        }

        Pathable ILocatable.Parent
        {
            get { return ((ILocatable)this.compositionBuilder).Parent; }
        }

        /// <summary>
        /// Path queries run against the builder's tree, so their answers reflect every earlier
        /// forwarded Add, Set or Remove call.
        /// </summary>
        object ILocatable.ItemAtPath(string path)
        {
            return ((ILocatable)this.compositionBuilder).ItemAtPath(path);
        }

        List<object> ILocatable.ItemsAtPath(string path)
        {
            return ((ILocatable)this.compositionBuilder).ItemsAtPath(path);
        }

        bool ILocatable.PathExists(string path)
        {
            return ((ILocatable)this.compositionBuilder).PathExists(path);
        }

        bool ILocatable.PathUnique(string path)
        {
            return ((ILocatable)this.compositionBuilder).PathUnique(path);
        }

        string ILocatable.PathOfItem(Pathable item)
        {
            return ((ILocatable)this.compositionBuilder).PathOfItem(item);
        }

        string ILocatable.Concept
        {
            get { return ((ILocatable)this.compositionBuilder).Concept; }
        }

        bool ILocatable.IsArchetypeRoot
        {
            get { return ((ILocatable)this.compositionBuilder).IsArchetypeRoot; }
        }

        #endregion

        #region System.Xml.Serialization.IXmlSerializable Members

        /// <summary>
        /// Schema lookup is delegated through an IXmlSerializable cast of the builder.
        /// </summary>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return ((IXmlSerializable)this.compositionBuilder).GetSchema();
        }

        /// <summary>
        /// Deserialising into the bridge fills the wrapped builder from the reader, so the bridge's
        /// version and composition reads afterwards show the loaded content.
        /// </summary>
        void IXmlSerializable.ReadXml(System.Xml.XmlReader reader)
        {
            ((IXmlSerializable)this.compositionBuilder).ReadXml(reader);
        }

        /// <summary>
        /// The XML written is whatever the wrapped builder writes. The bridge adds no element or
        /// attribute of its own.
        /// </summary>
        void IXmlSerializable.WriteXml(System.Xml.XmlWriter writer)
        {
            ((IXmlSerializable)this.compositionBuilder).WriteXml(writer);
        }

        #endregion

        #region System.ComponentModel.INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged subscriptions are forwarded through an INotifyPropertyChanged cast, so
        /// change notifications are raised by the wrapped builder and removal must use the same
        /// delegate.
        /// </summary>
        event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add { ((System.ComponentModel.INotifyPropertyChanged)this.compositionBuilder).PropertyChanged += value; }
            remove { ((System.ComponentModel.INotifyPropertyChanged)this.compositionBuilder).PropertyChanged -= value; }
        }

        #endregion
    }
}
