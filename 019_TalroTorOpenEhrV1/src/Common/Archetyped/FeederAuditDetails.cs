using TalroTor.OpenEhrV1.Common.Generic;
using TalroTor.OpenEhrV1.DataTypes.Quantity.DateTime;

namespace TalroTor.OpenEhrV1.Common.Archetyped
{
    /// <summary>
    /// The openEHR FEEDER_AUDIT_DETAILS: the audit of one system in a feeder chain.
    /// </summary>
    public partial class FeederAuditDetails : RmType
    {
        public string SystemId { get; set; }

        public PartyIdentified Location { get; set; }

        public PartyIdentified Provider { get; set; }

        public PartyProxy Subject { get; set; }

        public DvDateTime Time { get; set; }

        public string VersionId { get; set; }
    }
}
