using TalroTor.OpenEhrV1.Support.Identification;

namespace TalroTor.OpenEhrV1.Common.Generic
{
    /// <summary>
    /// The openEHR PARTY_PROXY: a party referred to in the record, optionally by a reference to
    /// a demographic or identity service.
    /// </summary>
    public abstract partial class PartyProxy : RmType
    {
        protected PartyProxy()
        {
        }

        protected PartyProxy(PartyRef externalRef)
        {
            ExternalRef = externalRef;
        }

        public PartyRef ExternalRef { get; set; }
    }
}
