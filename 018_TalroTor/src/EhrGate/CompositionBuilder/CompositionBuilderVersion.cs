/*
 * Wraps a composition as an original version that also serves as its composition builder, so one
 * object holds the version metadata and the composition data. Either constructor gives the
 * composition this version's uid when it has none or still carries the preceding version's uid.
 * The repository comes either ready-made or from a configuration source and name, and the
 * OptRepository property creates it on first use. Validate resolves the operational template named
 * by the composition's template id through that repository, runs the archetype model validator and
 * keeps its message for ValidationMessage. The remaining interface reads forward to Data, and
 * SetCommitAudit rebuilds the commit audit around a new committer.
 */
using System.Diagnostics;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Lanrafen.KnowledgeRepositoryClient;
using Lanrafen.KnowledgeRepositoryClient.EhrMetaData;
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
using TalroTor.OpenEhrV1.Validation;
using TalroTor.OpenEhrV1.Validation.Configuration;

namespace TalroTor.EhrGate.CompositionBuilder
{
    /// <summary>
    /// Original version of a composition, exposed through the composition builder interface.
    /// </summary>
    public class CompositionBuilderVersion: TalroTor.OpenEhrV1.Common.ChangeControl.OriginalVersion<TalroTor.OpenEhrV1.Composition.Composition>, TalroTor.OpenEhrV1.Composition.ICompositionBuilder
    {
        /// <summary>
        /// IConfigurationSource to be used when instantiating knowledge repositories
        /// </summary>
        private IConfigurationSource configSource = null;
        /// <summary>
        /// Name of knowledge repository to be used with composition.
        /// </summary>
        private string optRepositoryName = null;
        /// <summary>
        /// Knowledge repository used within this composition
        /// </summary>
        private IKnowledgeRepository optRepository = null;
        /// <summary>
        /// Message produced by the last validation of the composition
        /// </summary>
        private string validationMessage = null;

        /// <summary>
        /// Initializes a new instance of the CompositionBuilderVersion class.
        /// </summary>
        /// <param name="configSource">Its configuration</param>
        /// <param name="optRepositoryName">Name of knowledge repository to be referenced</param>
        /// <param name="uid"><see cref="ObjectVersionId"/> of version to be created</param>
        /// <param name="precedingVersionUid"><see cref="ObjectVersionId"/> of preceding version</param>
        /// <param name="commitAudit"><see cref="AuditDetails"/> of commit audit</param>
        /// <param name="contribution"><see cref="ObjectRef"/> of attestation that started the chain</param>
        /// <param name="composition">Composition Builder's version-controlled data</param>
        internal CompositionBuilderVersion(IConfigurationSource configSource, string optRepositoryName, ObjectVersionId uid, ObjectVersionId precedingVersionUid, AuditDetails commitAudit, ObjectRef contribution, TalroTor.OpenEhrV1.Composition.Composition composition): base(uid, precedingVersionUid, OpenEhrFactory.Instance.DvCodedText(VersionLifecycleState.complete), commitAudit, contribution, composition)
        {
            // The configuration source is stored for later use: KnowledgeRepositoryFactory uses it
            // in OptRepository, and every Validate call builds its ArchetypeModelValidator from
            // it. The contract check states that precondition before any field is assigned.
            Check.Require(configSource != null, "configSource must not be null");

            // Only this internal constructor sets configSource. Instances from the public
            // constructor keep the null default, and Validate passes that value to the validator
            // as it is.
            this.configSource = configSource;
            // The composition takes this version's uid in two cases: it has no uid yet, or its uid
            // equals the preceding version's uid under ==. Example: preceding "x::sys::1",
            // composition uid "x::sys::1", new uid "x::sys::2" gives the composition "x::sys::2".
            // A composition whose uid differs from both keeps its own uid. If precedingVersionUid
            // is null, only the missing-uid case applies.
            if (((composition as Locatable).Uid == null) || ((precedingVersionUid != null)
               && ((composition as Locatable).Uid == precedingVersionUid)))
            {
                (composition as Locatable).Uid = uid;
            }
            // The name is only stored here. The OptRepository getter turns it into a repository
            // the first time the repository is needed.
            this.optRepositoryName = optRepositoryName;
        }

        /// <summary>
        /// Initializes a new instance of the CompositionBuilderVersion class.
        /// </summary>
        /// <param name="optRepository">Knowledge repository to be referenced</param>
        /// <param name="uid"><see cref="ObjectVersionId"/> of version to be created</param>
        /// <param name="precedingVersionUid"><see cref="ObjectVersionId"/> of preceding version</param>
        /// <param name="lifecycleState"><see cref="DvCodedText"/> of lifecycle state</param>
        /// <param name="commitAudit"><see cref="AuditDetails"/> of commit audit</param>
        /// <param name="contribution"><see cref="ObjectRef"/> of attestation that started the chain</param>
        /// <param name="composition">Composition Builder's version-controlled data</param>
        public CompositionBuilderVersion(IKnowledgeRepository optRepository, ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState, AuditDetails commitAudit, ObjectRef contribution, TalroTor.OpenEhrV1.Composition.Composition composition): base(uid, precedingVersionUid, lifecycleState, commitAudit, contribution, composition)
        {
            // The same uid rule as the internal constructor: give the composition this version's
            // uid when it has none or when it still holds the preceding version's uid. Here the
            // caller supplies the lifecycle state instead of the fixed complete state.
            if ((((Locatable)(object)composition).Uid == null) || ((precedingVersionUid != null) && (((Locatable)
                (object)composition).Uid == precedingVersionUid)))
            {
                ((Locatable)(object)composition).Uid = uid;
            }
            // The repository arrives ready-made and optRepositoryName stays null. The
            // OptRepository getter therefore returns this value as given, including null, and
            // never calls the factory.
            this.optRepository = optRepository;
        }

        /// <summary>
        /// Reference knowledge repository to be used within this composition
        /// </summary>
        private IKnowledgeRepository OptRepository
        {
            // Lazy creation: the factory runs only when no repository is held yet and a non-empty
            // name was supplied. The result is cached in optRepository, so later reads reuse it.
            // If the factory returns null, the field stays null and the next read calls the
            // factory again. With no name, this returns whatever the constructor stored.
            get
            {
                // Both conditions are needed. A repository set by the public constructor must not
                // be replaced, and a null or empty name gives the factory nothing to look up.
                if ((optRepository == null) && (!string.IsNullOrEmpty(optRepositoryName)))
                {
                    // configSource is the source stored by the internal constructor. This branch
                    // is reached only when a repository name was given, and only that constructor
                    // receives a name.
                    optRepository = KnowledgeRepositoryFactory.CreateKnowledgeRepository(configSource, optRepositoryName);
                }
                // May be null, either because no repository was configured or because the factory
                // produced none. Validate checks for that case.
                return optRepository;
            }
        }
        #region ICompositionBuilder Members

        event CompositionBuilderEventHandler ICompositionBuilder.EventAdded
        {
            add { throw new System.Exception("The method or operation is not implemented."); }
            remove { throw new System.Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// The builder's version is this object itself, because the class is both the original
        /// version and the builder.
        /// </summary>
        IVersion ICompositionBuilder.Version
        {
            get { return this; }
        }

        /// <summary>
        /// Gets its result in three stages. The validator reports the configured OPT validation
        /// mode. If the mode is Off, nothing is checked and true is returned. Otherwise the
        /// operational template is looked up when a repository exists, and the validator's answer
        /// and message are returned. Each call overwrites validationMessage, so ValidationMessage
        /// always reflects the most recent call.
        /// </summary>
        bool ICompositionBuilder.Validate()
        {
            // Starts as true so that the Off branch, which never assigns it, reports the
            // composition as passing.
            bool result = true;
            // A new validator is built on every call from configSource, so its mode reflects the
            // configuration at the time of the call.
            ArchetypeModelValidator validator = new ArchetypeModelValidator(configSource);
            ValidationMode optValidation = validator.OptValidation;

            // Check validation mode
            if (optValidation == ValidationMode.Off)
            {
                // With no format arguments, string.Format returns the text unchanged. This message
                // replaces any message left by an earlier validation.
                validationMessage = string.Format("OPT validation is off, composition not validated");                
                // In the Off case this trace line and the one after the if/else both run, so the
                // same message is traced twice.
                System.Diagnostics.Trace.WriteLine(validationMessage);
            }
            else
            {
                // Check whether OPT repository is configured
                bool optRepositoryExits = (OptRepository != null);
                // The template stays null when there is no repository, when the composition has no
                // archetype details or template id, or when the lookup returns something other
                // than an OperationalTemplate. The validator then receives the repository flag
                // along with that null.
                TalroTor.OpenEhrV1.OperationalTemplate.OperationalTemplate template = null;
                // The repository existence flag is evaluated once, through the lazy getter, and
                // passed to the validator. The validator can therefore tell "no repository
                // configured" apart from "repository present but template not found".
                if (optRepositoryExits)
                {
                    // Dereference the template ID from the archetype-details object
                    if ((((Locatable)(object)Data).ArchetypeDetails != null) && (((TalroTor.OpenEhrV1.Common.Archetyped.Archetyped)((Locatable)(object)Data).ArchetypeDetails).TemplateId != null))
                    {
                        // The template id string comes from the archetype details of the
                        // composition held in Data. The repository lookup then uses
                        // OperationalTemplateOutputAdapter, and the "as" cast turns any other kind
                        // of result into null. After that, the validator receives Data, the flag
                        // and the template, and writes its message into validationMessage through
                        // the ref parameter.
                        string templateId = ((TalroTor.OpenEhrV1.Common.Archetyped.Archetyped)((Locatable)(object)Data).ArchetypeDetails).TemplateId.Value;
                        // Get the operational template version that matches the template id
                        template = OptRepository.GetItem(templateId, new OperationalTemplateOutputAdapter()) as TalroTor.OpenEhrV1.OperationalTemplate.OperationalTemplate;
                    }
                }
                // Run validation
                result = validator.Validate(Data, optRepositoryExits, template, ref validationMessage);
            }            
            // Traces the message of this call: the Off text, or whatever the validator wrote,
            // which may be null if it wrote nothing.
            System.Diagnostics.Trace.WriteLine(validationMessage);
            // Holds true in the Off case. Otherwise it is the validator's own return value.
            return result;
        }

        /// <summary>
        /// Returns the message from the last Validate call. It is null before Validate has ever run
        /// on this instance.
        /// </summary>
        string ICompositionBuilder.ValidationMessage
        {
            // Only Validate writes this field. Other builder operations leave it untouched, so it
            // can describe a composition state that has since changed.
            get { return validationMessage; }
        }

        void ICompositionBuilder.SetComposition(string compositionName, string composerName)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetComposition(CodePhrase language, CodePhrase territory, PartyProxy composer)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetComposition(DvText name, CodePhrase language, CodePhrase territory, PartyProxy composer)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Replaces the commit audit with a new AuditDetails naming the given committer. Which
        /// other values carry over depends on how complete the current audit is. Three cases are
        /// handled, and each of them assigns a new object instead of changing the existing one.
        /// </summary>
        void ICompositionBuilder.SetCommitAudit(PartyProxy committer)
        {
            // A local snapshot of the current audit, so all the checks below read one consistent
            // object while CommitAudit itself is being replaced.
            AuditDetails commitAudit = CommitAudit;
            // No audit yet: create one whose change type is the coded creation value and whose
            // committer is the argument.
            if (commitAudit == null)
            {
                CommitAudit = new AuditDetails(OpenEhrFactory.Instance.DvCodedText(AuditChangeType.creation), committer);
            }
            else if (string.IsNullOrEmpty(commitAudit.SystemId) && (commitAudit.TimeCommitted == null))
            {
                // The audit exists, but it has no system id and no commit time, so it is rebuilt
                // from the change type and committer only. Its description, if it had one, is not
                // passed on in this branch.
                if (commitAudit.ChangeType == null)
                {
                    // A missing change type falls back to creation, the same default as the
                    // no-audit case.
                    CommitAudit = new AuditDetails(OpenEhrFactory.Instance.DvCodedText(AuditChangeType.creation), committer);
                }
                else
                {
                    // An existing change type is kept and only the committer changes.
                    CommitAudit = new AuditDetails(commitAudit.ChangeType, committer);
                }
            }
            else
            {
                // Reached when the audit has a system id, a commit time, or both. For example, a
                // non-empty SystemId with a null TimeCommitted lands here, not in the branch
                // above. All existing fields are copied and only the committer is replaced.
                CommitAudit = new AuditDetails(commitAudit.SystemId, commitAudit.TimeCommitted, commitAudit.ChangeType, committer, commitAudit.Description);
            }
        }

        void ICompositionBuilder.SetVersion(DvCodedText lifecycleState)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime, string healthCareFacilityName)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime, PartyIdentified healthCareFacility)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetContext(DvDateTime startTime, DvDateTime endTime, DvCodedText setting, PartyIdentified healthCareFacility)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.BuildPath(string path)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetName(string path, string name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetName(string path, DvText name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetValue(string path, DataValue value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetValue(string path, string name, DataValue value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetValue(string path, DvText name, DataValue value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetAttribute(string path, object value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetTextValue(string path, string value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetTextValue(string path, string name, string value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetCodedValue(string path, string value, string codeString, string terminologyId)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetCodedValue(string path, string codeString)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetOrdinalValue(string path, int value, string symbolValue, string symbolCode, string symbolTerminology)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, DvInterval<DvQuantity> normalRange, int precision)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, DvInterval<DvQuantity> normalRange, ReferenceRange<DvQuantity>[] referenceRanges, int precision)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetQuantityValue(string path, double magnitude, string units, int precision, DvInterval<DvQuantity> normalRange, ReferenceRange<DvQuantity>[] referenceRanges, CodePhrase normalStatus, string magnitudeStatus)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude, DvInterval<DvCount> normalRange)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetCountValue(string path, long magnitude, DvInterval<DvCount> normalRange, ReferenceRange<DvCount>[] referenceRanges)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type, bool isIntegral, int precision)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetProportionValue(string path, float numerator, float denominator, ProportionKind type, bool isIntegral, int precision, DvInterval<DvProportion> normalRange)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetProportionValue(string path, DvProportion proportionValue)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetIntervalValue(string path, double magnitude, string units, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetIntervalValue(string path, double lowerMagnitude, bool lowerIncluded, bool lowerUnbounded, double upperMagnitude, bool upperIncluded, bool upperUnbounded, string units)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetIntervalValue(string path, int magnitude, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetIntervalValue(string path, int lowerMagnitude, bool lowerIncluded, bool lowerUnbounded, int upperMagnitude, bool upperIncluded, bool upperUnbounded)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetIntervalValue(string path, float numerator, float denominator, ProportionKind type, int precision, bool isIntegral, bool included, bool lowerUnbounded, bool upperUnbounded)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetIntervalValue(string path, float lowerNumerator, float lowerDenominator, bool lowerIncluded, bool lowerUnbounded, float upperNumerator, float upperDenominator, bool upperIncluded, bool upperUnbounded, ProportionKind type, int precision, bool isIntegral)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetIntervalValue<T>(string path, DvInterval<T> value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetDateTimeValue(string path, string value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetDateTimeValue(string path, DvDateTime value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetDateValue(string path, Iso8601Date value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetDateValue(string path, string value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetDateValue(string path, DvDate value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetTimeValue(string path, Iso8601Time value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetTimeValue(string path, DvTime value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetTimeValue(string path, string value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetDurationValue(string path, Iso8601Duration value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetDurationValue(string path, DvDuration value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetDurationValue(string path, string value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetBooleanValue(string path, bool value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetIdentifierValue(string path, string issuer, string assigner, string id, string type)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetMultimediaValue(string path, string mimeType, string data)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetMultimediaValue(string path, string mimeType, string alternateText, string uri)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetParsableValue(string path, DvParsable value)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetUriValue(string path, DvUri uri)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetUriValue(string path, DvEhrUri uri)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddSection(string path, string archetypeId, string name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddObservation(string path, string archetypeId, string nameValue)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddObservation(string path, string archetypeId, DvText name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddEvaluation(string path, string archetypeId, string name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, string descriptionArchetypeId, string nameValue, DvDateTime time, DvCodedText currentState)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, string descriptionArchetypeId, DvText name, DvDateTime time, IsmTransition ismTransition, InstructionDetails instructionDetails)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddAction(string path, string actionArchetypeId, DvText name, DvDateTime time, IsmTransition ismTransition, InstructionDetails instructionDetails)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddInstruction(string path, string archetypeId, string name, string narrativeText)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddActivity(string path, string descriptionArchetypeId, string name, string actionArchetypeId, string timingValue, string timingFormalism)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddActivity(string path, string descriptionArchetypeId, string name, string actionArchetypeId, DvParsable timing)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddActivity(string path, DvText name, string actionArchetypeId, DvParsable timing)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddPointEvent(string path, string name, DvDateTime time)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddIntervalEvent(string path, string name, DvDateTime time, DvDuration width, DvCodedText mathFunction)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddIntervalEvent(string path, string name, DvDateTime time, DvDuration width, DvCodedText mathFunction, int sampleCount)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddCluster(string path, string clusterArchetypeId, string name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddCluster(string path, string clusterArchetypeId, DvText name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddCluster(string path, string name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddCluster(string path, string nameValue, string nameCodeString, string nameTerminologyId)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddCluster(string path, DvText name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddElement(string path, string name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddElement(string path, DvText name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddElement(string path, string nameValue, string nameCodeString, string nameTerminologyId)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.AddTermMapping(string path, string codeString, string terminologyId)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.AddLink(string path, string meaning, string type, string target)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.AddLink(string path, Link link)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddAdminEntry(string path, string archetypeId, string nameValue)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddAdminEntry(string path, string archetypeId, DvText name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.SetFeederAudit(string path, FeederAudit feederAudit)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.RemoveAtPath(string nodePath)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddAtPath(string slotPath, string archetypeId, DvText name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.AddAtPath(string nodePath, DvText name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.SetAtPath(string slotPath, string archetypeId, DvText name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        string ICompositionBuilder.SetAtPath(string nodePath, DvText name)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        void ICompositionBuilder.AddParticipation(string path, Participation participation)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The IComposition members read straight from the composition held in Data, so they show
        /// its current values, not values captured when this version was constructed.
        /// </summary>
        List<ContentItem> IComposition.Content
        {
            get { return this.Data.Content; }
        }

        DvCodedText IComposition.Category
        {
            // The category of the wrapped composition, as stored in Data.
            get { return this.Data.Category; }
        }

        CodePhrase IComposition.Territory
        {
            // The territory of the wrapped composition, as stored in Data.
            get { return this.Data.Territory; }
        }

        OpenEhrV1.Composition.EventContext IComposition.Context
        {
            // The event context of the wrapped composition. It is qualified because the name
            // EventContext also exists elsewhere among the imported namespaces.
            get { return this.Data.Context; }
        }

        PartyProxy IComposition.Composer
        {
            // The composer party recorded on the wrapped composition.
            get { return this.Data.Composer; }
        }

        bool IComposition.IsPersistent()
        {
            // Casting Data to IComposition calls the composition's own IsPersistent, not this
            // explicit implementation, which would otherwise call itself.
            return ((OpenEhrV1.Composition.IComposition)this.Data).IsPersistent();
        }

        /// <summary>
        /// The ILocatable members delegate to Data. Node identity, uid, name, concept and
        /// archetype-root status are read through Locatable; the parent and the path queries go
        /// through Pathable.
        /// </summary>
        string ILocatable.ArchetypeNodeId
        {
            get { return ((Locatable)(object)this.Data).ArchetypeNodeId; }
        }

        UidBasedId ILocatable.Uid
        {
            // Returns the composition's uid, which the constructors may have set to this version's
            // uid.
            get { return ((Locatable)(object)this.Data).Uid; }
        }

        DvText ILocatable.Name
        {
            // The name of the wrapped composition, read through Locatable.
            get { return ((Locatable)(object)this.Data).Name; }
        }

        Pathable ILocatable.Parent
        {
            // The parent comes from Pathable, matching the path methods below.
            get { return ((Pathable)(object)this.Data).Parent; }
        }

        object ILocatable.ItemAtPath(string path)
        {
            // Resolves the path against the wrapped composition, so paths are relative to its
            // root.
            return ((Pathable)(object)this.Data).ItemAtPath(path);
        }

        List<object> ILocatable.ItemsAtPath(string path)
        {
            // Returns all matches for the path within the composition, as produced by
            // Pathable.ItemsAtPath.
            return ((Pathable)(object)this.Data).ItemsAtPath(path);
        }

        bool ILocatable.PathExists(string path)
        {
            // Existence is checked against the composition held in Data.
            return ((Pathable)(object)this.Data).PathExists(path);
        }

        bool ILocatable.PathUnique(string path)
        {
            // Whether the path selects a single item in the composition, as Pathable.PathUnique
            // determines.
            return ((Pathable)(object)this.Data).PathUnique(path);
        }

        string ILocatable.PathOfItem(Pathable item)
        {
            // Computes the item's path within the wrapped composition.
            return ((Pathable)(object)this.Data).PathOfItem(item);
        }

        string ILocatable.Concept
        {
            // The concept is read from the composition through Locatable.
            get { return ((Locatable)(object)this.Data).Concept; }
        }

        bool ILocatable.IsArchetypeRoot
        {
            // Archetype-root status is read from the composition through Locatable.
            get { return ((Locatable)(object)this.Data).IsArchetypeRoot; }
        }

        #endregion
    }
}
