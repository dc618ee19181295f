using TalroTor.OpenEhrV1.DataTypes.Basic;
using TalroTor.OpenEhrV1.DataTypes.Encapsulated;

namespace TalroTor.OpenEhrV1.Common.Archetyped
{
    /// <summary>
    /// The openEHR FEEDER_AUDIT: where data that came from a feeder system came from.
    /// </summary>
    public partial class FeederAudit : RmType
    {
        public FeederAuditDetails OriginatingSystemAudit { get; set; }

        public Support.Assumed.List<DvIdentifier> OriginatingSystemItemIds { get; set; }

        public FeederAuditDetails FeederSystemAudit { get; set; }

        public Support.Assumed.List<DvIdentifier> FeederSystemItemIds { get; set; }

        public DvEncapsulated OriginalContent { get; set; }
    }
}
