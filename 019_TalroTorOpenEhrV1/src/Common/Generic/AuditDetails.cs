using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Common.Generic
{
    /// <summary>
    /// The openEHR AUDIT_DETAILS: who committed a change, of what kind, on which system, when.
    /// An audit made with the change type and the system or the committer alone is completed with
    /// the rest when the change is committed.
    /// </summary>
    public partial class AuditDetails : RmType
    {
        public AuditDetails()
        {
        }

        public AuditDetails(string systemId, DvCodedText changeType)
            : this(systemId, null, changeType, null, null)
        {
        }

        public AuditDetails(DvCodedText changeType, PartyProxy committer)
            : this(null, null, changeType, committer, null)
        {
        }

        public AuditDetails(string systemId, DvDateTime timeCommitted, DvCodedText changeType, PartyProxy committer, DvText description)
        {
            Check.Require(changeType != null, "changeType must not be null");

            SystemId = systemId;
            TimeCommitted = timeCommitted;
            ChangeType = changeType;
            Committer = committer;
            Description = description;
        }

        public string SystemId { get; set; }

        public PartyProxy Committer { get; set; }

        public DvDateTime TimeCommitted { get; set; }

        public DvCodedText ChangeType { get; set; }

        public DvText Description { get; set; }
    }
}
