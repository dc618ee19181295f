using Lanrafen.KnowledgeRepositoryClient;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Composition;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;
using TalroTor.OpenEhrV1.Validation;

namespace TalroTor.EhrGate.ArchetypedBuilder
{
    /// The version of a composition denoting that the composition is deleted
    public class DeletedCompositionVersion : CompositionBuilderBase
    {
        /// <summary>
        /// Passes null as the composition to the base, which is what marks this version as deleted.
        /// </summary>
        public DeletedCompositionVersion(ObjectVersionId uid, ObjectVersionId precedingVersionUid, DvCodedText lifecycleState, AuditDetails commitAudit, ObjectRef contribution)
            : base(uid, precedingVersionUid, lifecycleState, commitAudit, contribution, null)
        {
        }

        /// Validation of deleted version, no validation needed
        protected override bool Validate()
        {
            // A deleted version has no content to check against a template, so it is always
            // accepted.
            bool valid = true;
            return valid;
        }
    }
}
