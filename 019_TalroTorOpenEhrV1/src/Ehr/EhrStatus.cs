using TalroTor.OpenEhrV1.Common.Archetyped;
using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Text;
using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Ehr
{
    /// <summary>
    /// openEHR EHR_STATUS: the subject of an EHR.
    /// </summary>
    public class EhrStatus : Locatable
    {
        /// <summary>
        /// The archetype a status gets when none is given.
        /// </summary>
        public const string DefaultArchetypeNodeId = "openEHR-EHR-EHR_STATUS.generic.v1";

        private PartySelf subject;

        /// <summary>
        /// A status whose subject is not named.
        /// </summary>
        public EhrStatus()
        {
            ArchetypeNodeId = DefaultArchetypeNodeId;
            Name = new DvText("EHR Status");
            subject = new PartySelf();
        }

        /// <summary>
        /// The status of an EHR whose subject is the person identified by subjectId in
        /// subjectNamespace.
        /// </summary>
        public EhrStatus(ObjectId subjectId, string subjectNamespace)
            : this()
        {
            subject.ExternalRef = new PartyRef(subjectId, subjectNamespace, "PERSON");
        }

        public PartySelf Subject
        {
            get { return subject; }
            set { subject = value; }
        }
    }
}
