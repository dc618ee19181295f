/*
 * Declares a composition builder that is an IComposition, so its content, category, territory,
 * context and composer can be read, and is also IXmlSerializable. Building goes through string
 * paths, with setters in overload families that range from plain strings and numbers up to full
 * openEHR data values. The path that an Add method returns can be passed as the path argument of
 * later calls. The result is exposed through Version, and EventAdded reports each added node.
 */
using System.Xml.Serialization;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;
using TalroTor.OpenEhrV1.DataTypes.Quantity;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.DataTypes.Uri;
using TalroTor.OpenEhrV1.Support.Assumed;

namespace TalroTor.OpenEhrV1.Composition
{
    /// <summary>
    /// Builds a composition node by node, addressed by openEHR paths: the composition's own
    /// attributes, its entries, events, clusters and elements, and the values of the elements.
    /// The Add methods return the path of the node they add. A builder reads and writes its
    /// composition version as XML.
    /// </summary>
    public interface ICompositionBuilder : IComposition, IXmlSerializable
    {
        /// <summary>
        /// Handlers get a CompositionBuilderEventArgs whose Path gives the path of the added node.
        /// </summary>
        event CompositionBuilderEventHandler EventAdded;

        /// <summary>
        /// Typed as the non-generic IVersion, so callers see Data as an object; Version&lt;T&gt;
        /// offers that view through its explicit IVersion.Data member.
        /// </summary>
        IVersion Version { get; }

        /// <summary>
        /// Returns only a bool; ValidationMessage is the only other validation member the interface
        /// declares.
        /// </summary>
        bool Validate();

        string ValidationMessage { get; }

        /// <summary>
        /// The overloads go from two plain names up to a DvText name with language, territory and
        /// composer.
        /// </summary>
        void SetComposition(string compositionName, string composerName);
        void SetComposition(CodePhrase language, CodePhrase territory, PartyProxy composer);
        void SetComposition(DvText name, CodePhrase language, CodePhrase territory, PartyProxy composer);
        /// <summary>
        /// Takes any PartyProxy, so a PartySelf, PartyIdentified or PartyRelated can be passed.
        /// </summary>
        void SetCommitAudit(PartyProxy committer);
        void SetVersion(DvCodedText lifecycleState);
        /// <summary>
        /// The facility is given as a plain name or as a PartyIdentified, the type of
        /// EventContext.HealthCareFacility; the longest overload also takes an end time and a
        /// setting.
        /// </summary>
        void SetContext(DvDateTime startTime);
        void SetContext(DvDateTime startTime, string healthCareFacilityName);
        void SetContext(DvDateTime startTime, PartyIdentified healthCareFacility);
        void SetContext(DvDateTime startTime, DvDateTime endTime, DvCodedText setting, PartyIdentified healthCareFacility);
        string BuildPath(string path);
        void SetName(string path, string name);
        void SetName(string path, DvText name);
        /// <summary>
        /// These take a ready DataValue, while the typed Set...Value methods below take the raw
        /// parts of one kind of value.
        /// </summary>
        void SetValue(string path, DataValue value);
        void SetValue(string path, string name, DataValue value);
        void SetValue(string path, DvText name, DataValue value);
        /// <summary>
        /// The value is an untyped object, so the compiler checks nothing about it.
        /// </summary>
        void SetAttribute(string path, object value);
        void SetTextValue(string path, string value);
        void SetTextValue(string path, string name, string value);
        void SetCodedValue(string path, string value, string codeString, string terminologyId);
        void SetCodedValue(string path, string codeString);
        void SetOrdinalValue(string path, int value, string symbolValue, string symbolCode, string symbolTerminology);
        /// <summary>
        /// The precision position differs between overloads: the two middle ones put it last, while
        /// the longest puts it straight after units, before normalRange.
        /// </summary>
        void SetQuantityValue(string path, double magnitude, string units);
        void SetQuantityValue(string path, double magnitude, string units, DvInterval<DvQuantity> normalRange, int precision);
        void SetQuantityValue(string path, double magnitude, string units, DvInterval<DvQuantity> normalRange, ReferenceRange<DvQuantity>[] referenceRanges, int precision);
        void SetQuantityValue(string path, double magnitude, string units, int precision, DvInterval<DvQuantity> normalRange, ReferenceRange<DvQuantity>[] referenceRanges, CodePhrase normalStatus, string magnitudeStatus);
        void SetCountValue(string path, long magnitude);
        void SetCountValue(string path, long magnitude, DvInterval<DvCount> normalRange);
        void SetCountValue(string path, long magnitude, DvInterval<DvCount> normalRange, ReferenceRange<DvCount>[] referenceRanges);
        /// <summary>
        /// The parameter order differs from the proportion form of SetIntervalValue: here
        /// isIntegral comes before precision, while there precision comes first.
        /// </summary>
        void SetProportionValue(string path, float numerator, float denominator, ProportionKind type);
        void SetProportionValue(string path, float numerator, float denominator, ProportionKind type, bool isIntegral, int precision);
        void SetProportionValue(string path, float numerator, float denominator, ProportionKind type, bool isIntegral, int precision, DvInterval<DvProportion> normalRange);
        void SetProportionValue(string path, DvProportion proportionValue);
        /// <summary>
        /// The single-magnitude forms take one included flag plus separate lowerUnbounded and
        /// upperUnbounded flags; the two-bound forms take included and unbounded flags for each
        /// bound.
        /// </summary>
        void SetIntervalValue(string path, double magnitude, string units, bool included, bool lowerUnbounded, bool upperUnbounded);
        void SetIntervalValue(string path, double lowerMagnitude, bool lowerIncluded, bool lowerUnbounded, double upperMagnitude, bool upperIncluded, bool upperUnbounded, string units);
        void SetIntervalValue(string path, int magnitude, bool included, bool lowerUnbounded, bool upperUnbounded);
        void SetIntervalValue(string path, int lowerMagnitude, bool lowerIncluded, bool lowerUnbounded, int upperMagnitude, bool upperIncluded, bool upperUnbounded);
        void SetIntervalValue(string path, float numerator, float denominator, ProportionKind type, int precision, bool isIntegral, bool included, bool lowerUnbounded, bool upperUnbounded);
        /// <summary>
        /// Each bound is a numerator and denominator pair; type, precision and isIntegral come
        /// last, in that order.
        /// </summary>
        void SetIntervalValue(string path, float lowerNumerator, float lowerDenominator, bool lowerIncluded, bool lowerUnbounded, float upperNumerator, float upperDenominator, bool upperIncluded, bool upperUnbounded, ProportionKind type, int precision, bool isIntegral);
        /// <summary>
        /// The date, time and duration setters each accept a string, an ISO 8601 type or the
        /// matching Dv type.
        /// </summary>
        void SetDateTimeValue(string path, string value);
        void SetDateTimeValue(string path, DvDateTime value);
        void SetDateValue(string path, Iso8601Date value);
        void SetDateValue(string path, string value);
        void SetDateValue(string path, DvDate value);
        void SetTimeValue(string path, Iso8601Time value);
        void SetTimeValue(string path, DvTime value);
        void SetTimeValue(string path, string value);
        void SetDurationValue(string path, Iso8601Duration value);
        void SetDurationValue(string path, DvDuration value);
        void SetDurationValue(string path, string value);
        void SetBooleanValue(string path, bool value);
        void SetIdentifierValue(string path, string issuer, string assigner, string id, string type);
        /// <summary>
        /// The two overloads differ only by how many strings they take: two for inline data, or
        /// four for alternate text and a URI.
        /// </summary>
        void SetMultimediaValue(string path, string mimeType, string data);
        void SetMultimediaValue(string path, string mimeType, string alternateText, string uri);
        void SetParsableValue(string path, DvParsable value);
        void SetUriValue(string path, DvUri uri);
        void SetUriValue(string path, DvEhrUri uri);
        string AddSection(string path, string archetypeId, string name);
        string AddObservation(string path, string archetypeId, string nameValue);
        string AddObservation(string path, string archetypeId, DvText name);
        string AddEvaluation(string path, string archetypeId, string name);
        /// <summary>
        /// This overload takes only a current state; the other two take a full IsmTransition and
        /// InstructionDetails, and the last one has no description archetype id.
        /// </summary>
        string AddAction(string path, string actionArchetypeId, string descriptionArchetypeId, string nameValue, DvDateTime time, DvCodedText currentState);
        string AddAction(string path, string actionArchetypeId, string descriptionArchetypeId, DvText name, DvDateTime time, IsmTransition ismTransition, InstructionDetails instructionDetails);
        string AddAction(string path, string actionArchetypeId, DvText name, DvDateTime time, IsmTransition ismTransition, InstructionDetails instructionDetails);
        string AddInstruction(string path, string archetypeId, string name, string narrativeText);
        /// <summary>
        /// Timing is given as a value and formalism pair of strings, or as a ready DvParsable.
        /// </summary>
        string AddActivity(string path, string descriptionArchetypeId, string name, string actionArchetypeId, string timingValue, string timingFormalism);
        string AddActivity(string path, string descriptionArchetypeId, string name, string actionArchetypeId, DvParsable timing);
        string AddActivity(string path, DvText name, string actionArchetypeId, DvParsable timing);
        string AddPointEvent(string path, string name, DvDateTime time);
        /// <summary>
        /// The second overload also takes a sample count.
        /// </summary>
        string AddIntervalEvent(string path, string name, DvDateTime time, DvDuration width, DvCodedText mathFunction);
        string AddIntervalEvent(string path, string name, DvDateTime time, DvDuration width, DvCodedText mathFunction, int sampleCount);
        /// <summary>
        /// With two strings after the path, the first is a cluster archetype id and the second the
        /// name, whereas AddCluster(path, name) takes the name alone and the four-string form takes
        /// a coded name.
        /// </summary>
        string AddCluster(string path, string clusterArchetypeId, string name);
        string AddCluster(string path, string clusterArchetypeId, DvText name);
        string AddCluster(string path, string name);
        string AddCluster(string path, string nameValue, string nameCodeString, string nameTerminologyId);
        string AddCluster(string path, DvText name);
        string AddElement(string path, string name);
        string AddElement(string path, DvText name);
        /// <summary>
        /// The three strings form a coded name: value, code string and terminology id.
        /// </summary>
        string AddElement(string path, string nameValue, string nameCodeString, string nameTerminologyId);
        void AddTermMapping(string path, string codeString, string terminologyId);
        void AddLink(string path, string meaning, string type, string target);
        void AddLink(string path, Link link);
        string AddAdminEntry(string path, string archetypeId, string nameValue);
        string AddAdminEntry(string path, string archetypeId, DvText name);
        void SetFeederAudit(string path, FeederAudit feederAudit);
        void RemoveAtPath(string nodePath);
        /// <summary>
        /// The overloads that take a slot path also take an archetype id, and those that take a
        /// node path take only a name; both return a path.
        /// </summary>
        string AddAtPath(string slotPath, string archetypeId, DvText name);
        string AddAtPath(string nodePath, DvText name);
        string SetAtPath(string slotPath, string archetypeId, DvText name);
        string SetAtPath(string nodePath, DvText name);
        void AddParticipation(string path, Participation participation);
        /// <summary>
        /// T is limited to DvOrdered&lt;T&gt;, so only ordered values can form the interval.
        /// </summary>
        void SetIntervalValue<T>(string path, DvInterval<T> value) where T : DvOrdered<T>;
    }
}
