using System;
using Lanrafen.KnowledgeRepositoryClient;
using TalroTor.OpenEhrV1.Common.ChangeControl;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Support.Terminology;
using TalroTor.OpenEhrV1.Validation;
using TalroTor.OpenEhrV1.OperationalTemplate;
using DesignByContract;

namespace TalroTor.EhrGate.ArchetypedBuilder
{
    /// <summary>
    /// A factory or creating composition builder instances
    /// </summary>
    public class CompositionBuilderFactory
    {
        private IKnowledgeRepository optRepository;
        private ITerminologyService terminologyService;
        private OptValidationScheme validationScheme;

        ///<summary>
        /// A factory for creating composition builder instances.
        /// This implementation supports first version and version change. 
        /// Versions may only be created from an existing composition. 
        /// Version and version change must contains a real composition.
        ///</summary>
        public static CompositionBuilderBase Create(IKnowledgeRepository optRepository, ITerminologyService terminologyService, OptValidationScheme validationScheme, ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState, AuditDetails commitAudit, ObjectRef contribution, Composition composition)
        {
            // Delegates to the same constructor as the instance Create, so all of its
            // Check.Require rules apply here too: the repository, terminology service, validation
            // scheme and composition must each be non-null.
            return new CompositionBuilderVersion(optRepository, terminologyService, validationScheme, uid, precedingVersionUid, lifecycleState, commitAudit, contribution, composition);
        }

        ///<summary>
        /// A factory for creating composition builder instances.
        /// This implementation supports deleted versions.
        /// This is an instance of a change type as supported in the openEHR IM ChangeControl package. 
        /// A deleted version must not contain a composition.
        ///</summary>
        public static CompositionBuilderBase CreateDeleted(ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState, AuditDetails commitAudit, ObjectRef contribution)
        {
            // The base receives a null composition, so a deleted version never carries content and
            // its Validate always passes.
            return new DeletedCompositionVersion(uid, precedingVersionUid, lifecycleState, commitAudit, contribution);
        }

        /// Creates a new instance of CompositionBuilderFactory for creation of composition versions in a contribution.
        /// optRepository - instance of a optRepository implementation created from a OperationalTemplateReferenceModel
        /// terminologyService - service for terminology support implenting the ITerminologyService interface
        public CompositionBuilderFactory(IKnowledgeRepository optRepository, ITerminologyService terminologyService, OptValidationScheme validationScheme)
        {
            // These checks run once when the factory is built, so every instance Create call can
            // rely on non-null collaborators without re-checking them.
            Check.Require(optRepository != null, "optRepository must not be null");
            Check.Require(terminologyService != null, "terminologyService must not be null");
            Check.Require(validationScheme != null, "validationScheme must not be null");

            this.optRepository = optRepository;
            this.terminologyService = terminologyService;
            this.validationScheme = validationScheme;
        }

        /// Create a new instance of a version based on a openEHR Composition. 
        /// commitAudit must contain domain specific commit audit information
        /// contribution must denote the contribution were the composition version belongs
        /// terminologyService is resolving terminology and coded text codes against an OTM/OPT
        public CompositionBuilderBase Create(ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState, AuditDetails commitAudit, ObjectRef contribution, Composition composition)
        {
            // The builder constructor re-checks the same three collaborators and also rejects a
            // null composition, so a caller cannot use this overload to make a deleted version.
            return new CompositionBuilderVersion(optRepository, terminologyService, validationScheme, uid, precedingVersionUid, lifecycleState, commitAudit, contribution, composition);
        }

        /// Create a new instance of a deleted composition version. Not containing any content.
        /// commitAudit must contain comitter legal name of logged on identity and comitter external reference denoting the logged on identity.
        /// contribution must denote the contribution were the composition version belongs
        public CompositionBuilderBase CreateDeleted(ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState, AuditDetails commitAudit, ObjectRef contribution, Composition composition)
        {
            // The composition argument is ignored and never reaches the builder, so anything
            // passed here is dropped.
            return new DeletedCompositionVersion(uid, precedingVersionUid, lifecycleState, commitAudit, contribution);
        }
    }
}
