using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.Generic
{
    /// <summary>
    /// The openEHR PARTY_SELF: the subject of the record.
    /// </summary>
    public partial class PartySelf : PartyProxy
    {
        public PartySelf()
        {
        }

        public PartySelf(PartyRef externalRef)
            : base(externalRef)
        {
        }
    }
}
