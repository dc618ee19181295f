/*
 * Pairs the id of the entity a chapter describes with the party that is its subject, both fixed at
 * construction.
 */
using DesignByContract;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Extract.Common
{
    /// <summary>
    /// openEHR EXTRACT_ENTITY_IDENTIFIER: the entity (such as an EHR) a chapter is about, and its
    /// subject.
    /// </summary>
    public class ExtractEntityIdentifier
    {
        private HierObjectId entityId;
        private PartyIdentified subject;

        public ExtractEntityIdentifier(HierObjectId entityId, PartyIdentified subject)
        {
            // Only the entity id is required; a null subject is accepted and stays null.
            Check.Require(entityId != null, "entityId must not be null");

            this.entityId = entityId;
            this.subject = subject;
        }

        public HierObjectId EntityId
        {
            get { return entityId; }
            private set { entityId = value; }
        }

        public PartyIdentified Subject
        {
            get { return subject; }
            private set { subject = value; }
        }
    }
}
