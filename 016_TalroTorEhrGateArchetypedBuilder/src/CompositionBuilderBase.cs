using System;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Composition.Content;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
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
    /// A composition version as a composition builder: the composition comes whole (or, for a
    /// deleted version, not at all), is checked by the subclass's <see cref="Validate"/> and gets
    /// its committer at commit. It is not built node by node: those members throw.
    /// </summary>
    public abstract class CompositionBuilderBase : MutableVersion<Composition>, ICompositionBuilder
    {
        /// <summary>
        /// Set by <see cref="Validate"/>: why the composition was refused, or how it was checked.
        /// </summary>
        protected string validationMessage;

        protected CompositionBuilderBase(ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState, AuditDetails commitAudit, ObjectRef contribution, Composition composition)
            : base(uid, precedingVersionUid, lifecycleState, commitAudit, contribution, composition)
        {
        }

        /// <summary>
        /// True when the composition may be committed; sets <see cref="validationMessage"/>.
        /// </summary>
        protected internal abstract bool Validate();

        public string ValidationMessage
        {
            get { return validationMessage; }
        }

        private static NotSupportedException NotBuiltByPath()
        {
            return new NotSupportedException("A composition version is committed whole; it is not built node by node.");
        }

        #region ICompositionBuilder Members

        /// <summary>
        /// Nodes are never added to a composition version, so the event is never raised.
        /// </summary>
        event CompositionBuilderEventHandler ICompositionBuilder.EventAdded
        {
            add { }
            remove { }
        }

        IVersion ICompositionBuilder.Version
        {
            get { return this; }
        }

        bool ICompositionBuilder.Validate()
        {
            return Validate();
        }

        /// <summary>
        /// The commit audit keeps its system id, time, change type and description; the committer
        /// is the one given. Without an audit the change is a creation.
        /// </summary>
        void ICompositionBuilder.SetCommitAudit(PartyProxy committer)
        {
            AuditDetails commitAudit = CommitAudit;
            if (commitAudit == null)
            {
                CommitAudit = new AuditDetails(OpenEhrFactory.Instance.DvCodedText(AuditChangeType.Creation), committer);
            }
            else
            {
                CommitAudit = new AuditDetails(commitAudit.SystemId, commitAudit.TimeCommitted, commitAudit.ChangeType, committer, commitAudit.Description);
            }
        }

        void ICompositionBuilder.SetComposition(string compositionName, string composerName)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetComposition(CodePhrase language, CodePhrase territory, PartyProxy composer)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetComposition(DvText name, CodePhrase language, CodePhrase territory, PartyProxy composer)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetVersion(DvCodedText lifecycleState)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime, string healthCareFacilityName)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime, PartyIdentified healthCareFacility)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime, DvDateTime endTime, DvCodedText setting, PartyIdentified healthCareFacility)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.BuildPath(string path)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetName(string path, string name)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetName(string path, DvText name)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetValue(string path, DataValue value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetValue(string path, string name, DataValue value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetValue(string path, DvText name, DataValue value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetAttribute(string path, object value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetTextValue(string path, string value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetTextValue(string path, string name, string value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetCodedValue(string path, string value, string codeString, string terminologyId)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetCodedValue(string path, string codeString)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetOrdinalValue(string path, int value, string symbolValue, string symbolCode, string symbolTerminology)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, DvInterval<DvQuantity> normalRange, int precision)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, DvInterval<DvQuantity> normalRange, ReferenceRange<DvQuantity>[] referenceRanges, int precision)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, int precision, DvInterval<DvQuantity> normalRange, ReferenceRange<DvQuantity>[] referenceRanges, CodePhrase normalStatus, string magnitudeStatus)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude, DvInterval<DvCount> normalRange)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude, DvInterval<DvCount> normalRange, ReferenceRange<DvCount>[] referenceRanges)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type, bool isIntegral, int precision)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type, bool isIntegral, int precision, DvInterval<DvProportion> normalRange)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetProportionValue(string path, DvProportion proportionValue)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetIntervalValue(string path, double magnitude, string units, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetIntervalValue(string path, double lowerMagnitude, bool lowerIncluded, bool lowerUnbounded, double upperMagnitude, bool upperIncluded, bool upperUnbounded, string units)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetIntervalValue(string path, int magnitude, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetIntervalValue(string path, int lowerMagnitude, bool lowerIncluded, bool lowerUnbounded, int upperMagnitude, bool upperIncluded, bool upperUnbounded)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetIntervalValue(string path, float numerator, float denominator, ProportionKind type, int precision, bool isIntegral, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetIntervalValue(string path, float lowerNumerator, float lowerDenominator, bool lowerIncluded, bool lowerUnbounded, float upperNumerator, float upperDenominator, bool upperIncluded, bool upperUnbounded, ProportionKind type, int precision, bool isIntegral)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetDateTimeValue(string path, string value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetDateTimeValue(string path, DvDateTime value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetDateValue(string path, Iso8601Date value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetDateValue(string path, string value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetDateValue(string path, DvDate value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetTimeValue(string path, Iso8601Time value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetTimeValue(string path, DvTime value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetTimeValue(string path, string value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetDurationValue(string path, Iso8601Duration value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetDurationValue(string path, DvDuration value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetDurationValue(string path, string value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetBooleanValue(string path, bool value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetIdentifierValue(string path, string issuer, string assigner, string id, string type)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetMultimediaValue(string path, string mimeType, string data)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetMultimediaValue(string path, string mimeType, string alternateText, string uri)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetParsableValue(string path, DvParsable value)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetUriValue(string path, DvUri uri)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetUriValue(string path, DvEhrUri uri)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddSection(string path, string archetypeId, string name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddObservation(string path, string archetypeId, string nameValue)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddObservation(string path, string archetypeId, DvText name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddEvaluation(string path, string archetypeId, string name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, string descriptionArchetypeId, string nameValue, DvDateTime time, DvCodedText currentState)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, string descriptionArchetypeId, DvText name, DvDateTime time, IsmTransition ismTransition, InstructionDetails instructionDetails)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, DvText name, DvDateTime time, IsmTransition ismTransition, InstructionDetails instructionDetails)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddInstruction(string path, string archetypeId, string name, string narrativeText)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddActivity(string path, string descriptionArchetypeId, string name, string actionArchetypeId, string timingValue, string timingFormalism)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddActivity(string path, string descriptionArchetypeId, string name, string actionArchetypeId, DvParsable timing)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddActivity(string path, DvText name, string actionArchetypeId, DvParsable timing)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddPointEvent(string path, string name, DvDateTime time)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddIntervalEvent(string path, string name, DvDateTime time, DvDuration width, DvCodedText mathFunction)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddIntervalEvent(string path, string name, DvDateTime time, DvDuration width, DvCodedText mathFunction, int sampleCount)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddCluster(string path, string clusterArchetypeId, string name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddCluster(string path, string clusterArchetypeId, DvText name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddCluster(string path, string name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddCluster(string path, string nameValue, string nameCodeString, string nameTerminologyId)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddCluster(string path, DvText name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddElement(string path, string name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddElement(string path, DvText name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddElement(string path, string nameValue, string nameCodeString, string nameTerminologyId)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.AddTermMapping(string path, string codeString, string terminologyId)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.AddLink(string path, string meaning, string type, string target)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.AddLink(string path, Link link)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddAdminEntry(string path, string archetypeId, string nameValue)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddAdminEntry(string path, string archetypeId, DvText name)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetFeederAudit(string path, FeederAudit feederAudit)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.RemoveAtPath(string nodePath)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddAtPath(string slotPath, string archetypeId, DvText name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.AddAtPath(string nodePath, DvText name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.SetAtPath(string slotPath, string archetypeId, DvText name)
        {
            throw NotBuiltByPath();
        }

        string ICompositionBuilder.SetAtPath(string nodePath, DvText name)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.AddParticipation(string path, Participation participation)
        {
            throw NotBuiltByPath();
        }

        void ICompositionBuilder.SetIntervalValue<T>(string path, DvInterval<T> value)
        {
            throw NotBuiltByPath();
        }

        #endregion

        #region IComposition Members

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
            return ((IComposition)Data).IsPersistent();
        }

        #endregion

        #region ILocatable Members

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
