/*
 * Builds the next version of an EHR status record and lets callers read, edit and validate it.
 * UpdateEhrStatus checks its arguments and derives the new version id by adding one to the
 * preceding trunk number. It also builds the commit audit, lifecycle state and contribution
 * reference, then hands them to the constructor, which stamps the new id onto the status data.
 * Attribute access, path building and constraint access pass through to the wrapped status data
 * and need it non-null. Validation uses the configuration source and repository kept from
 * construction, and stores its message for ValidationMessage.
 */
using System;
using System.Diagnostics;
using DesignByContract;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Lanrafen.KnowledgeRepositoryClient;
using Lanrafen.KnowledgeRepositoryClient.EhrMetaData;
using TalroTor.OpenEhrV1;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Directory;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.Composition.Content.Entry;
using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Ehr;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Terminology;
using TalroTor.OpenEhrV1.Validation;
using TalroTor.OpenEhrV1.Validation.Configuration;

namespace TalroTor.EhrGate.ArchetypedBuilder
{
    public class EhrStatusBuilderVersion : MutableVersion<EhrStatus>, IEhrStatusBuilder
    {
        /// <summary>
        /// Repository searched for the operational template during validation; it may be null, in
        /// which case no template lookup happens.
        /// </summary>
        IKnowledgeRepository archetypeRepository;
        /// <summary>
        /// Source of validator settings, including whether OPT validation is on; the constructor
        /// requires it non-null.
        /// </summary>
        IConfigurationSource configSource;


        /// <summary>
        /// Builds the version that follows precedingVersionUid, and only for modification,
        /// amendment or deletion, so it never produces a first version.
        /// </summary>
        public static EhrStatusBuilderVersion UpdateEhrStatus(
            IConfigurationSource configSource,
            IKnowledgeRepository archetypeRepository,
            HierObjectId systemId,
            HierObjectId contributionUid,
            ObjectVersionId precedingVersionUid,
            AuditChangeType changeType,
            EhrStatus ehrStatus)
        {
            Check.Require(configSource != null, "configSource must not be null");
            Check.Require(systemId != null, "systemId must not be null");
            Check.Require(changeType == AuditChangeType.modification || changeType == AuditChangeType.amendment || changeType == AuditChangeType.deleted,
                "changeType must be modification, amendment or deleted");
            // Together with the next check, this makes ehrStatus null exactly when the change is a
            // deletion.
            Check.Require(ehrStatus != null || changeType == AuditChangeType.deleted, "ehrStatus must not be null when changeType is not deleted");
            Check.Require(ehrStatus == null || changeType != AuditChangeType.deleted, "ehrStatus must be null when changeType is deleted");
            Check.Require(precedingVersionUid != null, "precedingVersionUid must not be null");
            // A uid of exactly type HierObjectId is exempt; any other uid must have the same root
            // value as the preceding version's object id.
            Check.Require(ehrStatus == null || ehrStatus.Uid == null || ehrStatus.Uid.GetType() == typeof(HierObjectId) || precedingVersionUid.ObjectId.Value == ehrStatus.Uid.Root.Value,
                "ehrStatus uid objectId must equal precedingVersionUid objectId");

            // References the contribution in the namespace of systemId, typed with the RM name of
            // Contribution.
            ObjectRef contributionId = new ObjectRef(contributionUid, systemId.Value, TalroTor.OpenEhrV1.RmType.GetRmTypeName(typeof(TalroTor.OpenEhrV1.Common.ChangeControl.Contribution)));

            // The predecessor must have been created on this system; otherwise the call throws.
            if (precedingVersionUid.CreatingSystemId != systemId)
            {
                throw new NotImplementedException("Preceding version system ID must match current system ID");
            }

            // The tree id must be a plain trunk number: "3" parses and prints back as "3"; "1.2.1"
            // fails to parse, leaving 0; "03" prints back as "3". The last two differ from the
            // input and are rejected.
            int ti;
            int.TryParse(precedingVersionUid.VersionTreeId.Value, out ti);
            if (ti.ToString() != precedingVersionUid.VersionTreeId.Value)
            {
                throw new NotImplementedException("Preceding version tree ID must not be a branch");
            }

            // For example, a preceding tree id of "3" gives "4", keeping the same object id and
            // creating system.
            ti++;
            ObjectVersionId uidThis = new ObjectVersionId(
                precedingVersionUid.ObjectId,
                precedingVersionUid.CreatingSystemId,
                new VersionTreeId(
                    ti.ToString()));

            // The commit audit is built from the system id and the change type as coded text.
            AuditDetails commitAudit = new AuditDetails(systemId.Value, OpenEhrFactory.Instance.DvCodedText(changeType));

            // A deletion gets the deleted lifecycle state; modification and amendment get
            // complete.
            DvCodedText lifecycleState;
            if (changeType == AuditChangeType.deleted)
            {
                lifecycleState = OpenEhrFactory.Instance.DvCodedText(VersionLifecycleState.deleted);
            }
            else
            {
                lifecycleState = OpenEhrFactory.Instance.DvCodedText(VersionLifecycleState.complete);
            }
            EhrStatusBuilderVersion accV = new EhrStatusBuilderVersion(configSource, archetypeRepository, uidThis, precedingVersionUid, lifecycleState, commitAudit, contributionId, ehrStatus);

            return accV;
        }

        /// <summary>
        /// The constructor requires configSource; archetypeRepository may be null.
        /// </summary>
        public EhrStatusBuilderVersion(
            IConfigurationSource configSource, IKnowledgeRepository archetypeRepository,
            ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState, 
            AuditDetails commitAudit, ObjectRef contributionId, EhrStatus data)
            : base(uid, precedingVersionUid, lifecycleState, commitAudit, contributionId, data)
        {
            Check.Require(configSource != null, "configSource must not be null.");

            // Puts the new version id on the data unless the data already carries a plain
            // HierObjectId. Afterwards the status content and the version report the same uid.
            if (data != null && (data.Uid == null || data.Uid.GetType() == typeof(ObjectVersionId)))
            {
                data.Uid = uid;
            }

            this.archetypeRepository = archetypeRepository;
            this.configSource = configSource;
        }

        /// <summary>
        /// Exposes the status data as IRmType so the attribute, path and constraint members below
        /// can delegate to it; each of them requires Data non-null.
        /// </summary>
        IRmType RmType
        {
            get { return Data; }
        }

        public string GetXmlRmTypeName()
        {
            return RmType.GetXmlRmTypeName();
        }

        /// <summary>
        /// Worked out from the type alone, so unlike its neighbours it still answers when Data is
        /// null, as after a deletion.
        /// </summary>
        public string GetRmTypeName()
        {
            return OpenEhrFactory.GetRmTypeName(typeof(EhrStatus));
        }

        public void SetAttributeValue(string attributeName, object value)
        {
            Check.Require(Data != null, "Data must not be null.");

            RmType.SetAttributeValue(attributeName, value);
        }

        public object GetAttributeValue(string attributeName)
        {
            Check.Require(Data != null, "Data must not be null.");

            return RmType.GetAttributeValue(attributeName);
        }

        public void BuildPath(Path path)
        {
            Check.Require(Data != null, "Data must not be null.");

            RmType.BuildPath(path);
        }

        public TalroTor.OpenEhrV1.AM.Archetype.ConstraintModel.CObject Constraint
        {
            get
            {
                Check.Require(Data != null, "Data must not be null.");

                return RmType.Constraint;
            }
            set
            {
                Check.Require(Data != null, "Data must not be null.");

                RmType.Constraint = value;
            }
        }

        #region IEhrStatusBuilder Members

        /// <summary>
        /// The builder is itself the version.
        /// </summary>
        OriginalVersion<EhrStatus> IEhrStatusBuilder.Version
        {
            get { return this; }
        }

        EhrStatus IEhrStatusBuilder.Data
        {
            get { return Data; }
        }

        ObjectVersionId IEhrStatusBuilder.Uid
        {
            get { return Uid; }
        }

        /// <summary>
        /// Answers with the owner id held by the base version.
        /// </summary>
        HierObjectId IEhrStatusBuilder.ObjectId
        {
            get { return OwnerId; }
        }

        void IEhrStatusBuilder.SetElementValue(string path, DataValue value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IEhrStatusBuilder.AddCluster(string path, DvText name)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IEhrStatusBuilder.AddElement(string path, DvText name)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IEhrStatusBuilder.RemoveAtPath(string path)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Filled by Validate through its out parameter; null until the first call.
        /// </summary>
        private string validationMessage;

        string IEhrStatusBuilder.ValidationMessage
        {
            get { return validationMessage; }
        }

        bool IEhrStatusBuilder.Validate()
        {
            return Validate(configSource, archetypeRepository, Data, out validationMessage);
        }

        /// <summary>
        /// Returns true without checking anything when OPT validation is configured off, and sets a
        /// message saying so. Otherwise it returns the validator's verdict and traces its message.
        /// </summary>
        public static bool Validate(IConfigurationSource configSource, IKnowledgeRepository optRepository, EhrStatus ehrStatus, out string validationMessage)
        {
            validationMessage = null;
            bool result = true;

            ArchetypeModelValidator validator = new ArchetypeModelValidator(configSource);

            ValidationMode optMode = validator.OptValidation;
            if (optMode == ValidationMode.Off)
            {
                validationMessage = String.Format("OPT validation is off, {0} not validated", "ehrStatus");
                Trace.WriteLine(validationMessage);
            }
            else
            {
                // Template-based checking is requested only when a repository is supplied.
                bool optValidation = (optRepository != null);

                TalroTor.OpenEhrV1.OperationalTemplate.OperationalTemplate opt = null;
                // The template is fetched only when the status names a template id; otherwise opt
                // stays null and the validator receives none.
                if (optValidation && ehrStatus.ArchetypeDetails != null && ehrStatus.ArchetypeDetails.TemplateId != null)
                {
                    string templateId = ehrStatus.ArchetypeDetails.TemplateId.Value;
                    opt = optRepository.GetItem<TalroTor.OpenEhrV1.OperationalTemplate.OperationalTemplate>(templateId, new CachedOperationalTemplateReader());
                }

                result = validator.Validate(ehrStatus, optValidation, opt, ref validationMessage);

                Trace.WriteLine(validationMessage);
            }

            return result;
        }
        #endregion
    }
}
