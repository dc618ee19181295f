/*
 * Builds a composition version that carries a real composition and, on top of the base version
 * state, keeps the knowledge repository, terminology service and validation scheme needed to check
 * it. Validate creates a model validator from the terminology service and scheme, skips checking
 * when the validator's mode is off, and otherwise looks up the operational template named by the
 * composition's template id and hands the composition, template and availability flag to that
 * validator.
 */
using System.Diagnostics;
using Lanrafen.KnowledgeRepositoryClient;
using Lanrafen.KnowledgeRepositoryClient.EhrMetaData;
using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.OperationalTemplate;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Support.Terminology;
using TalroTor.OpenEhrV1.Validation;
using TalroTor.OpenEhrV1.Validation.Configuration;
using DesignByContract;

namespace TalroTor.EhrGate.ArchetypedBuilder
{
    /// The implementation of a version of a composition with commit audit information and a real composition.
    public class CompositionBuilderVersion : CompositionBuilderBase
    {
        /// <summary>
        /// Set once in the constructor, only after the non-null checks pass.
        /// </summary>
        private readonly IKnowledgeRepository optRepository;
        private readonly ITerminologyService terminologyService;
        private readonly OptValidationScheme validationScheme;

        /// <summary>
        /// The composition goes to the base constructor along with the version metadata, and unlike
        /// the deleted version it is required to be non-null here.
        /// </summary>
        public CompositionBuilderVersion(IKnowledgeRepository optRepository, ITerminologyService terminologyService, OptValidationScheme validationScheme, ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState, AuditDetails commitAudit, ObjectRef contribution, Composition composition)
            : base(uid, precedingVersionUid, lifecycleState, commitAudit, contribution, composition)
        {
            Check.Require(terminologyService != null, "terminologyService must not be null");
            Check.Require(validationScheme != null, "validationScheme must not be null");
            Check.Require(optRepository != null, "optRepository must not be null");
            Check.Require(composition != null, "composition must not be null");

            this.terminologyService = terminologyService;
            this.validationScheme = validationScheme;
            this.optRepository = optRepository;
        }

        private IKnowledgeRepository OptRepository
        {
            get
            {
                return optRepository;
            }
        }

        /// Performs full consistency check of composition and terminology resolution against terminology source specified in the OPT instance related to composition.
        protected override bool Validate()
        {
            // Starts as true, so the Off branch returns true without any check.
            var valid = true;

            var modelValidator = new ArchetypeModelValidator(terminologyService, validationScheme);

            // The mode comes from the validator built on validationScheme, not from this class.
            var validationMode = modelValidator.OptValidation;

            if (validationMode == ValidationMode.Off)
            {
                validationMessage = string.Format("OPT validation is off, composition not validated");
                Trace.WriteLine(validationMessage);
            }
            else
            {
                var optAvailable = OptRepository != null;

                OperationalTemplate opt = null;
                // The lookup needs both archetype details and a template id; if either is missing,
                // opt stays null and the validator receives null.
                if (optAvailable && Data.ArchetypeDetails != null && Data.ArchetypeDetails.TemplateId != null)
                {
                    var templateIdenfier = Data.ArchetypeDetails.TemplateId.Value;

                    opt = OptRepository.GetItem<OperationalTemplate>(templateIdenfier, new CachedOperationalTemplateReader());
                }

                // The validator's result is returned, and its message, filled through ref, is
                // traced.
                valid = modelValidator.Validate(Data, optAvailable, opt, ref validationMessage);

                Trace.WriteLine(validationMessage);
            }

            return valid;
        }
    }
}
