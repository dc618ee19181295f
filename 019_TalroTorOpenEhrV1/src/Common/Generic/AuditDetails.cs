using DesignByContract;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;
using TalroTor.OpenEhrV1.DataTypes.Text;

namespace TalroTor.OpenEhrV1.Common.Generic
{
    /// <summary>
    /// The openEHR AUDIT_DETAILS: who committed a change, of what kind, on which system, when.
    /// An audit made without a time takes the time it is made at.
    /// </summary>
    public partial class AuditDetails : RmType
    {
        public AuditDetails()
        {
        }

        public AuditDetails(string systemId, DvCodedText changeType)
            : this(systemId, new DvDateTime(System.DateTime.Now), changeType, null, null)
        {
        }

        public AuditDetails(DvCodedText changeType, PartyProxy committer)
            : this(null, new DvDateTime(System.DateTime.Now), changeType, committer, null)
        {
        }

        public AuditDetails(string systemId, DvDateTime timeCommitted, DvCodedText changeType, PartyProxy committer, DvText description)
        {
            Check.Require(changeType != null, "changeType must not be null");
            Check.Require(timeCommitted != null, "timeCommitted must not be null");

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
